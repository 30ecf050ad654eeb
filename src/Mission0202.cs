/*
 * Scripts a gunnery mission against towed targets. After takeoff the player follows waypoints to a
 * lead-target zone, then destroys three primary targets in order, then flies to a final checkpoint
 * while six secondary targets are marked. HandleTargetDestroyed and HandlePlayerEnterZone set
 * flags and counters that MainScript polls each frame. Star 1 is for the primaries and star 2 for
 * a course time of 150 or less. Star 3 is awarded when any six targets are down, and star 4 when
 * all nine are down.
 */
using System.Collections;
using UnityEngine;

public class Mission0202:MissionBase
{
	[Header("Mission Objects")]
	public GameObject mWaypointGroupA;
	public GameObject mCheckpointFinal;
	public GameObject mLeadTargetZone;
	[Header("Primary Targets")]
	public GameObject mPrimaryTarget1;
	public GameObject mPrimaryTarget2;
	public GameObject mPrimaryTarget3;
	[Header("Secondary Targets")]
	public GameObject mSecondaryTarget1;
	public GameObject mSecondaryTarget2;
	public GameObject mSecondaryTarget3;
	public GameObject mSecondaryTarget4;
	public GameObject mSecondaryTarget5;
	public GameObject mSecondaryTarget6;

	private bool mPrimaryTarget1Hit;
	private bool mPrimaryTarget2Hit;
	private bool mPrimaryTarget3Hit;
	private bool mFinalCheckpointHit;
	/// <summary>
	/// Running counts of destroyed primaries (out of 3) and secondaries (out of 6). Their sum
	/// drives stars 3 and 4.
	/// </summary>
	private int mPrimaryTargetsHit;
	private int mSecondaryTargetsHit;
	/// <summary>
	/// Set on the first entry into the lead-target zone. MainScript waits on it before showing the
	/// first target and the lead help.
	/// </summary>
	private bool mHitLeadTargetZone;

	//==========================================
	public override void StartRestart()
	{
		base.StartRestart();
		mPrimaryTarget1Hit=false;
		mPrimaryTarget2Hit=false;
		mPrimaryTarget3Hit=false;
		mFinalCheckpointHit=false;
		// Waypoint group A is visible from the start and is hidden only after the first primary is
		// destroyed.
		EnableObject(mWaypointGroupA);
		DisableObject(mCheckpointFinal);
		mPrimaryTargetsHit=0;
		mSecondaryTargetsHit=0;
	}

	//==========================================
	public override IEnumerator MainScript()
	{
		while(!MissionReady)
		{
			yield return null;
		}

		ActivateCamera("CamPreMission");
		// During the pre-mission camera only the first target is marked. Its indicator is turned
		// off when play starts and turned back on once the lead zone is reached.
		TargetIndicatorOn(mPrimaryTarget1);
		TargetIndicatorOff(mPrimaryTarget2);
		yield return WaitForTapOrTime(10f);

		ActivateMenuGameRunning();
		ShowGameplayHud(true);
		ActivateCamera("CamPlayer");
		SetMissionPhase(PHASE.RUNNING);
		EnablePlayerInput(true);
		EnableAircraftPhysics();
		ShowClock();
		StartStopwatch();

		TargetIndicatorOff(mPrimaryTarget1);

		MissionMessage("Our destroyers are towing a group of practice targets off the coast.");

		yield return new WaitForSeconds(6f);
		MissionMessage("Destroy these targets before they leave the area.");
		yield return new WaitForSeconds(6f);
		MissionMessage("Follow the waypoints to the target area.");

		// Waits until GetAgl reaches 45, then allows one second before "Airborne!" and a further
		// 15 seconds before the pointer appears.
		while(GetAgl() < 45f)
		{
			yield return null;
		}

		yield return new WaitForSeconds(1f);
		FlashMessage("Airborne!");
		yield return new WaitForSeconds(15f);

		DirectionPointerSet(mPrimaryTarget1,CLR_PRIMARY);

		while(!mHitLeadTargetZone)
		{
			yield return null;
		}

		MissionMessage("Destroy the towed targets.");

		// The lead help appears 3 seconds after the indicator and is shown for 3 seconds, all
		// before the wait on the first target starts.
		TargetIndicatorOn(mPrimaryTarget1);
		yield return new WaitForSeconds(3f);
		ShowLeadTargetHelp(true);
		yield return new WaitForSeconds(3f);
		ShowLeadTargetHelp(false);
		while(!mPrimaryTarget1Hit)
		{
			yield return null;
		}

		MissionMessage("Excellent!  Move on to the next target.");

		DisableObject(mWaypointGroupA);

		TargetIndicatorOn(mPrimaryTarget2);
		DirectionPointerSet(mPrimaryTarget2,CLR_PRIMARY);
		while(!mPrimaryTarget2Hit)
		{
			yield return null;
		}

		MissionMessage("Good. Now head to the final target.");
		TargetIndicatorOn(mPrimaryTarget3);
		DirectionPointerSet(mPrimaryTarget3,CLR_PRIMARY);
		while(!mPrimaryTarget3Hit)
		{
			yield return null;
		}

		// Star 1 is awarded once all three primary flags are set.
		GotStar1();

		yield return new WaitForSeconds(STAR_AWARD_DELAY);

		MissionMessage("Excellent! All primary targets destroyed.");
		yield return new WaitForSeconds(6f);


		EnableObject(mCheckpointFinal);
		DirectionPointerSet(mCheckpointFinal,CLR_FINAL_CHECKPOINT,FINAL_CHECKPOINT_OFFSET);
		MissionMessage("Fly to the final checkpoint.");
		// Secondary indicators are shown only after the primaries, but secondaries destroyed
		// earlier are still counted.
		TargetIndicatorOn(mSecondaryTarget1);
		TargetIndicatorOn(mSecondaryTarget2);
		TargetIndicatorOn(mSecondaryTarget3);
		TargetIndicatorOn(mSecondaryTarget4);
		TargetIndicatorOn(mSecondaryTarget5);
		TargetIndicatorOn(mSecondaryTarget6);

		while(!mFinalCheckpointHit)
		{
			yield return null;
		}

		DirectionPointerClear();
		EnablePlayAreaTests(false);
		float courseTime=StopTimer();
		SetTimeMultiplier(1);

		yield return new WaitForSeconds(1f);
		DisableObject(mCheckpointFinal);

		// For example, 148 earns star 2 and 152 does not.
		if(courseTime <= 150f)
		{
			GotStar2();
		}

		StartScript(StandardEndOfMissionSequence());
	}

