/*
 * Runs a supersonic mission with an optional timed waypoint course. MainScript waits for Mach 1,
 * shows alternating hints, then waits for a stop at the airfield after takeoff. A separate
 * WaypointHighlighter coroutine, started before the run, moves the highlight from A through J as
 * the hit flags are set. HandlePlayerHitCheckpoint sets those flags, counts hits and orientation
 * hits, restarts the stopwatch at A and scores the course time at J. After J, ResetWpts clears the
 * course and restarts the highlighter so the course can be flown again. Stars 2 to 4 can be
 * granted mid-flight and are checked again in the POST phase.
 */
using UnityEngine;
using System.Collections;

public class Mission1002 : MissionBase
{

	[Header ("Mission Objects")]
	public GameObject			mCheckpointA;
	public GameObject			mCheckpointB;
	public GameObject			mCheckpointC;
	public GameObject			mCheckpointD;
	public GameObject			mCheckpointE;
	public GameObject			mCheckpointF;
	public GameObject			mCheckpointG;
	public GameObject			mCheckpointH;
	public GameObject			mCheckpointI;
	public GameObject			mCheckpointJ;

	bool	mWaypointAHit;
	bool	mWaypointBHit;
	bool	mWaypointCHit;
	bool	mWaypointDHit;
	bool	mWaypointEHit;
	bool	mWaypointFHit;
	bool	mWaypointGHit;
	bool	mWaypointHHit;
	bool	mWaypointIHit;
	bool	mWaypointJHit;
	bool	mAirborne;
	bool	mLandAtAirfield;
	bool	mMach1Achieved;
	bool	mCourseTime1;
	bool	mCourseTime2;
	/// <summary>
	/// Counts checkpoint hits in the current course run, repeats included. Hitting A sets it to 1,
	/// so flying A through J once in order gives 10.
	/// </summary>
	int		mNumWptHits;
	/// <summary>
	/// Counts hits that report hitOrient. Only StartRestart and a hit on A clear it; ResetWpts
	/// leaves it alone.
	/// </summary>
	int		mNumWptRotHits;
	/// <summary>
	/// Holds the value StopTimer returns when J is hit. It is compared against 75 and 100.
	/// </summary>
	int		mCourseTimeRun;
	/// <summary>
	/// Handle to the current WaypointHighlighter, kept so ResetWpts can stop it before starting a
	/// fresh one.
	/// </summary>
	Coroutine	mScriptWaypoints;


	public override void Initialize()
	{
		base.Initialize ();
	}

	public override void StartRestart()
	{
		base.StartRestart ();

		mWaypointAHit = false;
		mWaypointBHit = false;
		mWaypointCHit = false;
		mWaypointDHit = false;
		mWaypointEHit = false;
		mWaypointFHit = false;
		mWaypointGHit = false;
		mWaypointHHit = false;
		mWaypointIHit = false;
		mWaypointJHit = false;
		mAirborne = false;
		mLandAtAirfield = false;
		mMach1Achieved = false;
		mCourseTime1 = false;
		mCourseTime2 = false;

		// get things lined up
		SetCheckpointCurrent (mCheckpointA);
		SetCheckpointNormal (mCheckpointB);
		SetCheckpointNormal (mCheckpointC);
		SetCheckpointNormal (mCheckpointD);
		SetCheckpointNormal (mCheckpointE);
		SetCheckpointNormal (mCheckpointF);
		SetCheckpointNormal (mCheckpointG);
		SetCheckpointNormal (mCheckpointH);
		SetCheckpointNormal (mCheckpointI);

		mCourseTimeRun = 0;
		mNumWptRotHits = 0;
		mNumWptHits = 0;

	}

