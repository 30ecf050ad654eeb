/*
 * Runs a timed reconnaissance mission. The player photographs three enemy airfields in turn under
 * a countdown that restarts after each photo, then flies to a final checkpoint.
 * HandlePlayerPhotograph tests the airfield markers and sets the mFieldPhotographed flags, which
 * MainScript polls to advance from ring A to B to C. Optional goals run through handlers: sinking
 * four ships grants star 2, and stopping on the short runway starts a pilot-pickup cutscene that
 * grants star 3 and restarts the timer. HandleTimerExpired fails the mission if the countdown runs
 * out while the phase is RUNNING.
 */
using UnityEngine;
using System.Collections;

public class Mission0701 : MissionBase 
{
	[Header("Mission Objects")]
	public GameObject				mPatrolAreaRingA;
	public GameObject				mPatrolAreaRingB;
	public GameObject				mPatrolAreaRingC;
	public GameObject				mPhotographTargetACameraIcon;
	public GameObject				mPhotographTargetBCameraIcon;
	public GameObject				mPhotographTargetCCameraIcon;
	public GameObject				mPhotographTargetACheckmark;
	public GameObject				mPhotographTargetBCheckmark;
	public GameObject				mPhotographTargetCCheckmark;
	public GameObject				mIdRing;
	public GameObject				mCheckpointFinal;
	public GameObject				mShortRunway;
	public AircraftStartPoint		mTakeoffPoint;

	private const Classify.C		mEnemyShip						= Classify.C.GROUP1;
	private const int				AIRFIELD_QUOTA					= 3;

	private bool					mFieldPhotographedA;
	private bool					mFieldPhotographedB;
	private bool					mFieldPhotographedC;
	private bool					mPilotRescued;
	private bool					mFinalCheckpointHit;
	/// <summary>
	/// Cleared at the start of each photo and set by TestPhotographObject when a new airfield is
	/// captured. It decides whether the No Targets warning appears.
	/// </summary>
	private bool					mAnyInView;

	private int						mNumShipsDestroyed;


	public override void Initialize()
	{
		base.Initialize();
	}



	public override void StartRestart()
	{
		// Here the flags and objects are reset first and base.StartRestart is called last.
		mFieldPhotographedA			= false;
		mFieldPhotographedB			= false;
		mFieldPhotographedC			= false;
		mPilotRescued				= false;
		mFinalCheckpointHit			= false;

		mNumShipsDestroyed			= 0;


		DisableObject(mIdRing);
		DisableObject(mPatrolAreaRingB);
		DisableObject(mPatrolAreaRingC);
		DisableObject(mCheckpointFinal);


		base.StartRestart();
	}



	public override IEnumerator MainScript()
	{
		// Wait for mission to be ready
		
		while (MissionReady == false)
		{
			yield return null;
		}

		// Camera icons mark airfields not yet photographed. Each icon is swapped for its checkmark
		// once that airfield is captured.
		TargetIndicatorAuto(mPhotographTargetACameraIcon);
		TargetIndicatorAuto(mPhotographTargetBCameraIcon);
		TargetIndicatorAuto(mPhotographTargetCCameraIcon);

		TargetIndicatorOff(mPhotographTargetACheckmark);
		TargetIndicatorOff(mPhotographTargetBCheckmark);
		TargetIndicatorOff(mPhotographTargetCCheckmark);


		// Main camera intro to location

		ActivateCamera("CamPreMission");
		yield return WaitForTapOrTime(10f);


		// Start game by giving control to player

		ActivateMenuGameRunning();
		ShowGameplayHud(true);
		ActivateCamera("CamPlayer");
		SetMissionPhase(MissionBase.PHASE.RUNNING);
		EnablePlayerInput(true);
		EnableAircraftPhysics();
		ShowClock();



		// Timed messages as game progresses and player achieves objectives

		MissionMessage("Search the patrol area. Photograph the enemy airfield before time runs out.");

		// The first leg allows 210. Each capture restarts the countdown with a new budget: 240,
		// then 270, then 180 for the final leg.
		StartCountdownTimer(210f);

		EnableObject(mPatrolAreaRingA);
		DirectionPointerAdd(mPatrolAreaRingA, CLR_ENEMY);

		while (mFieldPhotographedA == false)
		{
			yield return null;
		}

		FlashMessage("First Airfield Photographed\nTimer Reset");
		StartCountdownTimer(240);
		MissionMessage("Search the next patrol area and photograph the enemy airfield.");
		DirectionPointerRemove(mPatrolAreaRingA);
		DisableObject(mPatrolAreaRingA);
		TargetIndicatorAuto(mPhotographTargetACheckmark);
		TargetIndicatorOff(mPhotographTargetACameraIcon);



		DirectionPointerAdd(mPatrolAreaRingB, CLR_ENEMY);
		EnableObject(mPatrolAreaRingB);

		while (mFieldPhotographedB == false)
		{
			yield return null;
		}

		FlashMessage("Second Airfield Photographed\nTimer Reset");
		StartCountdownTimer(270);
		MissionMessage("Photograph any airfields in the next patrol area.");
		DirectionPointerAdd(mIdRing, CLR_FRIEND);
		EnableObject(mIdRing);
		DirectionPointerRemove(mPatrolAreaRingB);
		DisableObject(mPatrolAreaRingB);

		TargetIndicatorAuto(mPhotographTargetBCheckmark);
		TargetIndicatorOff(mPhotographTargetBCameraIcon);


		DirectionPointerAdd(mPatrolAreaRingC, CLR_ENEMY);
		EnableObject(mPatrolAreaRingC);
		// Ring C appears 20 seconds before the pilot messages. If the third airfield is
		// photographed during these waits, the flag is already set and the loop below exits at
		// once.
		yield return new WaitForSeconds(20f);

		MissionMessage("A downed pilot is near the third patrol area.");
		yield return new WaitForSeconds(6f);

		MissionMessage("Photograph the third airfield and rescue the pilot if possible.");

		while (mFieldPhotographedC == false)
		{
			yield return null;
		}

		FlashMessage("Final Airfield Photographed\nTimer Reset");
		StartCountdownTimer(180);

		MissionMessage("Nice work... all airfields scouted!");

		DisableObject(mPatrolAreaRingC);
		DirectionPointerRemove(mPatrolAreaRingC);

		TargetIndicatorAuto(mPhotographTargetCCheckmark);
		TargetIndicatorOff(mPhotographTargetCCameraIcon);
		

		// Star 1 is given once all three airfields are photographed.
		GotStar1();

		if (PlayerAircraftType() == PurchasablesInfo.ITEMS.SENTINEL_PREMIUM)
		{
			yield return new WaitForSeconds(STAR_AWARD_DELAY);
			GotStar4();
		}
		yield return new WaitForSeconds(STAR_AWARD_DELAY);


		MissionMessage("Fly to the final checkpoint and safety.");
		EnableObject(mCheckpointFinal);
		DirectionPointerAdd(mCheckpointFinal, CLR_CHECKPOINT);

		while (mFinalCheckpointHit == false)
		{
			yield return null;
		}

		DirectionPointerClear();


		EnablePlayAreaTests(false);
		SetTimeMultiplier(1);

		yield return new WaitForSeconds(1f);

		DisableObject(mCheckpointFinal);


		// Moving to POST makes HandleTimerExpired ignore the countdown that is still running from
		// the last restart.
		SetMissionPhase(MissionBase.PHASE.POST);
		StartScript(StandardEndOfMissionSequence());
	}



