/*
 * Shows an integer airspeed in knots and rewrites the text only when the value actually changes.
 */
using UnityEngine;
using TMPro;

public class HudSpeed : MonoBehaviour
{
    public TextMeshProUGUI mText;

    private int mAirspeed;

    public void Start()
    {
        mText.text = "0 kts";
    }

    public void SetSpeed(int s)
    {
        if (mAirspeed != s)
        {
            mAirspeed = s;
            mText.text = mAirspeed + " kts";
        }
    }
}
