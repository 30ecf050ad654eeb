/*
 * Runs a document-drop mission. MainScript guides the player along the first waypoint group to the
 * drop zone and waits for the drop. It then plays the drop scene, switches to the second waypoint
 * group and waits for the final checkpoint. The handlers feed it state. HandleTriggerEnter sets
 * mPackageDropped and HandlePlayerHitCheckpoint sets mFinalCheckpointHit. HandleTargetDestroyed
 * counts the six scout boats toward star 2. HandlePlayerEnterZone tracks two bridge zones for a
 * timed star 3 and starts a short help coroutine the first time the notification zone is entered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mission0503 : MissionBase {

	[Header("Mission Objects")]
	public GameObject mBridgeZoneA;
	public GameObject mBridgeZoneB;
	public GameObject mDropPackageNotificationZone;
	public GameObject mPackageDropZone;
	public GameObject mDroppedPackageObject;
	public GameObject mAnimatedPackageDrop;
	public GameObject mCheckpointFinal;
	public GameObject mWaypointGroupA;
	public GameObject mWaypointGroupB;

	[Header("Secondary Targets")]
	public GameObject mTargetBoat1;
	public GameObject mTargetBoat2;
	public GameObject mTargetBoat3;
	public GameObject mTargetBoat4;
	public GameObject mTargetBoat5;
	public GameObject mTargetBoat6;

	bool mFinalCheckpointHit = false;
	bool mBridgeZoneAHit = false;
	bool mBridgeZoneBHit = false;
	bool mPackageDropped = false;
	bool mHelpShown = false;
	/// <summary>
	/// Counts boats destroyed. BoatDestroyed reacts only to the values 1 through 6.
	/// </summary>
	int mBoatsDestroyed = 0;

	public override void StartRestart() {
		base.StartRestart ();
		mPackageDropped = false;
		mFinalCheckpointHit = false;
		mHelpShown = false;
		EnableObject ( mPackageDropZone );
		DisableObject ( mAnimatedPackageDrop );
		DisableObject ( mDroppedPackageObject );
		DisableObject ( mCheckpointFinal );
		DisableObject ( mWaypointGroupA );
		DisableObject ( mWaypointGroupB );
		mBoatsDestroyed = 0;
	}


	//------------------------ main script
  public override IEnumerator MainScript(){
    while( !MissionReady ){ yield return null; }

		// help screen
		ActivateCamera ( "CamPreMission" );
		yield return WaitForTapOrTime ( 10f );

		// start the mission
		ActivateMenuGameRunning ();
		ShowGameplayHud ( true );
		ActivateCamera ( "CamPlayer" );
		SetMissionPhase ( PHASE.RUNNING );
		EnablePlayerInput ( true );
		EnableAircraftPhysics ();
		ShowClock ();
		StartStopwatch ();
		CreateDrops( 4 );

    // fly to the pickup zone
    EnableObject ( mWaypointGroupA );
		DirectionPointerSet ( mPackageDropZone, CLR_FRIEND );
		MissionMessage( "These documents need to make it through enemy territory." );
		yield return new WaitForSeconds ( 6 );
		MissionMessage( "Follow the waypoints to the drop point." );
		yield return new WaitForSeconds ( 6 );
		MissionMessage( "Stay low to avoid enemy anti-aircraft fire." );
		// HandleTriggerEnter sets mPackageDropped, and this loop checks it once per frame.
		while ( ! mPackageDropped ) { yield return null; }

		// drop package
		DirectionPointerClear();
		yield return new WaitForSeconds ( 2 );
		SetTimeMultiplier ( 1 );
	  	DisableObject ( mPackageDropZone );
	  	DisableObject ( mWaypointGroupA );
		EnableObject ( mAnimatedPackageDrop );
		EnableObject ( mWaypointGroupB );
		ActivateCamera ( "CamPackageDrop" );
    	DisableAircraft( true );
  		MissionMessage( "Excellent job delivering the documents." );
		yield return new WaitForSeconds ( 1 );
		LevelAircraft();
    	// Star 1 is awarded for the drop itself, during the drop camera, before control returns to
    	// the player.
    	GotStar1();
    	yield return new WaitForSeconds ( STAR_AWARD_DELAY );
  		ActivateCamera ( "CamPlayer" );
    	EnableAircraft();
    	EnableObject ( mDroppedPackageObject );
	  	DisableObject ( mAnimatedPackageDrop );
	  	SetCheckpointCurrent ( mCheckpointFinal );
		EnableObject ( mCheckpointFinal );
		yield return new WaitForSeconds ( 4 );
  		MissionMessage( "It's time to meetup with your allies." );
		yield return new WaitForSeconds ( 6 );
 		MissionMessage( "Follow the waypoints to the final checkpoint." );
 		DirectionPointerSet ( mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET );

		while ( ! mFinalCheckpointHit ) { yield return null; }

		// and we're done
		DirectionPointerClear();
		EnablePlayAreaTests ( false );
		SetTimeMultiplier ( 1 );
		yield return new WaitForSeconds ( 1f );
		DisableObject ( mCheckpointFinal );
		DisableObject ( mWaypointGroupB );
    	// Only SKYTRAIN_PREMIUM earns star 4 here.
    	if ( PlayerAircraftType() == PurchasablesInfo.ITEMS.SKYTRAIN_PREMIUM )
			{ GotStar4(); yield return new WaitForSeconds ( STAR_AWARD_DELAY ); }
    	StartScript ( StandardEndOfMissionSequence() );
  }

	// ----------------------- handlers

	public override void HandleTargetDestroyed ( GameObject target, GameObject owner, ProjectileBase.TYPE projectileType ) {
		// Each matched field is set to null. A second destroyed event for the same boat then no
		// longer matches, so each boat is counted once.
		if ( target == mTargetBoat1 ) { BoatDestroyed(); mTargetBoat1 = null; }
		if ( target == mTargetBoat2 ) { BoatDestroyed(); mTargetBoat2 = null; }
		if ( target == mTargetBoat3 ) { BoatDestroyed(); mTargetBoat3 = null; }
		if ( target == mTargetBoat4 ) { BoatDestroyed(); mTargetBoat4 = null; }
		if ( target == mTargetBoat5 ) { BoatDestroyed(); mTargetBoat5 = null; }
		if ( target == mTargetBoat6 ) { BoatDestroyed(); mTargetBoat6 = null; }
	}

	/// <summary>
	/// Takes the count through the switch. For example, the sixth call raises it to 6, shows the
	/// final tally and awards star 2. A call past 6 matches no case and shows nothing.
	/// </summary>
	private void BoatDestroyed () {
		mBoatsDestroyed ++;
		switch ( mBoatsDestroyed ) {
			case 1: { FlashMessage ( "Scout Ship\n1 of 6 Destroyed" ); break ; }
			case 2: { FlashMessage ( "Scout Ship\n2 of 6 Destroyed" ); break ; }
			case 3: { FlashMessage ( "Scout Ship\n3 of 6 Destroyed" ); break ; }
			case 4: { FlashMessage ( "Scout Ship\n4 of 6 Destroyed" ); break ; }
			case 5: { FlashMessage ( "Scout Ship\n5 of 6 Destroyed" ); break ; }
			case 6: { FlashMessage ( "Scout Ship\n6 of 6 Destroyed" ); GotStar2(); break ; }
		}
	}

	public override void HandlePlayerEnterZone ( GameObject player, GameObject zone ) {
		base.HandlePlayerEnterZone ( player, zone );
		// Entering zone A always flashes and is recorded. Zone B flashes on every entry but
		// matters for the star only after zone A.
		if ( zone == mBridgeZoneA ) { mBridgeZoneAHit = true; FlashMessage ( "Flew Under Bridge!" ); }
		if ( zone == mBridgeZoneB ) { FlashMessage ( "Flew Under Bridge!" ); }
		// Star 3 needs zone A entered first, and it is decided once. Reaching zone B at elapsed
		// time 95 awards it. Reaching it at 101 still sets mBridgeZoneBHit, so later passes cannot
		// earn it.
		if ( ! mBridgeZoneBHit && zone == mBridgeZoneB && mBridgeZoneAHit ) {
			mBridgeZoneBHit = true;
			if ( GetMissionElapsedTime() <= 100 ) { FlashMessage ( "Flew Under Bridges\nExcellent Time!" ); GotStar3(); }
		}
		// mHelpShown limits the help popup to the first entry into the notification zone.
		if ( zone == mDropPackageNotificationZone && !mHelpShown ) {
			mHelpShown = true;
			StartScript ( DoWeaponActivateHelp() );
		}
	}

	/// <summary>
	/// Shows the supply-drop help for 3 seconds and then hides it. It runs as its own script, so
	/// the zone handler returns at once.
	/// </summary>
	public IEnumerator DoWeaponActivateHelp() {
		Debug.Log ( "DoWeaponActivateHelp() \n" );
		ShowSupplyDropHelp ( true );
		yield return new WaitForSeconds ( 3 );
		ShowSupplyDropHelp ( false );
	}

	public override void HandleTriggerEnter ( GameObject trigger, GameObject obj ) {
		base.HandleTriggerEnter ( trigger, obj );
		// Matched by the trigger's name, not a field reference. The flag keeps repeat entries from
		// flashing the message again.
		if ( trigger.name == "PackageDropZone" && !mPackageDropped ) {
			FlashMessage ( "Documents Dropped!" );
			mPackageDropped = true;
		}
	}

	public override void HandlePlayerHitCheckpoint ( GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient ) {
		// Any other checkpoint is ignored here, and no base handler is called.
		if ( checkpoint == mCheckpointFinal ) {
			FlashMessage ( "Final Checkpoint!" );
			mFinalCheckpointHit = true;
		}
	}

  }
