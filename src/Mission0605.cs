/*
 * Runs a rescue mission. A coroutine script takes the player through the intro, a water landing in
 * a marked zone, a boarding cutscene, takeoff and a flight to a final checkpoint, then awards
 * stars based on course time and aircraft. Zone, checkpoint and destruction handlers set the flags
 * MainScript polls: mInWaterLandingZone for the landing and mFinalCheckpointHit for the end.
 * mPilotRescued is set by MainScript and read by HandleTargetDestroyed. Destroying the three scout
 * ships is optional and only grants star 2.
 */
using UnityEngine;
using System.Collections;

public class Mission0605 : MissionBase 
{
	[Header("Mission Objects")]
	public GameObject				mWaterLandingZone;
	public GameObject				mLandingCheckpoint;
	public GameObject				mWaypointGroupA;
	public GameObject				mWaypointGroupB;
	public GameObject				mShipTargetA;
	public GameObject				mShipTargetB;
	public GameObject				mShipTargetC;
	public GameObject				mCheckpointFinal;
	public AircraftStartPoint		mTakeoffPoint;

	private const Classify.C		mShip							= Classify.C.GROUP1;

	private bool					mInWaterLandingZone;
	private bool					mFinalCheckpointHit;
	private bool					mPilotRescued;
	/// <summary>
	/// Keeps the landing-gear help to at most one showing per attempt.
	/// </summary>
	private bool					mHelpShown;

	private int						mEnemyShipHit;


	public override void StartRestart()
	{
		base.StartRestart();

		mFinalCheckpointHit		= false;
		mInWaterLandingZone 	= false;
		mPilotRescued			= false;
		mHelpShown				= false;

		// The final checkpoint and the second waypoint group stay off until the pilot is aboard.
		// MainScript swaps the waypoint groups after the water landing.
		DisableObject(mCheckpointFinal);
		EnableObject(mLandingCheckpoint);
		EnableObject(mWaypointGroupA);
		DisableObject(mWaypointGroupB);

		mEnemyShipHit			= 0;
	}



	public override IEnumerator MainScript()
	{
		// Wait for mission to be ready
		
		while (MissionReady == false)
		{
			yield return null;
		}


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
		StartStopwatch();


		// Timed messages as game progresses and player achieves objectives

		MissionMessage("One of our own has been shot down!");
		yield return new WaitForSeconds(6f);

		MissionMessage("And the enemy is enroute to his location.");
		yield return new WaitForSeconds(6f);

		MissionMessage("Take out the scout ships then land in the water to rescue the downed pilot.");
		DirectionPointerSet(mWaterLandingZone, CLR_FRIEND);

		while (LandedInZone(mInWaterLandingZone) == false)
		{
			yield return null;
		}

		// Once this is set, a third scout kill no longer shows the head-to-the-landing-zone
		// message.
		mPilotRescued		= true;
		DirectionPointerClear();
		SetTimeMultiplier(1);

		DisableObject(mLandingCheckpoint);
		DisableObject(mWaypointGroupA);


		// Cutscene for taking on board the downed pilot

		ActivateCamera("CamTransitional");
		// The aircraft is moved to the takeoff point while the transitional camera is active.
		PositionPlayer(mTakeoffPoint);
		yield return new WaitForSeconds(1f);
		MissionMessage("The pilot is being brought on board.");
		yield return new WaitForSeconds(3f);
		MissionMessage("");
		yield return new WaitForSeconds(3f);
		ActivateCamera("CamPlayer");
		EnableObject(mWaypointGroupB);
		EnablePlayerInput(true);
		EnableAircraftPhysics();

		EnableObject(mWaypointGroupB);
		EnableObject(mCheckpointFinal);


		MissionMessage("Alright, time to take off.");
		yield return new WaitForSeconds(6f);
		MissionMessage("Follow the waypoints to the final checkpoint.");


		// Wait for airborne

		while (GetAgl() < 45f)
		{
			yield return null;
		}

		yield return new WaitForSeconds(1f);
		FlashMessage("Airborne!");

		// A 30 second pause after takeoff before the final checkpoint is pointed out, while the
		// player follows the waypoints.
		yield return new WaitForSeconds(30f);


		// Fly to final checkpoint

		SetCheckpointCurrent(mCheckpointFinal);
		DirectionPointerSet(mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET);

		while (mFinalCheckpointHit == false)
		{
			yield return null;
		}

		DirectionPointerClear();


		// Post mission

		EnablePlayAreaTests(false);
		// StopTimer gives the time since StartStopwatch was called when control was handed over,
		// and that value decides star 3.
		float courseTime = StopTimer();
		SetTimeMultiplier(1);

		yield return new WaitForSeconds(1f);

		DisableObject(mCheckpointFinal);

		GotStar1();

		// For example, a course time of 340 earns star 3 and 361 does not. Star 1 has already been
		// given either way.
		if (courseTime <= 360)
		{
			yield return new WaitForSeconds(STAR_AWARD_DELAY);
			GotStar3();
		}

		if (PlayerAircraftType() == PurchasablesInfo.ITEMS.CATALINA_PREMIUM)
		{
			yield return new WaitForSeconds(STAR_AWARD_DELAY);
			GotStar4();
		}


		StartScript(StandardEndOfMissionSequence());
	}



	public override void HandleTargetDestroyed(GameObject target, GameObject owner, ProjectileBase.TYPE projectileType)
	{
		if (target.Is(mShip))
		{
			mEnemyShipHit++;
			
			switch (mEnemyShipHit)
			{
			case 1:
				FlashMessage("Scout Ship\n1 of 3 Destroyed");
				break;
			
			case 2:
				FlashMessage("Scout Ship\n2 of 3 Destroyed");
				break;
			
			case 3:
				FlashMessage("Scout Ship\n3 of 3 Destroyed");
				GotStar2();
				if (!mPilotRescued)		// Don't interrupt any objective text already happening and delaying it
				{
					MissionMessage("Scout ships have been destroyed. Head to the landing zone and rescue the pilot.");
				}
				break;
			}
		}
	}



	public override void HandlePlayerEnterZone(GameObject player, GameObject zone)
	{
		base.HandlePlayerEnterZone(player, zone);

		if (zone == mWaterLandingZone)
		{
			mInWaterLandingZone = true;
		}


		// The help zone is matched by object name rather than by a field. mHelpShown stops later
		// entries from running the help again.
		if (zone.name == "WaterLandingGearHelpZone" && !mHelpShown)
		{
			mHelpShown = true;
			StartScript(DoWaterLandingHelp());
		}
	}



	public IEnumerator DoWaterLandingHelp()
	{
		ShowWaterLandingGearHelp(true);
		yield return new WaitForSeconds(4f);
		ShowWaterLandingGearHelp(false);
	}



	public override void HandlePlayerExitZone(GameObject player, GameObject zone)
	{
		base.HandlePlayerExitZone(player, zone);

		if (zone == mWaterLandingZone)
		{
			mInWaterLandingZone = false;
		}
	}



	public override void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
	{
		// Any other checkpoint is ignored by this override.
		if (checkpoint == mCheckpointFinal)
		{
			FlashMessage("Final Checkpoint!");
			mFinalCheckpointHit			= true;
		}
	}
}