	public override void HandleTargetDestroyed(GameObject target, GameObject owner, ProjectileBase.TYPE projectileType)
	{
		if (target.Is(mEnemyShip))
		{
			mNumShipsDestroyed++;

			switch (mNumShipsDestroyed)
			{
			case 1:
				FlashMessage("Support Ship\n1 of 4 Destroyed");
				break;

			case 2:
				FlashMessage("Support Ship\n2 of 4 Destroyed");
				break;
			
			case 3:
				FlashMessage("Support Ship\n3 of 4 Destroyed");
				break;
			
			case 4:
				FlashMessage("Support Ship\n4 of 4 Destroyed");
				GotStar2();
				break;
			}
		}
	}



	public override void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
	{
		if (checkpoint == mCheckpointFinal)
		{
			FlashMessage("Final Checkpoint!");
			mFinalCheckpointHit			= true;
		}
	}



	public override void HandleTimerExpired()
	{
		// Outside RUNNING, for example after MainScript sets POST at the final checkpoint, an
		// expiring timer does nothing.
		if (mPhase != PHASE.RUNNING)
		{
			return;
		}

		FlashWarning("Mission Timed Out");
		Shutdown();
		ShowGameplayHud(false);
		EnablePlayerInput(false);
		ActivateCamera("CamPostMission");
		WaitAndShotMenuFailed(2f, MenuFail.FAIL_STATE.TIMEDOUT);
	}



	public override void HandlePlayerStopZone(GameObject zone, GameObject player)
	{
		// mPilotRescued makes the pickup happen only once, so stopping on the runway again later
		// does nothing.
		if (zone == mShortRunway && !mPilotRescued)
		{
			GotStar3();

			mPilotRescued = true;

			StartScript(PickupPilotCutscene());
		}
	}



	public IEnumerator PickupPilotCutscene()
	{
		DisableObject(mIdRing);
		DirectionPointerRemove(mIdRing);
		SetTimeMultiplier(1);
		MissionMessage("");


		// Cutscene for taking on board the downed pilot

		ActivateCamera("CamTransitional");
		PositionPlayer(mTakeoffPoint);
		yield return new WaitForSeconds(1f);

		FlashMessage("Pilot Rescued\nTimer Reset");
		// The rescue restarts the countdown at 210, replacing whatever time was left on the
		// current leg.
		StartCountdownTimer(210f);

		yield return new WaitForSeconds(3f);

		ActivateCamera("CamPlayer");
		EnablePlayerInput(true);
		EnableAircraftPhysics();

		SetFlaps(false);

		MissionMessage("Photograph any remaining airfields and make your way to the final checkpoint");
	}



	public override void HandlePlayerPhotograph()
	{
		base.HandlePlayerPhotograph();

		// Reset for each photo so the warning reflects only this shot.
		mAnyInView = false;

		// The checkmark objects, not the camera icons, are the photo targets, each tested at a
		// distance of 2500.
		TestPhotographObject(mPhotographTargetACheckmark, 2500f, ref mFieldPhotographedA);
		TestPhotographObject(mPhotographTargetBCheckmark, 2500f, ref mFieldPhotographedB);
		TestPhotographObject(mPhotographTargetCCheckmark, 2500f, ref mFieldPhotographedC);


		if (mAnyInView == false)
		{
			FlashWarning("No Targets In View");
		}
	}
	


	private VISIBILITY TestPhotographObject(GameObject o, float dist, ref bool flag)
	{
		// An airfield already captured returns VISIBLE at once without setting mAnyInView. A shot
		// that holds only captured airfields therefore still warns No Targets In View.
		if (flag == true)
		{
			return VISIBILITY.VISIBLE;
		}

		VISIBILITY ret = ObjectInView(o, dist);

		if (ret == VISIBILITY.VISIBLE)
		{
			flag		= true;
			mAnyInView	= true;
			
			// The indicator is turned off here, and MainScript switches the checkmark back to auto
			// when it advances past this airfield.
			TargetIndicatorOff(o);
		}

		return ret;
	}
}
