/*
 * Scripts a two-leg transport flight: land at the first strip, wait through a scripted boarding
 * stop, take off again and land on the carrier. MainScript runs the legs in order. Each leg ends
 * when LandedInZone succeeds for the landing flag that HandlePlayerEnterZone sets and
 * HandlePlayerExitZone clears. Between legs the player is frozen and moved to mTakeoffPoint, then
 * the second waypoint group and mUnidentifiedObject are shown. Stars 2 and 3 come from buzz
 * triggers at any point in the flight, star 1 from the final landing, and star 4 from a course
 * time of 375 seconds or less.
 */
using System.Collections;
using UnityEngine;

public class Mission0405 : MissionBase
{
    [Header("Mission Objects")]
    public GameObject mWaypointGroupA;
    public GameObject mWaypointGroupB;
    public GameObject mLandingZoneA;
    public GameObject mLandingZoneB;

    /// <summary>
    /// Hidden by StartRestart and shown only when the second leg begins.
    /// </summary>
    public GameObject mUnidentifiedObject;
    public GameObject mBuzzShipTrigger;
    public GameObject mBuzzTowerTrigger;

    public AircraftStartPoint mTakeoffPoint;

    private bool mInLandingZoneA = false;
    private bool mInLandingZoneB = false;
    /// <summary>
    /// The buzz flags make each trigger award its star once per run; StartRestart resets them.
    /// </summary>
    private bool mBuzzedShip = false;
    private bool mBuzzedTower = false;

    public override void StartRestart()
    {
        base.StartRestart();

        mBuzzedShip = false;
        mBuzzedTower = false;

        DisableObject(mUnidentifiedObject);
        DisableObject(mWaypointGroupA);
        DisableObject(mWaypointGroupB);
    }

    public override IEnumerator MainScript()
    {
        // wait until the mission settings are downloaded and the first pass of startrestart is completed
        while (!MissionReady)
        {
            yield return null;
        }

        // start the camera, allow a tap or time to start the mission.
        ActivateCamera("CamPreMission");
        yield return WaitForTapOrTime(10f);

        // start the mission
        ActivateMenuGameRunning();
        ShowGameplayHud(true);
        ActivateCamera("CamPlayer");
        SetMissionPhase(PHASE.RUNNING);

        // turn on player controls and physics
        EnablePlayerInput(true);
        EnableAircraftPhysics();

        // start the clock
        ShowClock();
        StartStopwatch();

        EnableObject(mWaypointGroupA);

        MissionMessage("Follow the waypoints to the landing strip.");
        yield return new WaitForSeconds(6f);
        MissionMessage("The diplomat is waiting for your arrival.");
        yield return new WaitForSeconds(30f);

        DirectionPointerSet(mLandingZoneA, CLR_FRIEND);

        while (!LandedInZone(mInLandingZoneA))
        {
            yield return null;
        }

        SetTimeMultiplier(1);
        DirectionPointerClear();
        MissionMessage("You've arrived just on time.");

        // Input and physics stay off while the aircraft is moved to mTakeoffPoint, and are turned
        // back on only after the camera returns to the player.
        EnablePlayerInput(false);
        DisableAircraftPhysics();
        DisableObject(mWaypointGroupA);

        yield return new WaitForSeconds(3f);
        ActivateCamera("CamTransitional");
        PositionPlayer(mTakeoffPoint);

        yield return new WaitForSeconds(1f);
        MissionMessage("The diplomat is getting on board.");

        yield return new WaitForSeconds(3f);
        MissionMessage(string.Empty);

        yield return new WaitForSeconds(3f);
        EnableObject(mUnidentifiedObject);
        ActivateCamera("CamPlayer");
        EnableObject(mWaypointGroupB);
        EnablePlayerInput(true);
        EnableAircraftPhysics();
        SetFlaps(false);
        MissionMessage("Alright, time to take off.");
        yield return new WaitForSeconds(6f);
        MissionMessage("Follow the waypoints to the carrier.");

        while (GetAgl() < 45f)
        {
            yield return null;
        }

        FlashMessage("Airborne!");
        yield return new WaitForSeconds(10f);
        MissionMessage("There are reports of a strange object in the sky.");

        yield return new WaitForSeconds(6f);
        MissionMessage("Maintain your course and head to the carrier immediately.");
        yield return new WaitForSeconds(50f);

        DirectionPointerSet(mLandingZoneB, CLR_FRIEND);

        while (!LandedInZone(mInLandingZoneB))
        {
            yield return null;
        }

        DirectionPointerClear();
        // courseTime is the value StopTimer returns. For example, 360 earns star 4 below and 380
        // does not.
        float courseTime = StopTimer();

        SetTimeMultiplier(1);

        yield return new WaitForSeconds(1f);
        DisableObject(mWaypointGroupB);

        GotStar1();

        if (courseTime <= 375f)
        {
            yield return new WaitForSeconds(STAR_AWARD_DELAY);
            GotStar4();
        }

        StartScript(StandardEndOfMissionSequence());
    }

    /// <summary>
    /// The landing flags follow the player in and out of their zones, while each buzz check tests
    /// its latch first, so repeated passes through a trigger award nothing more.
    /// </summary>
    public override void HandlePlayerEnterZone(GameObject player, GameObject zone)
    {
        base.HandlePlayerEnterZone(player, zone);
        if (zone == mLandingZoneA)
        {
            mInLandingZoneA = true;
        }

        if (zone == mLandingZoneB)
        {
            mInLandingZoneB = true;
        }

        if (!mBuzzedShip && zone == mBuzzShipTrigger)
        {
            mBuzzedShip = true;
            GotStar2();
            FlashMessage("Buzzed the Ship!");
        }

        if (!mBuzzedTower && zone == mBuzzTowerTrigger)
        {
            mBuzzedTower = true;
            GotStar3();
            FlashMessage("Buzzed the Tower!");
        }
    }

    public override void HandlePlayerExitZone(GameObject player, GameObject zone)
    {
        base.HandlePlayerExitZone(player, zone);
        if (zone == mLandingZoneA)
        {
            mInLandingZoneA = false;
        }

        if (zone == mLandingZoneB)
        {
            mInLandingZoneB = false;
        }
    }
}