	//==========================================
	public override void HandleTargetDestroyed(GameObject target,GameObject owner,ProjectileBase.TYPE projectileType)
	{
		// Each primary sets the flag MainScript waits on and updates the shared count.
		if(target==mPrimaryTarget1)
		{
			mPrimaryTarget1Hit=true;
			PrimaryDestroyed();
		}
		if(target==mPrimaryTarget2)
		{
			mPrimaryTarget2Hit=true;
			PrimaryDestroyed();
		}
		if(target==mPrimaryTarget3)
		{
			mPrimaryTarget3Hit=true;
			PrimaryDestroyed();
		}
		if(target==mSecondaryTarget1)
		{
			SecondaryDestroyed();
		}
		if(target==mSecondaryTarget2)
		{
			SecondaryDestroyed();
		}
		if(target==mSecondaryTarget3)
		{
			SecondaryDestroyed();
		}
		if(target==mSecondaryTarget4)
		{
			SecondaryDestroyed();
		}
		if(target==mSecondaryTarget5)
		{
			SecondaryDestroyed();
		}
		if(target==mSecondaryTarget6)
		{
			SecondaryDestroyed();
		}
		// The sum is checked on every call. For example, 3 primaries plus 3 secondaries, or 1 plus
		// 5, reaches 6 and awards star 3.
		if(mPrimaryTargetsHit+mSecondaryTargetsHit==6)
		{
			GotStar3();
		}
		// 9 is all 3 primaries plus all 6 secondaries.
		if(mPrimaryTargetsHit+mSecondaryTargetsHit==9)
		{
			FlashMessage("All Targets Destroyed");
			GotStar4();
		}
	}

	//==========================================
	void PrimaryDestroyed()
	{
		// Each call adds one and shows "n of 3". Counts above 3 match no case.
		mPrimaryTargetsHit++;
		switch(mPrimaryTargetsHit)
		{
			case 1:{FlashMessage("Primary Target\n1 of 3 Destroyed");}break;
			case 2:{FlashMessage("Primary Target\n2 of 3 Destroyed");}break;
			case 3:{FlashMessage("Primary Target\n3 of 3 Destroyed");}break;
		}
	}

	//==========================================
	void SecondaryDestroyed()
	{
		// Each call adds one and shows "n of 6". Counts above 6 show nothing.
		mSecondaryTargetsHit++;
		switch(mSecondaryTargetsHit)
		{
			case 1:{FlashMessage("Secondary Target\n1 of 6 Destroyed");}break;
			case 2:{FlashMessage("Secondary Target\n2 of 6 Destroyed");}break;
			case 3:{FlashMessage("Secondary Target\n3 of 6 Destroyed");}break;
			case 4:{FlashMessage("Secondary Target\n4 of 6 Destroyed");}break;
			case 5:{FlashMessage("Secondary Target\n5 of 6 Destroyed");}break;
			case 6:{FlashMessage("Secondary Target\n6 of 6 Destroyed");}break;
		}
	}

	//==========================================
	public override void HandlePlayerEnterZone(GameObject player,GameObject zone)
	{
		base.HandlePlayerEnterZone(player,zone);
		// The first entry both releases MainScript's wait for this zone and starts the throttle
		// help. Later entries do nothing because the flag stays set.
		if(!mHitLeadTargetZone && zone==mLeadTargetZone)
		{
			mHitLeadTargetZone=true;
			StartScript(DoReduceThrottleHelp());
		}
	}

	//==========================================
	public IEnumerator DoReduceThrottleHelp()
	{
		// Shows the throttle help for a fixed 3 seconds.
		ShowReduceThrottleHelp(true);
		yield return new WaitForSeconds(3f);
		ShowReduceThrottleHelp(false);
	}

	//==========================================
	public override void HandlePlayerHitCheckpoint(GameObject player,GameObject checkpoint,bool hitCenter,bool hitOrient)
	{
		// Only the final checkpoint matters here. Setting the flag releases MainScript's last
		// wait.
		if(checkpoint==mCheckpointFinal)
		{
			FlashMessage("Final Checkpoint!");
			mFinalCheckpointHit=true;
		}
	}
}
