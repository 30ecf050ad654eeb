/*
 * On each enable, shows the app version with a "v" prefix (version 1.2 appears as v1.2), or does
 * nothing if no label is assigned.
 */
using UnityEngine;

public class DisplayAppVersion : MonoBehaviour
{
    public TMPro.TextMeshProUGUI mText;

    // ===============================================================
    // 
    // ===============================================================
    void OnEnable()
    {
        if(mText == null)
        {
            return;
        }

        mText.text = "v" + Application.version;
    }
}
