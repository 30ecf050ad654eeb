/*
 * Runs a target practice mission where three primary targets must be destroyed in order, followed
 * by an optional final checkpoint. The destroy callback sets per-target flags that MainScript
 * polls each frame, and it also counts kills per balloon class through Classify groups to flash
 * progress and award stars. Named trigger zones and the first zero-damage hit each start a short
 * help coroutine once. StartRestart zeroes the flags and counters and hides the final checkpoint
 * until all primaries are down.
 */
using UnityEngine;
using System.Collections;

public class Mission0103 : MissionBase
{
	[Header ("Primary Targets")]
	public GameObject mPrimaryTargetA;
	public GameObject mPrimaryTargetB;
	public GameObject mPrimaryTargetC;
	
	[Header ("Secondary Targets")]
	public GameObject mLightBarrageBalloonA;
	public GameObject mLightBarrageBalloonB;
	public GameObject mLightBarrageBalloonC;
	public GameObject mMediumBarrageBalloonA;
	public GameObject mMediumBarrageBalloonB;
	public GameObject mHeavyBarrageBalloon;

	[Header ("Mission Objects")]
	public GameObject mCheckpointFinal;

	//---------------------------------
	const Classify.C mPrimaryBalloon = Classify.C.GROUP1;
	/// <summary>
	/// The GROUP values tell the balloon classes apart: GROUP1 counts toward the primary total,
	/// GROUP2 light, GROUP3 medium and GROUP4 heavy.
	/// </summary>
	const Classify.C mLightBalloon = Classify.C.GROUP2;
	const Classify.C mMediumBalloon = Classify.C.GROUP3;
	const Classify.C mHeavyBalloon = Classify.C.GROUP4;
	
	//---------------------------------
	bool mTargetAHit;
	bool mTargetBHit;
	bool mTargetCHit;
	
	bool mPrimaryBalloonsDestroyed;
	bool mLightBalloonsDestroyed;
	bool mHeavyTargetHit;
	
	bool mFinalCheckpointHit;
	
	bool mHelpShown;
	bool mHelpShown2;
	bool mShownUpgradeWeapon;

	/// <summary>
	/// Running kill counts per class, read by the switches in HandleTargetDestroyed to choose which
	/// progress message to show.
	/// </summary>
	int mPrimaryTargetDestroyed;
	int mLightTargetDestroyed;
	int mMediumTargetDestroyed;
	int mHeavyTargetDestroyed;
	
	//-------------------------------
	public override void StartRestart()
	{
		// The base reset runs first; the help flags are cleared so the zone prompts can fire again
		// in the new run.
		base.StartRestart();
		
		mTargetAHit = false;
		mTargetBHit = false;
		mTargetCHit = false;

		mPrimaryBalloonsDestroyed = false;
		mLightBalloonsDestroyed = false;
		mHeavyTargetHit = false;
	
		mFinalCheckpointHit = false;
		
		mHelpShown = false;
		mHelpShown2 = false;
		
		DisableObject(mCheckpointFinal);

		mPrimaryTargetDestroyed = 0;
		mLightTargetDestroyed = 0;
		mMediumTargetDestroyed = 0;
		mHeavyTargetDestroyed = 0;
}
	
	//------------------------------------
	public override IEnumerator MainScript()
	{
		// loop while not ready to run mission yet
		while (!MissionReady)
		{
			yield return null;
		}
		
		// mission ready - put it in the intro camera
		ActivateCamera("CamPreMission");
		
		// The indicator is shown on the first target while the intro camera is up, and is set
		// again once play starts.
		TargetIndicatorOn(mPrimaryTargetA);
		
		// could hit more tutorials for this mission
		yield return WaitForTapOrTime(10);

		// start the mission for real after this point
		ActivateMenuGameRunning();
		ShowGameplayHud(true);
		ActivateCamera("CamPlayer");
		
		SetMissionPhase(PHASE.RUNNING);
		EnablePlayerInput(true);
		EnableAircraftPhysics();
		
		ShowClock();	
		StartStopwatch();
		
		//----- wait for hit primary target
		MissionMessage("Fly toward the indicated target.");
		TargetIndicatorOn(mPrimaryTargetA);
		DirectionPointerSet(mPrimaryTargetA, CLR_PRIMARY);
		
		// mTargetAHit is set only when this exact object is destroyed, independent of the GROUP1
		// kill count.
		while (!mTargetAHit)
		{
			yield return null;
		}

		MissionMessage("Excellent! You can destroy more blimps to complete secondary objectives.");

		TargetIndicatorOn(mPrimaryTargetB);
		DirectionPointerSet(mPrimaryTargetB, CLR_PRIMARY);
		yield return new WaitForSeconds(6);
		
		MissionMessage("Now, clear the ridgeline and proceed to the second target area.");
		//----- wait for hit primary target
		while (!mTargetBHit)
		{
			yield return null;
		}
		
		MissionMessage("Excellent! Now head to the final target area.");
		
		TargetIndicatorOn(mPrimaryTargetC);
		DirectionPointerSet(mPrimaryTargetC, CLR_PRIMARY);
		
		//----- wait for hit primary target
		while (!mTargetCHit)
		{
			yield return null;
		}
		
		DirectionPointerClear();
		
		//-----------------------
		MissionMessage("Good job! All primary targets destroyed.");
		// Star 1 is awarded here when all three primary targets are gone, before the final
		// checkpoint appears.
		GotStar1();
		
		yield return new WaitForSeconds(2);
		
		EnableObject(mCheckpointFinal);
		SetCheckpointCurrent(mCheckpointFinal);
		DirectionPointerSet(mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET);

		yield return new WaitForSeconds(1);

		// From here the player can keep shooting secondary balloons, since the destroy handler
		// still counts them until the checkpoint ends the script.
		MissionMessage("Destroy any secondary targets or fly to the final checkpoint to finish the mission.");
		
		//----- wait for final checkpoint hit
		while (!mFinalCheckpointHit)
		{
			yield return null;
		}

		DirectionPointerClear();
		EnablePlayAreaTests(false);
		SetTimeMultiplier(1);
		
		yield return new WaitForSeconds(1);
		
		DisableObject(mCheckpointFinal);
		
		StartScript(StandardEndOfMissionSequence());
	}

