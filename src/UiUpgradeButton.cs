/*
 * Shows one upgrade option on a Toggle: a short name, a silver or gold price and a row of star
 * slots. ShowSilver and ShowGold each reveal their price group and the cost area while hiding the
 * maxed marker. HideGoldSilver reverses all of that for a maxed upgrade. Neither Show call hides
 * the other currency's group. SetupStarDisplay rebuilds the star row from the owned and available
 * counts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class UiUpgradeButton : MonoBehaviour 
{
	public TextMeshProUGUI mTxtSilverPrice;
	public TextMeshProUGUI mTxtGoldPrice;
	public TextMeshProUGUI mShortName;

	public GameObject[] mStarSlots;
	public GameObject[] mStarsUnseen;
	public Image[] mStarsOwned;
	public Image[] mStarsOpened;

	public GameObject mGoCost;
	public GameObject mGoMaxed;

	public GameObject mGrpGold;
	public GameObject mGrpSilver;

	/// <summary>
	/// Cached in Awake. AddListener does nothing when it is null.
	/// </summary>
	private Toggle mTgl;
	public int mId;

	//---------------------------------------------------
	private void Awake() 
	{
		mTgl = GetComponent<Toggle>();
	}

	//---------------------------------------------------
	// Use this for initialization
	void Start ()
	{
	}

	//---------------------------------------------------
	void Update()
	{
	}

	//---------------------------------------------------
	public void SetId( int id )
	{
		mId = id;
	}

	//---------------------------------------------------
	public void SetSilverPrice( string desc )
	{
		if ( mTxtSilverPrice != null )
		{
			mTxtSilverPrice.text = desc;
		}
	}

	//---------------------------------------------------
	public void SetGoldPrice( string desc )
	{
		if ( mTxtGoldPrice != null )
		{
			mTxtGoldPrice.text = desc;
		}
	}

	//---------------------------------------------------
	public void SetShortName( string shortName )
	{
		if ( mShortName != null )
			mShortName.text = shortName;
	}

	//---------------------------------------------------
	public void AddListener( UnityAction<bool> callback )
	{
		if ( mTgl == null )
			return;

		mTgl.onValueChanged.AddListener( callback );
	}

	//---------------------------------------------------
	public void SetOn( bool flag )
	{
		// When the value changes, assigning isOn raises onValueChanged for the added listeners.
		mTgl.isOn = flag;
	}

	//---------------------------------------------------
	public void ShowSilver()
	{
		mGrpSilver.SetActive(true);
		mTxtSilverPrice.enabled = true;
		mGoCost.SetActive(true);
		mGoMaxed.SetActive(false);
	}

	//---------------------------------------------------
	public void HideGoldSilver()
	{
		mGrpSilver.SetActive(false);
		mGrpGold.SetActive(false);
		mTxtGoldPrice.enabled = false;
		mTxtSilverPrice.enabled = false;
		mGoCost.SetActive(false);
		mGoMaxed.SetActive(true);
	}

	//---------------------------------------------------
	public void ShowGold()
	{
		mGrpGold.SetActive(true);
		mTxtGoldPrice.enabled = true;
		mGoCost.SetActive(true);
		mGoMaxed.SetActive(false);
	}

	//---------------------------------------------------
	public void SetupStarDisplay( int numOwned, int numAvail, bool seen = true ) 
	{
		// The four star arrays are indexed in parallel up to mStarSlots.Length, so each must be at
		// least that long.
		for ( int i = 0; i < mStarSlots.Length; i++ )
		{
			mStarsOpened[ i ].enabled = false;
			// Comparisons are inclusive: numAvail 2 shows slots 0, 1 and 2, and numOwned 1 fills
			// stars 0 and 1.
			if ( i <= numAvail )
			{
				mStarSlots[ i ].SetActive( true );
			}
			else
			{
				mStarSlots[ i ].SetActive( false );
			}

			if ( i <= numOwned )
			{
				mStarsOwned[ i ].enabled = true;
			}
			else
			{
				mStarsOwned[ i ].enabled = false;
			}

			mStarsUnseen[ i ].SetActive( false );
		}

		if ( seen == false )
		{
			// When the stars are not seen, the star at index numOwned shows its unseen marker
			// instead of its owned image, so numOwned must be a valid index.
			mStarsUnseen[numOwned].SetActive(true);
			mStarsOwned[ numOwned ].enabled = false;
		}

		if ( numOwned < numAvail )
		{
			// The star after the owned ones gets its opened image, e.g. numOwned 1 and numAvail 3
			// open star 2.
			mStarsOpened[ numOwned + 1 ].enabled = true;
		}
	}
}
