/*
 * Runs a high-altitude UFO mission. After the record-altitude event and then the recover event, a
 * UFO appears to be photographed and shot. A crash site then appears to be photographed before the
 * player lands at base. MainScript advances on flags set by the event handlers. Photographs are
 * checked against whichever target is active and in view. Shooting the UFO sets it crashing and
 * grants star 3 at once, and the POST phase grants stars again from the flags.
 */
using UnityEngine;
using System.Collections;

public class Mission1003 : MissionBase
{
	[Header ("Mission Objects")]
	public GameObject			mUFO;
	public GameObject			mUFOCrashed;

	bool	mAirborne;
	bool	mLandAtAirfield;
	bool	mAchieveMaxAlt;
	bool	mPhotographUFO;
	bool	mShootUFO;
	bool	mVisitCrashSite;
	bool	mRecover;


	public override void Initialize()
	{
		base.Initialize ();
	}

	public override void StartRestart()
	{
		base.StartRestart ();

		// Both UFO objects start hidden. MainScript enables each one only when its step is
		// reached.
		DisableObject (mUFO);
		DisableObject (mUFOCrashed);
		mAirborne = false;
		mLandAtAirfield = false;
		mAchieveMaxAlt = false;
		mPhotographUFO = false;
		mShootUFO = false;
		mVisitCrashSite = false;
		mRecover = false;
	}

	public override IEnumerator MainScript()
	{
		while (!MissionReady) 
		{
			yield return null;
		}

		ActivateCamera ("CamPreMission");
		yield return WaitForTapOrTime (10.0f);

		// go!!!
		SetMissionPhase (MissionBase.PHASE.RUNNING);
		ActivateMenuGameRunning ();
		ShowGameplayHud (true);
		ActivateCamera ("CamPlayer");
		EnablePlayerInput (true);
		EnableAircraftPhysics ();

		MissionMessage ("Fly above 20,000 feet AGL.");
		while (!mAchieveMaxAlt) 
		{
			yield return null;
		}
		FlashMessage ("You achieved a new altitude record!");

		// A second, separate event must arrive after the record altitude before the UFO appears.
		while (!mRecover) 
		{
			yield return null;
		}

		// alert.. ufo spotted
		EnableObject (mUFO);

		yield return new WaitForSeconds (6.0f);
		StallWarning ("Alert! Alert!");
		yield return new WaitForSeconds (2.0f);
		MissionMessage ("Urgent! Photograph the high altitude UFO.");
		while (!mPhotographUFO) 
		{
			yield return null;
		}

		yield return new WaitForSeconds (2.0f);
		StallWarning ("Engage Target!");
		yield return new WaitForSeconds (2.0f);
		MissionMessage ("Fire on UFO. Repeat. Fire on UFO.");
 
		while (!mShootUFO) 
		{
			yield return null;
		}
 
		// fly up to the crash site
		EnableObject (mUFOCrashed);

		yield return new WaitForSeconds (2.0f);
		StallWarning ("Alert! Alert!");
		yield return new WaitForSeconds (2.0f);
		MissionMessage ("Photograph mountain crash site.");
 		
		while (!mVisitCrashSite) 
		{
			yield return null;
		}
 
 
 		// player needs to land at the airfield
		MissionMessage ("Return to base with the photographic evidence.");

		// mLandAtAirfield is not cleared before this wait, so a stop after takeoff earlier in the
		// run already satisfies it.
		while (!mLandAtAirfield) 
		{
			yield return null;
		}
 
		MissionMessage ("Nice Landing! You have completed the mission objectives.");
 
		GotStar1 ();
 
 
 		yield return new WaitForSeconds (2.0f);
 
 		SetMissionPhase (MissionBase.PHASE.POST);
 
 		GotStar1 ();
 
 		if (mPhotographUFO)
 		{
 			GotStar2 ();
 		}
 		if (mShootUFO)
 		{
 			GotStar3 ();
 		}
 		if (mVisitCrashSite)
 		{
 			GotStar4 ();
 		}
 	
 		ShowGameplayHud(false);
 		ActivateCamera ("CamPostMission");
 
 		yield return new WaitForSeconds (2.0f);
 
 		ActivateCamera ("CamBeautyShot");
 		ActivateMenuResults ();
	} 

	public override void HandleTargetDestroyed( GameObject target, GameObject owner, ProjectileBase.TYPE projectileType)
	{

		// The UFO is matched by object name and handled only once, so later hits do nothing. The
		// object needs a UFOCrasher component for the next line.
		if (target.name == "UFO")
		{
			if (!mShootUFO)
			{
				target.GetComponent<UFOCrasher> ().mCrashing = true;
				FlashMessage ("UFO hit!");
				mShootUFO = true;
				GotStar3 ();
			}
		}
	}

	/// <summary>
	/// Checkpoints play no part in this mission.
	/// </summary>
	public override void HandlePlayerHitCheckpoint ( GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient )
	{
	}

	public override void HandlePlayerPhotograph ()
	{
		// The UFO is checked first, so one photo counts for at most one target. Each target must
		// be active and ObjectInView within 2000 must report VISIBLE. The crash site is enabled
		// only after the UFO is shot, so its photo cannot count earlier.
		if (!mPhotographUFO && mUFO.activeInHierarchy && ObjectInView (mUFO, 2000f) == VISIBILITY.VISIBLE)
		{
			mPhotographUFO = true;
		}
		else if (!mVisitCrashSite && mUFOCrashed.activeInHierarchy && ObjectInView (mUFOCrashed, 2000f) == VISIBILITY.VISIBLE)
		{
			mVisitCrashSite = true;
		}
	}

	public override void HandleTimerExpired()
	{
		// Only a timeout during RUNNING fails the mission.
		if (mPhase != MissionBase.PHASE.RUNNING)
		{
			return;
		}

		MissionMessage ("Out of time.  The Battle is lost!!");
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

	public override void HandlePlayerAtRecordAlt()
	{
		mAchieveMaxAlt = true;
		FlashMessage ("A new altitude record!");
	}

	public override void HandlePlayerRecoverRecordAlt()
	{
		mRecover = true;
	}

	public override void HandlePlayerStopZone ( GameObject zone, GameObject player )
	{
		// Stop-zone events are ignored until the player has left a zone once.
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

	/// <summary>
	/// Empty; this mission has no waypoint course.
	/// </summary>
	public void ResetWpts()
	{
	}
}
