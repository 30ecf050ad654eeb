using System.Collections;
using System.Collections.Generic;

using com.ootii.Messages;
using DG.Tweening;
using eV;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mission briefing. It shows the star objectives, the silver each star would pay, the gold for
/// completing all stars, and the video-ad bonus button.
/// </summary>
public class MenuMissionObjectives : MenuBaseGame
{
	public Image[]		mStars;
	public TextMeshProUGUI	mTitle;
	public TextMeshProUGUI	mNumber;
	public TextMeshProUGUI	mDescription;
	
	public TextMeshProUGUI[]	mObjectives;
	public TickerText[]			mRewards;
		
	public GameObject	mStar1Pulse;
	public Button		mBtnBonus;
	public DOTweenAnimation mBtnBonusAnim;
	public TextMeshProUGUI mTxtReward;
	
	[Header("Gold")]
	public TextMeshProUGUI mTxtGoldAmt;
	public GameObject	mGoDescription;

	[Header("StartupSequence")]
	public UnityEngine.Events.UnityEvent mAniInitialize;
	public float		mInitializeDelay;
	public UnityEngine.Events.UnityEvent mAniBaseValue;
	public float		mBaseValueDelay;
	public UnityEngine.Events.UnityEvent mAniRankBonus;
	public float		mRankBonusDelay;
	public UnityEngine.Events.UnityEvent mAniVideoBonus;
	public float		mVideoBonusDelay;
	public UnityEngine.Events.UnityEvent mAniCleanup;
	
	IEnumerator mAnimationCorutine;
	
	MissionInfo mCurMissionInfo;
	
	// We don't want Ads on very low memory devices, right now we're testing (16july2020) on a 700MB iPadAir
	// This device was crashing on the video Ad after getting into the system hangar more than a couple of times
	const int mMinSystemMemoryForAds = 700;		


	///////////////////////////////////////////////////////
	// STANDARD CALLBACKS
	///////////////////////////////////////////////////////

	public override void Start()
	{
		base.Start();
		MsgProfileChanged.Add(OnPlayerProfileChanged);
		MsgAdReady.Add(OnAdReady);
	}

	void OnDestroy()
	{
		MsgProfileChanged.Remove(OnPlayerProfileChanged);
	}
	
	public override void OpenInitiate()
	{
		base.OpenInitiate();
		RefreshDisplay();
		
		// Hidden here, and RefreshAdButton repeats the memory check before it can turn the button
		// back on.
		if (SystemInfo.systemMemorySize <= mMinSystemMemoryForAds) {
			mBtnBonus.gameObject.SetActive(false);	// This device will crash if it tries to display Video Ads (16july2020)
		}
	}
	
	private void RefreshDisplay()
	{
		Profile profile = game.Profile;
		mCurMissionInfo = game.CurMissionInfo;
		mTitle.text = mCurMissionInfo.mName;
		mDescription.text = mCurMissionInfo.mDescription;
		// Mission number is region, dot, sequence. Region 4, seq 3 shows "4.3".
		mNumber.text = mCurMissionInfo.mRegion.ToString() + "." + mCurMissionInfo.mSeq.ToString();
		// The pulse marks the first star as the next target, and it is hidden as soon as that star
		// is on the profile.
		mStar1Pulse.SetActive(true);
		bool allStarsAchieved = true;

		// mObjectives, mStars and mStarInfo must each hold at least NUM_OBJECTIVES entries.
		for (int i = 0; i < Constants.NUM_OBJECTIVES; i++) {
			mObjectives[i].text = mCurMissionInfo.mStarInfo[i].mName;
			if (profile.HasStar(mCurMissionInfo.mRegion, mCurMissionInfo.mSeq, i)) {
				if (i == 0) {
					mStar1Pulse.SetActive(false);
				}
				mStars[i].enabled = true;
			} else {
				mStars[i].enabled = false;
				allStarsAchieved = false;
			}
		}
		
		// Show the actual gold award, will hide this if we're going to throw a party
		SetupGoldDisplay(allStarsAchieved, mCurMissionInfo.mGold);
		
		RefreshAdButton();
	}
	
