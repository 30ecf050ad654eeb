/*
 * Shows a five-day daily reward strip, grants today's reward and plays a staged count-up of the
 * values. OpenInitiate builds the five item instances under mRoot through SetupUI. OpenComplete
 * grants the reward and starts the animation coroutine. CloseInitiate stops that coroutine and
 * destroys the items, so mUiItem holds live items only between open and close. mRewardId selects
 * both the highlighted item and the amount paid: day 5 (index 4) pays gold at its base value, and
 * the other days pay silver scaled by game.CalcMultipliedValue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using Sirenix.OdinInspector;

public class MenuDailyRewards : MenuBaseGame
{
	//5 buttons
	public GameObject          mRoot;
	public UiDailyRewardItem   mDailyReward;
	public UiDailyRewardItem   mDailyRewardToday;
	public UiDailyRewardItem   mDailyRewardFinal;
	public GameObject          mBtnClaimReward;

	[Header("StartupSequence")]
	public UnityEvent          mAniInitialize;
	public float               mInitializeDelay;
	public UnityEvent          mAniBaseValue;
	public float               mBaseValueDelay;
	public UnityEvent          mAniRankBonus;
	public float               mRankBonusDelay;
	public UnityEvent          mAniCleanup;

	private IEnumerator         mAnimationCorutine;
	/// <summary>
	/// Editable in the inspector; SetupUI, the reward grant and the animation all index it from 0
	/// to 4.
	/// </summary>
	public  int[]               mRewardValues = new int[5];
	private UiDailyRewardItem[] mUiItem       = new UiDailyRewardItem[5];
	private int                 mRewardId;
	/*
	 *  Day 1
	 *  Day 2
	 *  Day 3
	 *  Day 4
	 *  Day 5
	 *  
	 * 
	 * */
	public override void OpenInitiate()
	{
		base.OpenInitiate();
		SetupUI();
	}

	public override void OpenComplete()
	{
		base.OpenComplete();
		game.EnableBackgroundScene(false);
		ProcessDailyReward();
		StartAnimation();
	}

	public override void CloseInitiate()
	{
		base.CloseInitiate();

		StopAnimation();

		for(int i=0; i<5; i++)
		{
			Destroy( mUiItem[i].gameObject );
			mUiItem[i] = null;
		}
	}

	private void SetupUI()
	{
		// Defaults are filled in only when the array is empty, not when it is merely short.
		if( mRewardValues.Length == 0)
		{
			mRewardValues = new int[5];
			mRewardValues[ 0 ] = 100;
			mRewardValues[ 1 ] = 200;
			mRewardValues[ 2 ] = 300;
			mRewardValues[ 3 ] = 400;
			mRewardValues[ 4 ] = 250;
		}

		// The game's day number is 1-based, so a return of 3 gives mRewardId 2: items 0 and 1 are
		// shown claimed, and item 2 uses the Today prefab.
		mRewardId = game.ReadyForDailyReward() - 1;

		mBtnClaimReward.SetActive(true);

		for(int i=0; i<5; i++)
		{
			UiDailyRewardItem item;
			// The Today prefab takes precedence over the final-day prefab; when today is day 5,
			// the Today item is switched to show gold instead.
			if( mRewardId == i)
			{
				item = Instantiate( mDailyRewardToday, mRoot.transform );
				item.SetDay("Today");
				if( i == 4)
				{
					item.ShowGold(true);
				}
			}
			else if( i == 4)
			{
				item = Instantiate( mDailyRewardFinal, mRoot.transform );
				item.SetDay("Day " + (i+1));
			}
			else
			{
				item = Instantiate( mDailyReward, mRoot.transform );
				item.SetDay("Day " + (i+1));

				if( i < mRewardId)
				{
					item.RewardClaimed();
				}
			}
			mUiItem[i] = item;				
		}

		base.Start();
	}

	void ProcessDailyReward()
	{
		// The day is marked as taken before the currency is added and the profile saved.
		game.GotDailyReward();

		//also last day of daily is gold
		if (mRewardId == 4)
		{
			// Gold is granted and stored at the raw value, while silver is multiplied; RankValue
			// mirrors this split so the animation ends on the paid amount.
			game.IncGold(mRewardValues[mRewardId]);	
			GameServices.Instance.StoreDailyReward( mRewardId, mRewardValues[mRewardId]);
		}
		else
		{
			game.IncSilver(game.CalcMultipliedValue(mRewardValues[mRewardId]));
			GameServices.Instance.StoreDailyReward( mRewardId, game.CalcMultipliedValue(mRewardValues[mRewardId]));
		}
	
		// The profile is saved before the change message goes out, so listeners read the updated
		// totals.
		game.SaveProfile(true);
		MsgProfileChanged.Send();
	}

	public void OnOk()
	{
		MenuManager.Instance.Pop();
		MenuManager.Instance.Push( "MenuMissions");
	}
	
	public void StartAnimation()
	{
		// Stopping first keeps a second open from running two coroutines over the same items.
		StopAnimation();

		mAnimationCorutine = StartupAnimation();
		Coroutine welcomeMessageSequence = StartCoroutine(mAnimationCorutine);
	}

	public void StopAnimation()
	{
		if( mAnimationCorutine == null)
		{
			return;
		}

		StopCoroutine( mAnimationCorutine );
	}

	public IEnumerator StartupAnimation()
	{
		// All values are zeroed first so every roll starts from 0.
		mUiItem[ 0 ].SetValue(0);
		mUiItem[ 1 ].SetValue(0);
		mUiItem[ 2 ].SetValue(0);
		mUiItem[ 3 ].SetValue(0);
		mUiItem[ 4 ].SetValue(0);

		if( mAniInitialize != null)
			mAniInitialize.Invoke();

		yield return new WaitForSeconds( mInitializeDelay );

		mUiItem[ 0 ].RollTo( BaseValue(0) ); 
		mUiItem[ 1 ].RollTo( BaseValue(1) ); 
		mUiItem[ 2 ].RollTo( BaseValue(2) ); 
		mUiItem[ 3 ].RollTo( BaseValue(3) ); 
		mUiItem[ 4 ].RollTo( BaseValue(4) ); 

		if( mAniBaseValue != null)
			mAniBaseValue.Invoke();

		yield return new WaitForSeconds( mBaseValueDelay );

		// The rank pass and flash run only when the factor is above 1; otherwise items stay at
		// their base values.
		if( game.GetCurrentRankFactor() > 1.0f )
		{
			mUiItem[ 0 ].RollTo( RankValue(0) ); 
			mUiItem[ 1 ].RollTo( RankValue(1) ); 
			mUiItem[ 2 ].RollTo( RankValue(2) ); 
			mUiItem[ 3 ].RollTo( RankValue(3) ); 
			mUiItem[ 4 ].RollTo( RankValue(4) ); 

			if( mAniRankBonus != null)
				mAniRankBonus.Invoke();

			mUiItem[0].Flash();
			mUiItem[1].Flash();
			mUiItem[2].Flash();
			mUiItem[3].Flash();
			mUiItem[4].Flash();

			yield return new WaitForSeconds( mRankBonusDelay );
		}

		if( mAniCleanup != null)
			mAniCleanup.Invoke();
	}

	private int BaseValue(int i)
	{
		return mRewardValues[ i ];
	}

	private int RankValue(int i)
	{
		// The final day is gold and is not multiplied, e.g. 250 stays 250.
		if( i == 4 ) { return mRewardValues[ i ]; }

		return game.CalcMultipliedValue( mRewardValues[ i ] );
	}
}
