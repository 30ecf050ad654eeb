/*
 * Shows the given string in the countdown text as it is.
 */
using TMPro;
using UnityEngine;

public class HudCountdown : MonoBehaviour
{
    public TextMeshProUGUI mTxtNumber;

    public void SetMessage( string msg )
    {
        mTxtNumber.text = msg;
    }
}