	// Set up the gold amount. If the player had all the stars earlier, display the amount in the gold box. Otherwise
	// blow it up for a celebration. Note, calling this sets the amount for all potential presentations
	private void SetupGoldDisplay(bool on, int gold)
	{
		// The on flag means all stars are already earned. The text is always set, but the gold
		// amount and its description are shown only while some star is still missing.
		mTxtGoldAmt.text = gold.ToString();
		mTxtGoldAmt.gameObject.SetActive(!on);
		mGoDescription.SetActive(!on);
	}

	public void OnWatchVideo()
	{
		MenuRoot mr = MenuManager.Instance.Push("MenuAds");
		MenuAds mads = mr.Menu as MenuAds;
		mads.ShowRewardVideo();
	}
	
	// A little non-standard here, but I don't want to start the animation based on Opening and Closing, because
	// we also need to re-animate when we've gotten a bonus from the ad. The "Complete" event is kind of new,
	// so using that gives the other live menus a chance to keep the gold rate low for a bit.
	public override void OpenComplete()
	{
		base.OpenComplete();
		
		game.EnableBackgroundScene(false);
		StartAnimation();
	}

	public override void CloseInitiate()
	{
		base.CloseInitiate();
		
		StopAnimation();
	}
	
	///////////////////////////////////////////////////////
	// BUTTON CALLBACKS
	///////////////////////////////////////////////////////
		
	public void OnBack()
	{
		MenuManager.Instance.Pop();
		MenuManager.Instance.Push("MenuMissions");
	}
	

	public void OnAccept()
	{
		MenuManager.Instance.Pop();
		MenuManager.Instance.Push("MenuAircraftSelect");
	}
	

	///////////////////////////////////////////////////////
	// Message Handlers
	///////////////////////////////////////////////////////

	private void OnAdReady(IMessage rMessage)
	{
		RefreshAdButton();
	}
		
    private void RefreshAdButton()
    {
        // With a bonus already active, the button is disabled and its pulse paused, so a second
        // video cannot stack another bonus.
        if (game.Profile.GetPctBonus() > 0) {
            mTxtReward.text = "+ " + game.Profile.GetPctBonus() + "% MORE";
            mBtnBonus.interactable= false;
        	mBtnBonusAnim.DOPause();
            
        } else {
            mTxtReward.text = "+ 0% MORE";
			if ((SystemInfo.systemMemorySize > mMinSystemMemoryForAds) && AdManager2.Instance.IsRewardVideoReady()) {
	            mBtnBonusAnim.DOPlay();
				mBtnBonus.gameObject.SetActive(true);
	            mBtnBonus.interactable= true;
	        } else { 
				// When no video is ready, one is requested and the button stays visible but
				// disabled. OnAdReady runs this again once the ad arrives.
				AdManager2.Instance.PreloadRewardVideo();
	            mBtnBonus.interactable= false;		        	
	        }
		}
	}

	private void OnPlayerProfileChanged(IMessage rMessage)
	{
		// Profile changes while the briefing is hidden are ignored. The display is rebuilt on the
		// next OpenInitiate instead.
		if (gameObject.activeSelf) {
			RefreshDisplay();
			StartAnimation();
		}
	}
	
	public void OnGiveMe20()
	{
		// Toggles the bonus between 0 and 20 percent. Each toggle sends MsgProfileChanged, which
		// redraws and replays the reward roll.
		if (game.Profile.GetPctBonus() > 0) {
			// trim it off, for the GIVE ME 20 button
			game.Profile.SetPctBonus(0);
			MsgProfileChanged.Send();
		} else {
			game.Profile.SetPctBonus(20);
			MsgProfileChanged.Send();
		}
	}

