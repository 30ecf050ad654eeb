/*
 * Shows an altitude in feet, rebuilding the text only when the integer value changes.
 */
using UnityEngine;
using TMPro;

public class HudAltitude : MonoBehaviour {

	public TextMeshProUGUI mText;

	int mAltitude = 0;

	public void SetAltitude( int a )
	{
		if( mAltitude != a )
		{
			mAltitude = a;
			mText.text = mAltitude.ToString() + " ft";
		}
	}
}