	//---------------------------------
	public override void HandleTargetDestroyed(GameObject target, GameObject owner, ProjectileBase.TYPE projectileType)
	{
		// don't believe we need to check for target ownership check in here - tracking when leadin target is destroyed
		if (target == mPrimaryTargetA)
		{
			mTargetAHit = true;
		}
		if (target == mPrimaryTargetB)
		{
			mTargetBHit = true;
		}
		if (target == mPrimaryTargetC)
		{
			mTargetCHit = true;
		}
		
		// This count is by class, not by the three fields above, so any GROUP1 target counts
		// toward the 3 of 3 message.
		if (target.Is(mPrimaryBalloon))
		{
			mPrimaryTargetDestroyed ++;
			
			// Counts above 3 match no case, so further GROUP1 kills show nothing.
			switch (mPrimaryTargetDestroyed)
			{
			case 1:	FlashMessage("Primary Target\n1 of 3 Destroyed");
				break;
				
			case 2:	FlashMessage("Primary Target\n2 of 3 Destroyed");
				break;
				
			case 3:	FlashMessage("Primary Target\n3 of 3 Destroyed");
				mPrimaryBalloonsDestroyed = true;
				StartScript(ShowStar1());
				break;
			}
		}
		
		if (target.Is(mLightBalloon))
		{
			mLightTargetDestroyed ++;
			
			switch (mLightTargetDestroyed)
			{
			case 1:	FlashMessage("Small Balloon\n1 of 3 Destroyed");
				break;
				
			case 2:	FlashMessage("Small Balloon\n2 of 3 Destroyed");
				break;
				
			case 3:	FlashMessage("Small Balloon\n3 of 3 Destroyed");
			
				// This flag combines with the primary flag below to award star 2.
				mLightBalloonsDestroyed = true;
				break;
			}
		}
		
		if (target.Is(mMediumBalloon))
		{
			mMediumTargetDestroyed ++;
			
			switch (mMediumTargetDestroyed)
			{
			case 1:	FlashMessage("Medium Balloon\n1 of 2 Destroyed");
				break;
				
			case 2:	FlashMessage("Medium Balloon\n2 of 2 Destroyed");
				// Star 3 is awarded when the second medium balloon is destroyed; later medium
				// kills match no case.
				GotStar3();
				break;
			}
		}
		
		if (target.Is(mHeavyBalloon))
		{
			mHeavyTargetDestroyed ++;
			
			switch (mHeavyTargetDestroyed)
			{
			case 1:	FlashMessage("Heavy Balloon Destroyed");
				// Only the first heavy kill matches a case and awards star 4.
				GotStar4();

				break;
			}
		}
		
		// This check runs after every destroyed target, so once both groups are complete star 2 is
		// awarded on each later kill as well.
		if (mPrimaryBalloonsDestroyed &&
			mLightBalloonsDestroyed)
		{
			GotStar2();
		}
	}
	
	//---------------
	public IEnumerator ShowStar1()
	{
		// The star is awarded before the delay, so the wait only keeps the coroutine running
		// afterwards.
		GotStar1();
		yield return new WaitForSeconds(STAR_AWARD_DELAY);
	}
	
	//--------------------------------------------
	public override void HandlePlayerEnterZone(GameObject player, GameObject zone)
	{
		base.HandlePlayerEnterZone(player, zone);
		
		// Zones are matched by object name, and each flag makes its help play only once per run.
		if (zone.name == "WeaponSelectZone" && !mHelpShown)
		{
			mHelpShown = true;
			StartScript(DoWeaponSelectHelp());
			MissionMessage("Now shoot down the primary target.");
		}

		if (zone.name == "RudderControlZone" && !mHelpShown2)
		{
			mHelpShown2 = true;
			StartScript(DoRudderSelectHelp());
		}
	}
	
	//--------------------------------------------
	public override void HandleTargetHit(GameObject targetHit, float damageDone, GameObject projectileOwner, GameObject projectile, ProjectileBase.TYPE projectileType)
	{
		// The first hit that does zero damage starts the upgrade weapon help, and the flag keeps
		// it from repeating.
		if (damageDone == 0 && !mHeavyTargetHit)
		{
			mHeavyTargetHit = true;
			StartScript(DoUpgradeWeaponHelp());
		}
	}
	
	//--------------------------------------------
	public IEnumerator DoWeaponSelectHelp()
	{
		// Each help coroutine shows its panel for 3 seconds and then hides it.
		ShowFireWeaponHelp(true);
		yield return new WaitForSeconds(3);
		ShowFireWeaponHelp(false);
	}
	
	//---------------
	public IEnumerator DoRudderSelectHelp()
	{
		ShowRudderHelp(true);
		yield return new WaitForSeconds(3);
		ShowRudderHelp(false);
	}
	
	public IEnumerator DoUpgradeWeaponHelp()
	{
		ShowUpgradeWeaponHelp(true);
		yield return new WaitForSeconds(3);
		ShowUpgradeWeaponHelp(false);
	}

	//------------------------------------
	public override void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
	{
		// Only the final checkpoint is handled, since this mission has no other checkpoints.
		if (checkpoint == mCheckpointFinal)
		{
			FlashMessage("Final Checkpoint!");
			mFinalCheckpointHit = true;
		}
	}
} // Mission0103
