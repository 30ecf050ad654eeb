/*
 * Runs a pickup-and-land mission. The MainScript coroutine moves through the help screen, the
 * waypoint flight, the pickup and the landing. It polls boolean fields that the zone handlers set.
 * The pickup counts only if the player enters the pickup zone below 105 airspeed. The two landing
 * flags are true only while the player is inside those zones. Stars depend on which zone is
 * occupied at landing and on the aircraft type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Mission0502 : MissionBase {

  [Header("Mission Objects")]
	public GameObject mTurnOffAfterPickupPickupZone;
	public GameObject mTurnOffAfterPickup;
	public GameObject mTurnOnAfterPickup;
	public GameObject mAnimatedDelayOff;
	public GameObject mDecelerationZone;
	public GameObject mCarrierLandingZone;
	public GameObject mBaseLandingZoneA;
	public GameObject mWaypointGroupA;
	public GameObject mWaypointGroupB;

	/// <summary>
	/// Set once per run so the deceleration hint appears a single time, however often the zone is
	/// entered.
	/// </summary>
	bool mDecelerationHelpShown = false;
	/// <summary>
	/// Both landing flags track current occupancy. They are set on enter, cleared on exit, and read
	/// by the landing wait and the star checks.
	/// </summary>
	bool mInCarrierLandingZone = false;
	bool mInBaseLandingZoneA = false;
	/// <summary>
	/// MainScript polls this to leave the pickup wait. Only HandlePlayerEnterZone sets it.
	/// </summary>
	bool mTurnOffAfterPickupRetrieved = false;

	public override void StartRestart() {
		base.StartRestart ();
		mDecelerationHelpShown = false;
		mTurnOffAfterPickupRetrieved = false;
		EnableObject ( mTurnOffAfterPickup );
		DisableObject ( mTurnOnAfterPickup );
		EnableObject ( mAnimatedDelayOff );
		DisableObject ( mWaypointGroupA );
		DisableObject ( mWaypointGroupB );
	}

	//------------------------ main script
  public override IEnumerator MainScript(){
    while( !MissionReady ){ yield return null; }

		// help screen
		ActivateCamera ( "CamPreMission" );
		TargetIndicatorOn ( mTurnOffAfterPickupPickupZone );
		TargetIndicatorOff ( mCarrierLandingZone );
		TargetIndicatorOff ( mBaseLandingZoneA );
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

		// steer to the delivery
		TargetIndicatorOff ( mTurnOffAfterPickupPickupZone );
    EnableObject ( mWaypointGroupA );
    MissionMessage ( "Follow the waypoints to the pickup zone." );
		// The pickup indicator and pointer appear only after this fixed delay, wherever the player
		// is. The handler is already live, so the pickup can happen during the wait.
		yield return new WaitForSeconds ( 20 );
    TargetIndicatorOn ( mTurnOffAfterPickupPickupZone );
		DirectionPointerSet ( mTurnOffAfterPickupPickupZone, CLR_FRIEND );
   	MissionMessage ( "You're approaching the pickup location." );
   	// If the pickup already happened during the 20-second delay, this loop exits at once.
   	while ( ! mTurnOffAfterPickupRetrieved ) { yield return null; }

		// hold the pickup
		TargetIndicatorOff ( mTurnOffAfterPickupPickupZone );
		DirectionPointerClear();
		yield return new WaitForSeconds ( 1f );
		SetTimeMultiplier ( 1 );
		DisableObject ( mTurnOffAfterPickup );
		EnableObject ( mTurnOnAfterPickup );
	    MissionMessage("");
		ActivateCamera ( "CamPackagePickup" );
		ShowGameplayHud ( false );
    DisableAircraft( true );
		DisableObject ( mWaypointGroupA );
		EnableObject ( mWaypointGroupB );
		yield return new WaitForSeconds ( 1f );
		LevelAircraft();

		// pickup animation
		FlashMessage ( "Package Retrieved!" );
		yield return new WaitForSeconds ( 2f );
		DisableObject ( mAnimatedDelayOff );
		ActivateCamera ( "CamPlayer" );
		ShowGameplayHud ( true );
   	EnableAircraft ();
		yield return new WaitForSeconds ( 3 );
    MissionMessage ( "Great!  Now follow the waypoints to one of the two landing areas." );
		yield return new WaitForSeconds ( 1 );

		// show destinations
		TargetIndicatorOn ( mCarrierLandingZone );
		TargetIndicatorOn ( mBaseLandingZoneA );
		DirectionPointerAdd ( mCarrierLandingZone, CLR_FINAL_CHECKPOINT );
		DirectionPointerAdd ( mBaseLandingZoneA, CLR_FINAL_CHECKPOINT );
		yield return new WaitForSeconds ( 7 );

		// land instructions
    MissionMessage ( "Land on the airstrip or the Admiral's carrier." );
    // The argument is true while the player is in either landing zone. LandedInZone decides when
    // that counts as landed, and the loop re-checks every frame.
    while( ! LandedInZone ( mInCarrierLandingZone || mInBaseLandingZoneA ) ){ yield return null; }

		// point bonuses
		DirectionPointerClear();
		EnablePlayAreaTests ( false );
		DisableObject ( mWaypointGroupB );
		SetTimeMultiplier ( 1 );
		yield return new WaitForSeconds ( 1f );
		// Stars read the zone flags as they stand now: the base zone gives star 1 and the carrier
		// gives star 2. Each award is followed by STAR_AWARD_DELAY.
		if ( mInBaseLandingZoneA ) { GotStar1(); yield return new WaitForSeconds ( STAR_AWARD_DELAY ); }
		if ( mInCarrierLandingZone ) { GotStar2(); yield return new WaitForSeconds ( STAR_AWARD_DELAY ); }
		// Either SKYTRAIN variant earns star 3. Only SENTINEL_PREMIUM earns star 4.
		if ( PlayerAircraftType() == PurchasablesInfo.ITEMS.SKYTRAIN || PlayerAircraftType() == PurchasablesInfo.ITEMS.SKYTRAIN_PREMIUM )
			{ GotStar3(); yield return new WaitForSeconds ( STAR_AWARD_DELAY ); }
		if ( PlayerAircraftType() == PurchasablesInfo.ITEMS.SENTINEL_PREMIUM )
			{ GotStar4(); yield return new WaitForSeconds ( STAR_AWARD_DELAY ); }
		StartScript ( StandardEndOfMissionSequence() );
	}

	// ----------------------- handlers

	public override void HandlePlayerEnterZone ( GameObject player, GameObject zone ) {
		base.HandlePlayerEnterZone ( player, zone );
		if ( zone == mCarrierLandingZone ) { mInCarrierLandingZone = true; }
		if ( zone == mBaseLandingZoneA ) { mInBaseLandingZoneA = true; }
		// This is checked only until the pickup is retrieved. Entering at 110 only shows the
		// warning. The player must leave and re-enter slower, say at 90, for the pickup to count.
		if ( ! mTurnOffAfterPickupRetrieved && zone == mTurnOffAfterPickupPickupZone ){
			if ( GetAirspeed() < 105f ) { mTurnOffAfterPickupRetrieved = true; }
			else { FlashWarning ( "Too Fast\nStay Under 100kts" ); }
		}
		if ( ! mDecelerationHelpShown && zone == mDecelerationZone ) {
			mDecelerationHelpShown = true;
			MissionMessage ( "Fly below 100kts to pick up the diplomatic pouch." );
		}
	}

	public override void HandlePlayerExitZone ( GameObject player, GameObject zone ) {
		base.HandlePlayerExitZone ( player, zone );
		// Clearing on exit stops a pass over a zone from counting as being in it at landing time.
		if ( zone == mCarrierLandingZone ) { mInCarrierLandingZone = false; }
		if ( zone == mBaseLandingZoneA ) { mInBaseLandingZoneA = false; }
	}

}
