using System;
using System.Collections;
using System.Collections.Generic;

using eV;
using TMPro;
using UnityEngine;

/// <summary>
/// Results screen. It tallies the silver for stars earned this run, awards gold the first time all
/// stars are complete, and writes both to the profile at the end of the roll.
/// </summary>
public class MenuMissionResults : MenuBaseGame
{
	[Header("Mission Results")]
	public TextMeshProUGUI mTxtTotalSilver;
	public TextMeshProUGUI mTxtMissionName;
	public TickerText mTxtTotalEarned;
	public TextMeshProUGUI mTxtTotalTime;
	public TickerText mTxtGold;
	public GameObject[]	mStarInitial;
	public GameObject[]	mStarSubsequent;
	public GameObject[]	mStarPrevious;
	public TextMeshProUGUI[] mObjectives;
	public TickerText[]		mRewards;
	
	public GameObject	mGoBonusReceived;
	
	[Header("StartupSequence")]
	public UnityEngine.Events.UnityEvent mAniInitialize;
	public float		mInitializeDelay;
	public UnityEngine.Events.UnityEvent mAniBaseValue;
	public float		mBaseValueDelay;
	public UnityEngine.Events.UnityEvent mAniRankBonus;
	public float		mRankBonusDelay;
	public UnityEngine.Events.UnityEvent mAniVideoBonus;
	public float		mVideoBonusDelay;
	public UnityEngine.Events.UnityEvent mAniTotal;
	public float		mTotalDelay;
	public UnityEngine.Events.UnityEvent mAniCleanup;
	
	enum STAR_STATE
	{
		/// <summary>
		/// NADA is set whenever this run did not earn the objective, and StarValueBase pays 0 for
		/// it. A star held only from earlier runs pays nothing here.
		/// </summary>
		HAD = 0,
		JUST_GOT,
		NADA,		// A logic error if we got here.
	};
	
	STAR_STATE[] mStarsThisAttempt = new STAR_STATE[Constants.NUM_OBJECTIVES];
	
	IEnumerator mAnimationCorutine;
	
	MissionInfo mCurMissionInfo;
	PlayerStat	mPlayerStat;
	
	int mTotSilver = 0;
	int mTotGold = 0;
	
	float mVideoBonusThisAttempt;


	///////////////////////////////////////////////////////
	// STANDARD CALLBACKS
	///////////////////////////////////////////////////////
	
	public override void OpenInitiate()
	{
		// Clear initial starts once the game actually starts
		game.SetTimeScale(1.0f);
		
		base.OpenInitiate();
		// RefreshDisplay only ever turns star markers on, so all of them are cleared first.
		ClearStars();
	}
	
	public override void OpenComplete()
	{
		base.OpenComplete();
		
		mTotSilver = 0;
		mTotGold = 0;
	
		mCurMissionInfo = game.CurMissionInfo;
		// Captured once, so a bonus change on the profile while this screen is open does not alter
		// this run's figures.
		mVideoBonusThisAttempt = game.Profile.GetPctBonus();
		mGoBonusReceived.SetActive(false);
		
		mPlayerStat = game.PlayerStat;
			
		CalcStarStates();			// Must be done prior to doing a RefreshDisplay
		// Profile updates wait until the roll finishes, so the HasStar checks here and in
		// IsFirstTimeAllStars still see the stars as they were before this run.
		game.CheckForRankUp();
		game.CheckForUpSell();
		RefreshDisplay();
		// Must follow RefreshDisplay, which resets the gold ticker to 0 and would otherwise wipe
		// the award roll.
		DoGoldAward();
		
		// Let the animation play out
		StartAnimation();		// Will be played after running through the Open logic and stopped at the CloseInitiate
	}

	public override void CloseInitiate()
	{
		base.CloseInitiate();
		
		StopAnimation();
	}
		
	
	// Score any necessary gold. Gold should only be awarded if the player has gotten all the stars
	// on a mission, which will happen on the first runs otherwsie
	void DoGoldAward()
	{
		// Did we have all the stars before this attempt? If so, no gold for you!
		if (IsFirstTimeAllStars() == false) {		// All stars are on mission via CalcStarStates
			return;
		}
		
		mTotGold = game.CurMissionInfo.mGold;
		// mTotGold stays 0 unless this is the first run that completes every star.
		mTxtGold.RollTo(mTotGold, 0, -1.0f);
	}
	