	public override IEnumerator MainScript()
	{
		while (!MissionReady) 
		{
			yield return null;
		}

		// start the woapoint monitor to highlight each one as player needs it
		mScriptWaypoints = StartScript (WaypointHighlighter ());

		ActivateCamera ("CamPreMission");
		yield return WaitForTapOrTime (10.0f);

		// go!!!
		SetMissionPhase (MissionBase.PHASE.RUNNING);
		ActivateMenuGameRunning ();
		ShowGameplayHud (true);
		ActivateCamera ("CamPlayer");
		EnablePlayerInput (true);
		EnableAircraftPhysics ();

		MissionMessage ("Break the sound barrier at over 666 knots.");
		while (!mMach1Achieved) 
		{
			yield return null;
		}
		FlashMessage ("You broke the sound barrier.");

		// The hints run once on fixed 2 and 6 second steps and check no flag. A landing during
		// them is still caught by the loop below.
		yield return new WaitForSeconds (2.0f);
		MissionMessage ("Bonus: Complete the waypoint course in record time.");
		yield return new WaitForSeconds (6.0f);
		MissionMessage ("Land and stop at the airfield to complete mission.");
		yield return new WaitForSeconds (6.0f);
		MissionMessage ("Bonus: Complete the waypoint course in record time.");
		yield return new WaitForSeconds (6.0f);
		MissionMessage ("Land and stop at the airfield to complete mission.");

		// player needs to land at the airfield
		while (!mLandAtAirfield || !mMach1Achieved) 
		{
			yield return null;
		}

		MissionMessage ("Nice Landing! You have completed the basic mission objectives.");
		GotStar1 ();

		yield return new WaitForSeconds (2.0f);

		SetMissionPhase (MissionBase.PHASE.POST);

		GotStar1 ();
		if (mCourseTime1) GotStar2 ();
		if (mCourseTime2) GotStar3 ();
		// Here star 4 needs more than five orientation hits, while the hit handler grants it on
		// exactly the fifth.
		if (mNumWptRotHits > 5) GotStar4 ();

		ShowGameplayHud(false);
		ActivateCamera ("CamPostMission");

		yield return new WaitForSeconds (2.0f);

		ActivateCamera ("CamBeautyShot");
		ActivateMenuResults ();
	} 

