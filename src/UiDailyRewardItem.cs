/*
 * Displays one day of a daily reward track. It shows a day label, a reward value driven through
 * TickerText and a gold or silver variant, plus a claimed marker that Awake hides until
 * RewardClaimed shows it. RollTo forwards the value with fixed trailing arguments -1 and -1f.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class UiDailyRewardItem : MonoBehaviour 
{
	public TextMeshProUGUI mTxtDay;
	public TextMeshProUGUI mTxtReward;
	public TickerText mTicker;
	public GameObject mImgSilver;
	public GameObject mImgGold;
	public GameObject mImgRewardClaim;
	public GameObject mSilverAnim;
	public GameObject mGoldAnim;
	//---------------------------------------------------
	private void Awake() 
	{
		if ( mImgRewardClaim != null )
			mImgRewardClaim.SetActive( false );
	}

	//---------------------------------------------------
	public void SetDay( string str )
	{
		mTxtDay.text = str;
	}

	//---------------------------------------------------
	public void ShowGold( bool flag )
	{
		// When mImgGold is unassigned, nothing changes. Otherwise all four objects must be
		// assigned: the gold pair shows when flag is true and the silver pair shows otherwise.
		if ( mImgGold == null )
			return;

		if ( flag == true )
		{
			mImgGold.SetActive(true);
			mGoldAnim.SetActive(true);
			mImgSilver.SetActive(false);
			mSilverAnim.SetActive(false);
		}
		else
		{
			mImgGold.SetActive(false);
			mGoldAnim.SetActive(false);
			mImgSilver.SetActive(true);
			mSilverAnim.SetActive(true);
		}
	}

	//---------------------------------------------------
	public void RewardClaimed()
	{
		if ( mImgRewardClaim != null )
			mImgRewardClaim.SetActive( true );
	}

	//---------------------------------------------------
	public void SetValue( int value )
	{
		mTicker.SetValue( value );
	}

	//---------------------------------------------------
	public void RollTo( int value )
	{
		mTicker.RollTo( value, -1, -1f );
	}

	//---------------------------------------------------
	public void Flash()
	{
		// Plays every DOTween tween whose target or id is the reward text's GameObject.
		DOTween.Play( mTxtReward.gameObject );
	}

	//---------------------------------------------------
}