	private string SecondsToTime(float sec)
	{
		// Minutes, then zero-padded whole seconds: 125.7 shows as "2:05".
		return String.Format("{0}:{1:00}", Mathf.Floor(sec/60), Mathf.Floor (sec%60)); 
	}
	
	private void RefreshDisplay()
	{
		mTotSilver = 0;
		mTxtGold.SetValue(0);
		
		Profile profile = game.Profile;
		int starCount = profile.CalcTotalStars();
		
		for (int i = 0; i < Constants.NUM_OBJECTIVES; i++) {
			mObjectives[i].text = mCurMissionInfo.mStarInfo[i].mName;
		
			bool starOnProfile = profile.HasStar(mCurMissionInfo.mRegion, mCurMissionInfo.mSeq, i);
			// Markers: earned now and held before gives subsequent, earned now for the first time
			// gives initial, held but not earned now gives previous, and neither shows no star.
			if (game.PlayerStat.mMissionStars[i]) {
				if (starOnProfile) {
					mStarSubsequent[i].SetActive(true);
				} else {
					mStarInitial[i].SetActive(true);
				}
			} else {
				if (starOnProfile) {
					mStarPrevious[i].SetActive(true);
				}
			}

			// The total is summed from the fully boosted per-star values, so it matches the final
			// ticker numbers.
			mTotSilver += StarValueRankVideo(i);
		}
		
		// Total mission string e.g. 4.301 Heat Up The Grid
		mTxtMissionName.text = mCurMissionInfo.mRegion + "." + mCurMissionInfo.mSeq + " " + mCurMissionInfo.mName;
		
		// Total mission time in seconds
		mTxtTotalTime.text = SecondsToTime(game.PlayerStat.mTimeInMission);
		
		// Clear out the total amount earned to empty
		mTxtTotalEarned.SetValue(0);
	}
	
	// Clear all stars
	private void ClearStars()
	{
		for (int i = 0; i < Constants.NUM_OBJECTIVES; i++) {
			mStarInitial[i].SetActive(false);
			mStarSubsequent[i].SetActive(false);
			mStarPrevious[i].SetActive(false);
		}
	}
	

	// Reaching this point, the player just got all the stars
	// But, we need to know if the player had all the stars prior to this attempt, so tally up the stars on the profile
	// and also count up the ones we got this time and if they total 4 then this is not the first time all the stars
	// have been achieved.
	//
	// Attn: This function expects all stars to have been counted this round, so it includes CalStarStates logic
	bool IsFirstTimeAllStars()
	{
		MissionInfo info = game.CurMissionInfo;
		Profile profile = game.Profile;
		
		int cur = 0;
		for (int i = 0; i < Constants.NUM_OBJECTIVES; i++) {
			if (profile.HasStar(info.mRegion, info.mSeq, i)) {
				++cur;
			}
		}
		// If the player already had all the stars, disable the modifier
		if (cur == Constants.NUM_OBJECTIVES) {
			mGoBonusReceived.SetActive(true);
			return false;
		}
	
		cur = 0;
		// Counting stops at the first objective neither held nor earned now, so cur reaches
		// NUM_OBJECTIVES only when every objective is covered.
		for (int i = 0; i < Constants.NUM_OBJECTIVES; i++) {
			if (profile.HasStar(info.mRegion, info.mSeq, i) || game.PlayerStat.mMissionStars[i]) {
				++cur;
			} else {
				break;
			}
		}
		if (cur != Constants.NUM_OBJECTIVES) {
			return false;		// Player may have gotten one or two this time, but at least one star still unearned
		}
		
		return true;
	}

	///////////////////////////////////////////////////////
	// BUTTON CALLBACKS
	///////////////////////////////////////////////////////
		