	public override void HandlePlayerHitCheckpoint ( GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient )
	{
		// This counts before the A check, which then overwrites the count to 1, so a run starts at
		// one hit.
		mNumWptHits += 1;

		if (checkpoint == mCheckpointA) 
		{
			mWaypointAHit = true;
			mWaypointBHit = false;
			mWaypointCHit = false;
			mWaypointDHit = false;
			mWaypointEHit = false;
			mWaypointFHit = false;
			mWaypointGHit = false;
			mWaypointHHit = false;
			mWaypointIHit = false;
			mWaypointJHit = false;

			// Hitting A starts the course over: every later flag is cleared and the stopwatch
			// restarts, even if A is re-entered mid-course.
			ResetTimer ();
			StartStopwatch ();
			ShowClock ();
			mNumWptHits = 1;
			mNumWptRotHits = 0;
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
		if (checkpoint == mCheckpointE) 
		{
			mWaypointEHit = true;
		}
		if (checkpoint == mCheckpointF) 
		{
			mWaypointFHit = true;
		}
		if (checkpoint == mCheckpointG) 
		{
			mWaypointGHit = true;
		}
		if (checkpoint == mCheckpointH) 
		{
			mWaypointHHit = true;
		}
		if (checkpoint == mCheckpointI) 
		{
			mWaypointIHit = true;
		}
		if (checkpoint == mCheckpointJ) 
		{
			mWaypointJHit = true;
			mCourseTimeRun = StopTimer ();
			// Example: flying A to J in order gives 10 hits. A time of 70 earns stars 2 and 3, 90
			// earns only star 2, and 120 earns none. With fewer than 10 hits nothing is earned,
			// whatever the time.
			if ((mCourseTimeRun <= 75) && (mNumWptHits >= 10)) 
			{
				mCourseTime1 = true;
				mCourseTime2 = true;
				GotStar2 ();
				GotStar3 ();
			}
			else if ((mCourseTimeRun <= 100) && (mNumWptHits >= 10))
			{
				mCourseTime1 = true;
				GotStar2 ();
			}
			// The course is reset after every J hit, scored or not.
			ResetWpts ();
		}

		// Orientation hits count on every checkpoint. For A this runs after its reset to 0, so an
		// oriented hit on A leaves the count at 1.
		if (hitOrient)
		{
			mNumWptRotHits += 1;
			// Star 4 is granted once, when the count reaches exactly 5. Later hits go past 5
			// without granting it here.
			if (mNumWptRotHits == 5) GotStar4(); 
		}
	}

	public override void HandleTimerExpired()
	{
		// Only a timeout during RUNNING fails the mission.
		if (mPhase != MissionBase.PHASE.RUNNING)
		{
			return;
		}

		MissionMessage ("Out of time.  The Mission is lost!!");
		Shutdown ();

		ShowGameplayHud (false);
		ActivateCamera ("CamPostMission");
		WaitAndShotMenuFailed (2f, MenuFail.FAIL_STATE.TIMERZERO);
	}

	public override void HandlePlayerExitZone ( GameObject player, GameObject zone )
	{
		base.HandlePlayerExitZone (player, zone);
		// player taking off

		if (mAirborne)
		{
			return;
		}
		if (!mAirborne)
		{
			mAirborne = true;
		}
	}

	public override void HandlePlayerAtMach1()
	{
		mMach1Achieved = true;
		FlashMessage ("You broke the sound barrier!");
	}

	public override void HandlePlayerStopZone ( GameObject zone, GameObject player )
	{
		// Stop-zone events are ignored until the player has left a zone once. Standing still at
		// the start therefore does not count as a landing.
		if (!mAirborne)
		{
			return;
		}
		if (mPhase != MissionBase.PHASE.RUNNING)
		{
			return;
		}
		mLandAtAirfield = true;
	}

	public void ResetWpts()
	{
		// The old highlighter is stopped before a new one is started at the end of this method,
		// and the handle is replaced.
		StopScript (mScriptWaypoints);
		mWaypointAHit = false;
		mWaypointBHit = false;
		mWaypointCHit = false;
		mWaypointDHit = false;
		mWaypointEHit = false;
		mWaypointFHit = false;
		mWaypointGHit = false;
		mWaypointHHit = false;
		mWaypointIHit = false;
		mWaypointJHit = false;

		SetCheckpointCurrent (mCheckpointA);
		SetCheckpointNormal (mCheckpointB);
		SetCheckpointNormal (mCheckpointC);
		SetCheckpointNormal (mCheckpointD);
		SetCheckpointNormal (mCheckpointE);
		SetCheckpointNormal (mCheckpointF);
		SetCheckpointNormal (mCheckpointG);
		SetCheckpointNormal (mCheckpointH);
		SetCheckpointNormal (mCheckpointI);
		SetCheckpointNormal (mCheckpointJ);
		// mNumWptRotHits is not touched here; only a hit on A clears it.
		mNumWptHits = 0;

		mScriptWaypoints = StartScript (WaypointHighlighter ());
	}

	/// <summary>
	/// Steps from A to J, waiting at each step for that checkpoint's hit flag, then returning it to
	/// normal and highlighting the next. After J it highlights A and ends. A hit on A or a call to
	/// ResetWpts clears the flags.
	/// </summary>
	public IEnumerator WaypointHighlighter()
	{
		while (!mWaypointAHit)
		{
			yield return null;
		}
		SetCheckpointNormal (mCheckpointA);
		SetCheckpointCurrent (mCheckpointB);

		while (!mWaypointBHit)
		{
			yield return null;
		}
		SetCheckpointNormal (mCheckpointB);
		SetCheckpointCurrent (mCheckpointC);

		while (!mWaypointCHit)
		{
			yield return null;
		}
		SetCheckpointNormal (mCheckpointC);
		SetCheckpointCurrent (mCheckpointD);

		while (!mWaypointDHit)
		{
			yield return null;
		}
		SetCheckpointNormal (mCheckpointD);
		SetCheckpointCurrent (mCheckpointE);

		while (!mWaypointEHit)
		{
			yield return null;
		}
		SetCheckpointNormal (mCheckpointE);
		SetCheckpointCurrent (mCheckpointF);

		while (!mWaypointFHit)
		{
			yield return null;
		}
		SetCheckpointNormal (mCheckpointF);
		SetCheckpointCurrent (mCheckpointG);

		while (!mWaypointGHit)
		{
			yield return null;
		}
		SetCheckpointNormal (mCheckpointG);
		SetCheckpointCurrent (mCheckpointH);

		while (!mWaypointHHit)
		{
			yield return null;
		}
		SetCheckpointNormal (mCheckpointH);
		SetCheckpointCurrent (mCheckpointI);

		while (!mWaypointIHit)
		{
			yield return null;
		}
		SetCheckpointNormal (mCheckpointI);
		SetCheckpointCurrent (mCheckpointJ);

		while (!mWaypointJHit)
		{
			yield return null;
		}
		SetCheckpointNormal (mCheckpointJ);
		SetCheckpointCurrent (mCheckpointA);

	}

}
