/*
 * Draws a star row in which mStarsAvail objects mark available slots and mStarsOwned images mark
 * owned ones. ClearStarDisplay hides only the available objects.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UiUpgradeStars : MonoBehaviour
{
	public Image[] mStarsOwned;
	public Image[] mStarsAvail;

	//---------------------------------------------------
	public void ClearStarDisplay() 
	{
		for ( int i = 0; i < mStarsAvail.Length; i++ )
		{
			mStarsAvail[ i ].gameObject.SetActive( false );
		}
	}

	//---------------------------------------------------
	public void SetupStarDisplay( int numOwned, int numAvail ) 
	{
		for ( int i = 0; i < mStarsAvail.Length; i++ )
		{
			// The comparisons are inclusive: numAvail 3 shows slots 0 to 3. mStarsOwned must be at
			// least as long as mStarsAvail.
			if ( i <= numAvail )
			{
				mStarsAvail[ i ].gameObject.SetActive( true );
			}
			else
			{
				mStarsAvail[ i ].gameObject.SetActive( false );
			}

			if ( i <= numOwned )
			{
				mStarsOwned[ i ].enabled = true;
			}
			else
			{
				mStarsOwned[ i ].enabled = false;
			}
		}
	}
}