	public void OnContinue()
	{
		// Only the first flag that is set is acted on, in this priority: rank-up, new scramble,
		// upsell, then cleanup.
		if (mPlayerStat.mLeveledUp) {
			MenuManager.Instance.Pop();
			MenuManager.Instance.Push("MenuRankUp");			
		} else if (mPlayerStat.mGotNewScramble) {
			MenuManager.Instance.Pop();
			MenuManager.Instance.Push("MenuScrambleAward");
		} else if (mPlayerStat.mShowUpSell) {
			MenuManager.Instance.Pop();
			MenuManager.Instance.Push("MenuUpSell");
		} else {
			MenuManager.Instance.Pop();
			MenuManager.Instance.Push("MenuMissionCleanup");
		}
	}
	
	public void OnFbShare()
	{
		GameServices.Instance.FbShareMissionResults(game.CurMissionInfo.mUUID);
	}
	
	///////////////////////////////////////////////////////
	// StartupSequence 
	///////////////////////////////////////////////////////
	// so far, this could be a null op, since we always wind up sleeping 
	// unscaled time. The current state will always end with us in the cleanup state
	public void StartAnimation()
	{
		StopAnimation();
		
		mAnimationCorutine = StartupAnimation();
		StartCoroutine(mAnimationCorutine);
	}
	
	public void StopAnimation()
	{
		if (mAnimationCorutine == null) {
			return;
		}
		
		StopCoroutine(mAnimationCorutine);
	}
		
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
		yield return new WaitForSeconds(mInitializeDelay);
		
		// now put up the base values 
		mRewards[0].RollTo(StarValueBase(0), 0, -1.0f);		// should always start rolling from 0
		mRewards[1].RollTo(StarValueBase(1), 0, -1.0f);
		mRewards[2].RollTo(StarValueBase(2), 0, -1.0f);
		mRewards[3].RollTo(StarValueBase(3), 0, -1.0f);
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
		if (mVideoBonusThisAttempt > 0.0f) {
			mRewards[0].RollTo(StarValueRankVideo(0));
			mRewards[1].RollTo(StarValueRankVideo(1));
			mRewards[2].RollTo(StarValueRankVideo(2));
			mRewards[3].RollTo(StarValueRankVideo(3));
			if (mAniVideoBonus != null) {
				mAniVideoBonus.Invoke();
			}
			yield return new WaitForSeconds(mVideoBonusDelay);
		}
		
		// Show the totalization, pulls from mTotSilver;
		mTxtTotalEarned.RollTo(mTotSilver, 0, -1.0f);
		if (mAniTotal != null) {
			mAniTotal.Invoke();
		}
		// The profile gets the silver and gold totals only when the sequence runs to its end.
		yield return new WaitForSeconds(mTotalDelay);
		
		if (mAniCleanup != null) {
			mAniCleanup.Invoke();
		}
				
		game.UpdateStatsToProfile(mTotSilver, mTotGold);
	}
	
	int StarValueBase(int i)
	{
		switch (mStarsThisAttempt[i])
		{
			case STAR_STATE.JUST_GOT:	return mCurMissionInfo.mStarInfo[i].mSilverInitial;
			case STAR_STATE.HAD:		return mCurMissionInfo.mStarInfo[i].mSilverSubsequent;
			default:					break;
		}
		return 0;
	}
	
	int StarValueRank(int i)
	{
		return (int)Mathf.Round(StarValueBase(i) * game.GetCurrentRankFactor());
	}
	
	int StarValueRankVideo(int i)
	{
		// Float division, so a 20% bonus gives a multiplier of 1.2. A star with 100 initial silver
		// at rank factor 1.5 rolls 100, then 150, then 180.
		float mult = 1.0f + (mVideoBonusThisAttempt / 100);
		return (int)Mathf.Round(StarValueRank(i) * mult);
	}
		
	/// <summary>
	/// Must run before RefreshDisplay and the roll, because StarValueBase reads mStarsThisAttempt.
	/// </summary>
	void CalcStarStates()
	{
		Profile profile = game.Profile;
		for (int i = 0; i < Constants.NUM_OBJECTIVES; i++) {
			if (game.PlayerStat.mMissionStars[i]) {
				if (profile.HasStar(mCurMissionInfo.mRegion, mCurMissionInfo.mSeq, i)) {
					mStarsThisAttempt[i] = STAR_STATE.HAD;
				} else {
					mStarsThisAttempt[i] = STAR_STATE.JUST_GOT;
				}
			} else {
				mStarsThisAttempt[i] = STAR_STATE.NADA;
			}
		}
	}
	
}
