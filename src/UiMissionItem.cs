/*
 * Presents one mission tile. Its Toggle, cached in Awake, lets it join a ToggleGroup and report
 * changes to added listeners. Besides the display text, it stores a MissionInfo and a region name
 * for callers to read back. The locked state is drawn in layers: ShowLocked toggles the locked
 * overlay, its lock and then the shared lock icon, while ShowLockedReq and ShowGoldReq fill in the
 * unlock text or the gold price. OnBuyMission passes this tile to MsgBuyMission.Send. The gold and
 * special panels are exclusive because each Show call first runs HidePanels.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;

public class UiMissionItem : MonoBehaviour 
{
	public TextMeshProUGUI mTxtName;
	public TextMeshProUGUI mTxtMissionNumber;
	public TextMeshProUGUI mTxtGoldAmount;
	public TextMeshProUGUI mTxtLockedReq;

	public GameObject mLock;

	public GameObject mGoldPanel;
	public GameObject mSpecialPanel;
	public GameObject mLocked;
	public GameObject mLockedLock;
	public DOTweenAnimation mLockedOpeningAnim;
	public GameObject mLockedPurchaseButton;

	public Image mImgThumbnail;
	public Image[] mImgStar;

	public Sprite mComingSoonSprite;
	public GameObject mMissionComplete;

	/// <summary>
	/// Null when the object has no Toggle, in which case SetToggleGroup and AddListener do nothing.
	/// </summary>
	private Toggle mTgl;
	public int mId;
	private string mRegionName;
	private MissionInfo mMissionInfo;

	//---------------------------------------------------
	private void Awake() 
	{
		mTgl = GetComponent<Toggle>();
	}

	//---------------------------------------------------
	public void SetId( int id )
	{
		mId = id;
	}

	//---------------------------------------------------
	public void SetMissionInfo( MissionInfo mi )
	{
		mMissionInfo = mi;
	}

	//---------------------------------------------------
	public MissionInfo GetMissionInfo()
	{
		return mMissionInfo;
	}

	//---------------------------------------------------
	public void SetThumbnail( Sprite sprite )
	{
		if ( mImgThumbnail != null )
		{
			mImgThumbnail.sprite = sprite;
		}
	}

	//---------------------------------------------------
	public void SetName( string name )
	{
		if ( mTxtName != null )
			mTxtName.text = name;
	}

	//---------------------------------------------------
	public void SetNumber( int region, int mission )
	{
		if ( mTxtMissionNumber != null )
			mTxtMissionNumber.text = region + "-" + mission;
	}

	//---------------------------------------------------
	public void SetNumber( int mission )
	{
		if ( mTxtMissionNumber != null )
			mTxtMissionNumber.text = mission.ToString();
	}

	//---------------------------------------------------
	public void SetToggleGroup( ToggleGroup tg )
	{
		if ( mTgl == null )
			return;

		mTgl.group = tg;
	}
	//---------------------------------------------------
	public void AddListener( UnityAction<bool> callback )
	{
		if ( mTgl == null )
			return;

		mTgl.onValueChanged.AddListener( callback );
	}

	//---------------------------------------------------
	public void EnableStar( int id, bool flag ) 
	{
		// id indexes mImgStar directly and must be within the array. A null entry is skipped.
		if ( mImgStar[ id ] != null )
			mImgStar[id].gameObject.SetActive( flag );
	}

	//---------------------------------------------------
	public void SetRegionName( string name )
	{
		mRegionName = name;
	}

	//---------------------------------------------------
	public string GetRegionName()
	{
		return mRegionName;
	}

	//---------------------------------------------------
	public void ShowGoldReq( int goldAmt )
	{
		// The purchase button is shown first, and the amount text is then formatted by
		// ToStrCommas.
		ShowPurchaseButton( true );

		mTxtGoldAmount.text = goldAmt.ToStrCommas();
	}

	//---------------------------------------------------
	public void ShowPurchaseButton( bool flag )
	{
		if ( mLockedPurchaseButton )
			mLockedPurchaseButton.SetActive( flag );
	}

	//---------------------------------------------------
	public void ShowLockedReq( int region, int mission )
	{
		if ( mTxtLockedReq != null )
			mTxtLockedReq.text = "Complete\n" + region + "-" + mission + "\nto unlock";
	}

	//---------------------------------------------------
	public void ShowLocked( bool flag )
	{
		if ( mLocked )
			mLocked.SetActive(flag);

		if ( mLockedLock )
			mLockedLock.SetActive(flag);	

		// Also sets mLock through ShowLock, which requires mLock to be assigned.
		ShowLock( flag );
	}

	//---------------------------------------------------
	public void ShowGoldPanel()
	{
		HidePanels();
		mGoldPanel.SetActive(true);
	}

	//---------------------------------------------------
	public void ShowSpecialPanel()
	{
		HidePanels();
		mSpecialPanel.SetActive(true);
	}

	//---------------------------------------------------
	public void ShowComingSoon()
	{
		HidePanels();
		// Hides both panels and swaps in mComingSoonSprite, replacing any thumbnail that was set
		// earlier.
		SetThumbnail( mComingSoonSprite );
	}

	//---------------------------------------------------
	public void HidePanels()
	{
		mGoldPanel.SetActive(false);
		mSpecialPanel.SetActive(false);
	}

	//---------------------------------------------------
	public void OnBuyMission()
	{
		MsgBuyMission.Send( this );
	}

	//---------------------------------------------------
	public void ShowLock( bool flag )
	{
		mLock.SetActive(flag);
	}

	//---------------------------------------------------
	public void PlayUnlockAnim()
	{
		// Plays the DOTweenAnimation assigned to mLockedOpeningAnim. The locked objects stay as
		// ShowLocked last left them.
		mLockedOpeningAnim.DOPlay();
	}

	public void ShowMissionComplete( bool flag )
	{
		mMissionComplete.SetActive( flag );
	}

	//---------------------------------------------------
}