	///////////////////////////////////////////////////////
	// StartupSequence 
	///////////////////////////////////////////////////////
	public void StartAnimation()
	{
		StopAnimation();
		
		mAnimationCorutine = StartupAnimation();
		StartCoroutine(mAnimationCorutine);
	}
		
	// so far, this could be a null op, since we always wind up sleeping 
	// unscaled time. The current state will always end with us in the cleanup state
	public void StopAnimation()
	{
		if (mAnimationCorutine == null) {
			return;
		}
		
		StopCoroutine(mAnimationCorutine);
	}
	

	/// <summary>
	/// Rolls the reward tickers through base, rank and video stages, and each stage waits its
	/// delay. mRewards is indexed 0 to 3 directly, so it needs four entries.
	/// </summary>
	public IEnumerator StartupAnimation()
	{
		// start with them all warmed up and ready to run
		mRewards[0].SetValue(0);
		mRewards[1].SetValue(0);
		mRewards[2].SetValue(0);
		mRewards[3].SetValue(0);
		
		// Do whatever cabooling you need to get things initialized
		if (mAniInitialize != null) {
			mAniInitialize.Invoke();
		}
		// WaitForSeconds follows Time.timeScale, so these delays stretch or stall when the time
		// scale is below 1.
		yield return new WaitForSeconds(mInitializeDelay);
		
		// now put up the base values 
		mRewards[0].RollTo(StarValueBase(0));
		mRewards[1].RollTo(StarValueBase(1));
		mRewards[2].RollTo(StarValueBase(2));
		mRewards[3].RollTo(StarValueBase(3));
		if (mAniBaseValue != null) {
			mAniBaseValue.Invoke();
		}
		yield return new WaitForSeconds(mBaseValueDelay);

		// if we have a rank bonus, expand to that 
		if (game.GetCurrentRankFactor() > 1.0f) {
			mRewards[0].RollTo(StarValueRank(0));
			mRewards[1].RollTo(StarValueRank(1));
			mRewards[2].RollTo(StarValueRank(2));
			mRewards[3].RollTo(StarValueRank(3));
			if (mAniRankBonus != null) {
				mAniRankBonus.Invoke();
			}
			yield return new WaitForSeconds(mRankBonusDelay);
		}
		
		// If there's a bonus from the reward video, include that in
		if (game.Profile.GetPctBonus() > 0) {
			mRewards[0].RollTo(StarValueRankVideo(0));
			mRewards[1].RollTo(StarValueRankVideo(1));
			mRewards[2].RollTo(StarValueRankVideo(2));
			mRewards[3].RollTo(StarValueRankVideo(3));
			if (mAniVideoBonus != null) {
				mAniVideoBonus.Invoke();
			}
			yield return new WaitForSeconds(mVideoBonusDelay);
		}
						
		if (mAniCleanup != null) {
			mAniCleanup.Invoke();
		}
	}
	
	// StarValueXXX - Stata to help with the animation. Kind of a duplication of what we did for the Stars animation version,
	// gotta keep everything the same though so we're just going to follow along.
	int StarValueBase(int i)
	{
		// Shows what the next run would pay: a star already on the profile earns the subsequent
		// amount, a missing one the initial amount.
		if (game.Profile.HasStar(mCurMissionInfo.mRegion, mCurMissionInfo.mSeq, i)) {
			return mCurMissionInfo.mStarInfo[i].mSilverSubsequent;
		} else {
			return mCurMissionInfo.mStarInfo[i].mSilverInitial;
		}
	}
	
	int StarValueRank(int i)
	{
		// Rounded after scaling: 100 silver at rank factor 1.5 gives 150.
		return (int)Mathf.Round(StarValueBase(i) * game.GetCurrentRankFactor());
	}
	
	int StarValueRankVideo(int i)
	{
		float mult = 1.0f + (game.Profile.GetPctBonus() / 100f);
		return (int)Mathf.Round(StarValueRank(i) * mult);
	}
	
}
