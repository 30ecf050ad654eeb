/*
 * Passes the health fraction to a VU meter, for example 750 of 1000 gives 0.75, and shows current
 * health with comma formatting. Updates are skipped until a non-zero maximum is set, which avoids
 * dividing by zero.
 */
using TMPro;
using UnityEngine;

public class HudHealthIndicator : MonoBehaviour
{
    public UiVuMeter mHealthBar;
    public TextMeshProUGUI mTxtHealthNum;

    float mMaxHealth = 0.0f;

    public void SetMaxHealth( float maxHealth )
    {
        mMaxHealth = maxHealth;
    }

    public void UpdateHealth( float curHealth )
    {
        if ( mMaxHealth == 0.0f )
            return;

        mHealthBar.Target = (curHealth / mMaxHealth);

        mTxtHealthNum.text = curHealth.ToStrCommas();
    }
}
