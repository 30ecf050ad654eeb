/*
 * Scripts a two-leg transport mission: land in zone A, watch a pickup scene, take off again and
 * land in zone B. MainScript drives the order, polling LandedInZone with flags that the enter and
 * exit handlers hold true while the player is inside each landing zone. Between legs it turns off
 * input and physics, switches to a transitional camera, shows the pickup decoration and moves the
 * aircraft to mTakeoffPoint, then hands control back. Stars come from the landing, the course
 * time, the aircraft type and a one-time buzz zone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mission0302 : MissionBase
{
    [Header("Mission Objects")]
    public GameObject mWaypointGroupA;
    public GameObject mWaypointGroupB;

    public GameObject mLandingZoneA;
    public GameObject mLandingZoneB;

    public GameObject mPickupDecoration;

    public GameObject mBuzzShipTrigger;

    public AircraftStartPoint mTakeoffPoint;

    /// <summary>
    /// True while the player is inside the matching landing zone; set on enter and cleared on exit.
    /// </summary>
    bool mInLandingZoneA = false;
    bool mInLandingZoneB = false;

    bool mBuzzedShip = false;

    public override void StartRestart()
    {
        base.StartRestart();

        mBuzzedShip = false;

        // Second-leg objects start hidden and are shown only after the pickup scene.
        DisableObject (mPickupDecoration);
        DisableObject (mWaypointGroupB);
    }

    public override IEnumerator MainScript()
    {
        // Wait until mission finished loading
        while (MissionReady == false)
        {
            yield return null;
        }

        ActivateCamera ("CamPreMission");

        // Show start mission screen until user tap
        yield return WaitForTapOrTime (10.0f);

        ActivateMenuGameRunning ();
        ShowGameplayHud (true);
        ActivateCamera ("CamPlayer");

        SetMissionPhase (PHASE.RUNNING);
        EnablePlayerInput (true);

        EnableAircraftPhysics ();

        ShowClock ();
        StartStopwatch ();

        // Set landing zone A direction pointer
        DirectionPointerSet (mLandingZoneA, CLR_FRIEND);

        // Mission message
        MissionMessage ("Today, your first job is to land and pickup patients.");
        
        yield return new WaitForSeconds (6.0f);

        MissionMessage ("Then transport them to the medical facility located on the western islands.");
        
        yield return new WaitForSeconds (6.0f);

        MissionMessage ("Follow the waypoints to the landing area.");
        
        // Wait until landed in Zone A
        while (LandedInZone (mInLandingZoneA) == false)
        {
            yield return null;
        }

        SetTimeMultiplier (1);

        // Turn off direction pointer
        DirectionPointerClear();

        MissionMessage ("Excellent landing.");

        // Pickup scene
        EnablePlayerInput (false);
        // Input and physics are switched off before PositionPlayer moves the aircraft to
        // mTakeoffPoint. They are switched back on only once the player camera returns.
        DisableAircraftPhysics ();

        DisableObject (mWaypointGroupA);
        
        yield return new WaitForSeconds (3.0f);

        ActivateCamera ("CamTransitional");
        EnableObject (mPickupDecoration);

        PositionPlayer (mTakeoffPoint);

        yield return new WaitForSeconds (1.0f);

        MissionMessage ("Patients are being brought on board.");
        yield return new WaitForSeconds (3.0f);

        MissionMessage (string.Empty);

        // Only the premium Catalina earns the fourth star, awarded during the pickup scene.
        if (PlayerAircraftType() == PurchasablesInfo.ITEMS.CATALINA_PREMIUM)
        {
            GotStar4();
        }
        
        yield return new WaitForSeconds (3.0f);

        // Show flight again
        ActivateCamera ("CamPlayer");
        EnablePlayerInput (true);
        EnableAircraftPhysics ();
        EnableObject (mWaypointGroupB);

        MissionMessage ("Alright, everyone is loaded.  Time to take off.");
        yield return new WaitForSeconds (6.0f);

        MissionMessage ("Follow the waypoints to the next base.");
        
        // The second takeoff is detected the same way as the first leg. GetAgl must reach 45, and
        // then 61 seconds pass before zone B is pointed at.
        while (GetAgl() < 45.0f)
        {
            yield return null;
        }

        yield return new WaitForSeconds (1.0f);
        FlashMessage ("Airborne!");
        yield return new WaitForSeconds (60.0f);

        // Set landing zone B direction pointer
        DirectionPointerSet (mLandingZoneB, CLR_FRIEND);

        // Wait until landed in Zone B
        while (LandedInZone (mInLandingZoneB) == false)
        {
            yield return null;
        }
        
        // Turn off direction pointer
        DirectionPointerClear ();
        
        // StopTimer's value covers both legs and the pickup scene. Example: 290 s is within 300
        // and earns the second star, while 310 s does not.
        float courseTime = StopTimer();
        SetTimeMultiplier (1);

        yield return new WaitForSeconds (1.0f);
        DisableObject (mWaypointGroupB);

        GotStar1 ();

        if (courseTime <= 300.0f)
        {
            yield return new WaitForSeconds(STAR_AWARD_DELAY);
            GotStar2 ();
        }
        
        StartScript (StandardEndOfMissionSequence ());
    }

    // METHOD: HandlePlayerEnterZone
    public override void HandlePlayerEnterZone (GameObject player, GameObject zone)
    {
        base.HandlePlayerEnterZone (player, zone);

        // Check for entered landing zone A
        if (zone == mLandingZoneA)
        {
            mInLandingZoneA = true;
        }

        // Check for entered landing zone B
        if (zone == mLandingZoneB)
        {
            mInLandingZoneB = true;
        }

        // Check for buzz the ship
        if ( (mBuzzedShip == false) && (zone == mBuzzShipTrigger) )
        {
            // mBuzzedShip makes the buzz star a one-time award per run.
            mBuzzedShip = true;
            GotStar3 ();
            FlashMessage ("Buzzed the Ship!");
        }
    }

    public override void HandlePlayerExitZone (GameObject player, GameObject zone)
    {
        base.HandlePlayerExitZone (player, zone);

        // Check for exited landing zone A
        if (zone == mLandingZoneA)
        {
            // Leaving a zone clears its flag, so LandedInZone sees false once the aircraft is
            // outside.
            mInLandingZoneA = false;
        }

        // Check for exited landing zone B
        if (zone == mLandingZoneB)
        {
            mInLandingZoneB = false;
        }
    }

    // METHOD: ThrottleBelow50
    public bool ThrottleBelow50()
    {
        return GetThrottle () < 0.5f;
    }
}
