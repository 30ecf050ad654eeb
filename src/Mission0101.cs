/*
 * Runs a scripted takeoff tutorial as a coroutine that waits for the mission to be ready, shows
 * intro help, then waits for full throttle, climb and three checkpoints in a fixed order. The
 * checkpoint and zone callbacks only set flags, and MainScript polls those flags once per frame,
 * so a checkpoint flown early is simply already marked when its wait loop is reached. StartRestart
 * returns the flags and checkpoint visuals to their opening state. Stars come from finishing, from
 * the stopwatch time, and from entering the tower trigger zone once.
 */
using UnityEngine;
using System.Collections;

public class Mission0101 : MissionBase
{
	[Header ("Mission Objects")]

	public GameObject mCheckpointA;
	public GameObject mCheckpointB;
	public GameObject mCheckpointFinal;
	
	public GameObject mBuzzTowerTrigger;
	
	//-------------------------------
	bool mCheckpointAHit;
	bool mCheckpointBHit;
	bool mFinalCheckpointHit;
	bool mBuzzedTower;
	
	//-------------------------------
	public override void StartRestart()
	{
		// The base reset runs first; the mission flags and checkpoint states below are then set on
		// top of it.
		base.StartRestart();
		
		mCheckpointAHit = false;
		mCheckpointBHit = false;
		mFinalCheckpointHit = false;
		mBuzzedTower = false;
		
		EnableObject(mCheckpointA);
		EnableObject(mCheckpointB);
		// The final checkpoint stays hidden until checkpoint B has been passed.
		DisableObject(mCheckpointFinal);
		
		SetCheckpointCurrent(mCheckpointA);
		SetCheckpointNormal(mCheckpointB);
	}
	
