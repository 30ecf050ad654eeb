/*
 * Runs a training flight as a coroutine: the player flies four checkpoints in order, has power cut
 * to force a stall, recovers and then lands. MainScript waits on boolean flags each frame, and the
 * event handlers below only set those flags; some of them act only while the phase is RUNNING.
 * StartRestart clears every flag and highlights the first checkpoint before calling the base
 * class. Stars are granted during the run and granted again in the POST phase from the same flags.
 */
using UnityEngine;
using System.Collections;

public class Mission1001 : MissionBase
{

	[Header ("Mission Objects")]
	public GameObject			mCheckpointA;
	public GameObject			mCheckpointB;
	public GameObject			mCheckpointC;
	public GameObject			mCheckpointD;

	/// <summary>
	/// These flags are set by the handlers and polled by MainScript. A checkpoint hit out of turn
	/// (for example B before A) stays recorded, so that checkpoint's later wait ends at once.
	/// </summary>
	bool	mWaypointAHit;
	bool	mWaypointBHit;
	bool	mWaypointCHit;
	bool	mWaypointDHit;
	bool	mStallAchieved;
	bool	mStallRecover;
	bool	mLandAtAirfield;
	bool	mSpecialTask;

	public override void Initialize()
	{
		base.Initialize ();
	}

	public override void StartRestart()
	{
		mWaypointAHit = false;
		mWaypointBHit = false;
		mWaypointCHit = false;
		mWaypointDHit = false;
		mStallAchieved = false;
		mStallRecover = false;
		mLandAtAirfield = false;
		mSpecialTask = false;

		// get things lined up
		SetCheckpointCurrent (mCheckpointA);
		SetCheckpointNormal (mCheckpointB);
		SetCheckpointNormal (mCheckpointC);
		SetCheckpointNormal (mCheckpointD);

		base.StartRestart ();
	}

	public override IEnumerator MainScript()
	{
		while (!MissionReady) 
		{
			yield return null;
		}

		ActivateMenuPreMission ();
 
		yield return WaitForTapOrTime (10.0f);

		// go!!!
		SetMissionPhase (MissionBase.PHASE.RUNNING);
		ActivateMenuGameRunning ();
		ShowGameplayHud (true);
		ActivateCamera ("CamPlayer");
		SetThrottle (0.4f);
		EnablePlayerInput (true);
		EnableAircraftPhysics ();
		ResetTimer ();
		StartStopwatch ();
		ShowClock ();
		MissionMessage ("Fly the waypoint sequence.");

		// player has a few checkpoints to fly through
		while (!mWaypointAHit) 
		{
			yield return null;
		}
		FlashMessage ("Waypoint Reached");
		SetCheckpointCurrent (mCheckpointB);
		SetCheckpointNormal (mCheckpointA);


		while (!mWaypointBHit) 
		{
			yield return null;
		}
		FlashMessage ("Waypoint Reached");
		SetCheckpointCurrent (mCheckpointC);
		SetCheckpointNormal (mCheckpointB);


		while (!mWaypointCHit) 
		{
			yield return null;
		}
		FlashMessage ("Waypoint Reached");
		SetCheckpointCurrent (mCheckpointD);
		SetCheckpointNormal (mCheckpointC);


		while (!mWaypointDHit) 
		{
			yield return null;
		}
		FlashMessage ("Waypoint Reached");
		SetCheckpointNormal (mCheckpointD);

		GotStar2 ();

		MissionMessage ("You lost power... hold your climb and wait for aircraft to stall.");

		// set throttle to zero to cause aircraft to decelerate and enter a stall
		SetThrottle (0);

		// wait for player to stall
		while (!mStallAchieved)
		{
			yield return null;
		}

		// player stalled, now recover
		MissionMessage ("Drop your nose, add power to recover.");

		// wait for recovery
		while (!mStallRecover)
		{
			yield return null;
		}

		MissionMessage ("Nice recovery! Finish mission by landing safely at base.");

		GotStar3 ();

		// player needs to land at the airfield
		mLandAtAirfield = false;
		while (!mLandAtAirfield) 
		{
			yield return null;
		}

		MissionMessage ("Nice Landing! You have completed the basic mission objectives.");

		GotStar1 ();


		yield return new WaitForSeconds (2.0f);

		SetMissionPhase (MissionBase.PHASE.POST);

		// By this point mStallRecover and mLandAtAirfield are both true, because the loops above
		// waited for them. Only mSpecialTask can still be false.
		GotStar1 ();

		if (mStallRecover)
		{
			GotStar2 ();
		}
		if (mLandAtAirfield)
		{
			GotStar3 ();
		}
		if (mSpecialTask)
		{
			GotStar4 ();
		}
	
		ShowGameplayHud(false);
		ActivateCamera ("CamPostMission");

		yield return new WaitForSeconds (2.0f);

		ActivateCamera ("CamBeautyShot");
		ActivateMenuResults ();
	} 

	public override void HandlePlayerHitCheckpoint ( GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient )
	{
		if (checkpoint == mCheckpointA) 
		{
			mWaypointAHit = true;
		}
		if (checkpoint == mCheckpointB) 
		{
			mWaypointBHit = true;
		}
		if (checkpoint == mCheckpointC) 
		{
			mWaypointCHit = true;
		}
		if (checkpoint == mCheckpointD) 
		{
			mWaypointDHit = true;
		}
	}

	public override void HandlePlayerInStall()
	{
		base.HandlePlayerInStall ();

		// A stall before the run starts or after the phase leaves RUNNING is ignored, so only a
		// stall in flight advances the script.
		if (mPhase != MissionBase.PHASE.RUNNING)
		{
			return;
		}

		mStallAchieved = true;
	}

	public override void HandlePlayerRecoverStall()
	{
		// This sets the recovery flag without checking the phase.
		FlashMessage ("Recovered from stall");

		mStallRecover = true;
	}

	public override void HandleTimerExpired()
	{
		// Only a timeout during RUNNING fails the mission. After SetMissionPhase(POST) an expiring
		// timer does nothing.
		if (mPhase != MissionBase.PHASE.RUNNING)
		{
			return;
		}


		MissionMessage ("Mission timed out.");
		Shutdown ();

		ShowGameplayHud (false);
		ActivateCamera ("CamPostMission");
		// Shows the failure menu with TIMEDOUT after a 2 second wait.
		WaitAndShotMenuFailed (2f, MenuFail.FAIL_STATE.TIMEDOUT);
	}

	public override void HandlePlayerStopZone ( GameObject zone, GameObject player )
	{
		if (mPhase != MissionBase.PHASE.RUNNING)
		{
			return;
		}
		mLandAtAirfield = true;
	}

	public override void HandlePlayerSpecialTask()
	{
		if (mPhase != MissionBase.PHASE.RUNNING)
		{
			return;
		}
		// The flag is set only during RUNNING. Star 4 is granted from it in the POST phase.
		StallWarning ("DEEP STALL!");
		mSpecialTask = true;
	}

}