	//-------------------------------
	//------------------------------------
	public override IEnumerator MainScript()
	{
		// loop while not ready to run mission yet
		while (!MissionReady)
		{
			// Yielding null resumes the coroutine on the next frame, so this re-checks
			// MissionReady every frame.
			yield return null;
		}
		
		// mission ready - put it in the intro camera
		ActivateCamera("CamPreMission");
		
		// could hit more tutorials for this mission
		yield return WaitForTapOrTime(10);

		// start the mission for real after this point
		ActivateMenuGameRunning();
		ShowGameplayHud(true);
		ActivateCamera("CamPlayer");
		
		yield return new WaitForSeconds(0.5f);
		
		//----- start off by showing intro help
		ShowHoldDeviceHelp(true);
		yield return new WaitForSeconds(3);
		ShowHoldDeviceHelp(false);
		
		yield return new WaitForSeconds(0.5f);
		
		ShowGameplayHud(true);
		
		MissionMessage("Today we will practice taking off and flying to a checkpoint.");
		yield return new WaitForSeconds(6);
		
		MissionMessage("Let's get familiar with your plane.");
		yield return new WaitForSeconds(6);
		
		SetMissionPhase(PHASE.RUNNING);
		EnablePlayerInput(true);
		EnableAircraftPhysics();
		
		ShowClock();
		StartStopwatch();
	
		//----- wait for throttle up
		MissionMessage("Apply full throttle and start your takeoff roll.");
		ShowThrottleHelp(true);
		yield return new WaitForSeconds(3);
		
		// CheckThrottleAirspeed returns true while throttle is below 0.85, so this loop holds the
		// script until the player throttles up.
		while (CheckThrottleAirspeed())
			yield return null;

		//----- wait for liftoff
		yield return new WaitForSeconds(6);
		MissionMessage("Now tilt back to raise the nose and takeoff.");
	
		yield return new WaitForSeconds(3);
		// Polls altitude above ground each frame and continues only once it reaches 45.
		while (GetAgl() < 45) // this is below another aircraft so should be ok for now
			yield return null;
	
		yield return new WaitForSeconds(1);
		FlashMessage("Airborne!");
		
		yield return new WaitForSeconds(4);
		MissionMessage("Raise the landing gear to reduce drag. This will also increase your speed.");
		ShowLandingGearHelp(true);
		
		yield return new WaitForSeconds(3);
		ShowLandingGearHelp(false);
		
		yield return new WaitForSeconds(4);
		DirectionPointerSet(mCheckpointA, CLR_CHECKPOINT);
		MissionMessage("Fly through the first checkpoint.");
		
		//----- wait for checkpoint A hit
		while (!mCheckpointAHit)
		{
			yield return null;
		}
		
		// HandlePlayerHitCheckpoint sets the flags in whatever order the player hits them, so if B
		// was already flown through, the next wait loop exits at once.
		SetCheckpointNormal(mCheckpointA);
		SetCheckpointCurrent(mCheckpointB);
		DirectionPointerSet(mCheckpointB, CLR_CHECKPOINT);
		
		yield return new WaitForSeconds(1);
		
		MissionMessage("Good. Now fly to the next checkpoint.");
		
		//----- wait for checkpoint B hit
		while (!mCheckpointBHit)
		{
			yield return null;
		}
	
		SetCheckpointNormal(mCheckpointA);
		SetCheckpointNormal(mCheckpointB);
	
		EnableObject(mCheckpointFinal);
		SetCheckpointCurrent(mCheckpointFinal);
		DirectionPointerSet(mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET);
		yield return new WaitForSeconds(1);
	
		MissionMessage("Excellent! Head to the final checkpoint.");
		
		//----- wait for final checkpoint hit
		while (!mFinalCheckpointHit)
		{
			yield return null;
		}

		DirectionPointerClear();
		EnablePlayAreaTests(false);

		// StopTimer's result is the course time that the star thresholds below are compared
		// against.
		float courseTime = StopTimer();
		
		SetTimeMultiplier(1);
		
		yield return new WaitForSeconds(1);
		
		DisableObject(mCheckpointFinal);
	
		//----- handle star awards
		GotStar1();
		
		// The two checks are independent, so a time of 85 gives star 2 only, while 70 gives both
		// star 4 and star 2, each after its own award delay.
		if (courseTime <= 80) 
		{
			yield return new WaitForSeconds(STAR_AWARD_DELAY);
			GotStar4();
		}

		if (courseTime <= 90)
		{
			yield return new WaitForSeconds(STAR_AWARD_DELAY);
			GotStar2();
		}

		StartScript(StandardEndOfMissionSequence());
	}
	
	//------------------------------------
	bool CheckThrottleAirspeed()
	{
		// At exactly 0.85 the help stays shown, yet the method returns false, which still ends the
		// throttle wait loop.
		if (GetThrottle() > 0.85f)
		{
			ShowThrottleHelp(false);
		}
		return GetThrottle() < 0.85f;
	}

	//------------------------------------
	public override void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
	{
		// Each match only flashes a message and sets a flag; the checkpoint order is enforced by
		// MainScript, not here.
		if (checkpoint == mCheckpointA)
		{
			FlashMessage("Checkpoint!");
			mCheckpointAHit = true;
		}
		
		if (checkpoint == mCheckpointB)
		{
			FlashMessage("Checkpoint!");
			mCheckpointBHit = true;
		}
		
		if (checkpoint == mCheckpointFinal)
		{
			FlashMessage("Final Checkpoint!");
			mFinalCheckpointHit = true;
		}
	}
	
	//--------------------------------------------
	public override void HandlePlayerEnterZone(GameObject player, GameObject zone)
	{
		base.HandlePlayerEnterZone(player, zone);
		
		// mBuzzedTower makes this award happen only once per run, even if the zone is entered
		// again.
		if (!mBuzzedTower && zone == mBuzzTowerTrigger)
		{
		   	mBuzzedTower = true;
		   	GotStar3();
			FlashMessage("Buzzed the Tower!");
		}
	}

} // Mission0101
