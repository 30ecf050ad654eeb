/*
 * Checks the player's flight model. Most tests go through FlightTest.Spawn, which starts the game,
 * lays out ground and a start point and spawns the current aircraft. The tests cover mounted
 * parts, the Mach 1 achievement, throttle, rudder, tilt and auto-level handling, and an AI-flown
 * drone built by hand. Time advances with EngineHost.Run and Step, and the checks use ranges
 * because the flight is simulated.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FlightTests : FlightTest
{
    [Fact]
    public void PrepMissionMountsBestOwnedPartsAndEmptyGunWhenNoGunIsOwned()
    {
        // Owned from the start: the Texan and its first gun. Bought: the better gun, bombs, both
        // engines and both armors.
        MFGFlightModel aircraft = Spawn(new Vector3(0f, 300f, 0f), Quaternion.identity, true, 14002000, 15001000, 17001000, 17002000, 18001000, 18002000);
        AircraftWeaponSystem weapons = aircraft.GetWeaponSystem();

        Assert.Equal("T-6Texan(Clone)", aircraft.name);
        Assert.Equal(new Vector3(0f, 300f, 0f), aircraft.transform.position);
        Assert.Equal(new[] { "GunLoadout2(Clone)", "BombLoadout1(Clone)" },
            Enumerable.Range(0, weapons.GetNumWeaponPackages()).Select(i => weapons.GetWeaponPackage(i).name));
        Assert.Equal(28500f, aircraft.mAsdThrust);
        Assert.Equal(400f + 200f, aircraft.GetTotalHitPoints());

        // Once neither gun is owned, rebuilding the weapons still makes a gun package active, but
        // it holds no weapon.
        mGame.Profile.mOwnedUUID.RemoveAll(p => p.uuid == 14001000 || p.uuid == 14002000);
        mGame.CreateWeapons(aircraft);

        Assert.Equal(PurchasablesInfo.CATEGORIES.GUNS, weapons.GetActiveWeaponPackage().mCategory);
        Assert.Null(weapons.GetActiveWeapon());
    }

    [Fact]
    public void FlyingPastMach1EarnsTheMach1Achievement()
    {
        MFGFlightModel aircraft = Spawn(new Vector3(0f, 2000f, 0f), Quaternion.identity, true);
        Assert.False(mGame.Profile.HasAchievement(20));

        // A dive held at 400 m/s, past the 3 s between two whine checks.
        for (float t = 0f; t < 4f; t += Time.deltaTime)
        {
            // The velocity is set again before every step so the flight model can't slow the
            // aircraft below 400 m/s.
            aircraft.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 400f);
            EngineHost.Step();
        }

        Assert.True(mGame.Profile.HasAchievement(20));
    }

    [Fact]
    public void ScreenThrottleSpeedsTheAircraftUpWhileItsWingsHoldItUp()
    {
        MFGFlightModel aircraft = Spawn(new Vector3(0f, 500f, 0f), Quaternion.identity, true);
        float knots = aircraft.Airspeed;

        mGame.GetAircraftControllerScreen().SetThrottle(1f);
        EngineHost.Run(5f);

        // Full screen throttle must reach the input state unchanged, and within 5 s the airspeed
        // must rise by more than 40 knots.
        Assert.Equal(1f, aircraft.inputState.throttle);
        Assert.True(aircraft.Airspeed > knots + 40f, "airspeed " + aircraft.Airspeed);
        // Falling freely it would have lost 122 m.
        Assert.True(aircraft.transform.position.y > 470f, "altitude " + aircraft.transform.position.y);
    }

    [Fact]
    public void RudderYawsTiltBackClimbsAndSidewaysTiltBanksIntoATurn()
    {
        MFGFlightModel aircraft = Spawn(new Vector3(0f, 500f, 0f), Quaternion.identity, true);
        mGame.GetAircraftControllerScreen().SetThrottle(1f);
        // Puts the aircraft back at 500 m, level, moving along +z at 95 m/s with no spin, then
        // sets the device tilt, so each case starts from the same state.
        void Level(Vector3 tilt)
        {
            aircraft.transform.SetPositionAndRotation(new Vector3(0f, 500f, 0f), Quaternion.identity);
            aircraft.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            aircraft.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 95f);
            Input.acceleration = tilt;
        }

        mGame.GetAircraftControllerScreen().SetRudderRight(true);
        EngineHost.Run(1f);
        // One second of right rudder must swing the heading to between 3 and 60 degrees.
        Assert.InRange(aircraft.transform.eulerAngles.y, 3f, 60f);
        mGame.GetAircraftControllerScreen().SetRudderRight(false);

        // Tilting the device back must climb more than 40 m in 3 s.
        Level(new Vector3(0f, -0.5f, -0.87f));
        EngineHost.Run(3f);
        Assert.True(aircraft.transform.position.y > 540f, "altitude " + aircraft.transform.position.y);

        // Tilting sideways must roll past -20 degrees as GetRollInDegrees reports it and swing the
        // heading to between 300 and 358, which is 2 to 60 degrees the other way from the rudder
        // case.
        Level(new Vector3(0.5f, 0f, -0.87f));
        EngineHost.Run(4f);
        Assert.True(aircraft.GetRollInDegrees() < -20f, "roll " + aircraft.GetRollInDegrees());
        Assert.InRange(aircraft.transform.eulerAngles.y, 300f, 358f);
    }

    [Fact]
    public void AutoLevelRollsABankedAircraftBackTowardLevel()
    {
        MFGFlightModel aircraft = Spawn(new Vector3(0f, 500f, 0f), Quaternion.Euler(0f, 0f, 40f), true);
        mGame.GetAircraftControllerScreen().SetThrottle(0.7f);
        // A 40-degree Euler rotation about z is reported as a roll of -40. After 8 s the roll must
        // be within 15 degrees of level.
        Assert.Equal(-40f, aircraft.GetRollInDegrees(), 0.1f);

        EngineHost.Run(8f);

        Assert.InRange(aircraft.GetRollInDegrees(), -15f, 15f);
    }

    [Fact]
    public void AIControllerFliesTheDroneOverOneWaypointAndOnToTheNext()
    {
        StartGame();
        AIController ai;
        Transform[] points = new Transform[2];
        using (EngineHost.Building())
        {
            // The ground uses layer 8, the Terrain layer that FlightTest's ground also uses.
            new GameObject("Ground") { layer = 8 }.AddComponent<BoxCollider>().size = new Vector3(20000f, 1f, 20000f);
            var drone = new GameObject("Drone");
            drone.transform.position = new Vector3(0f, 400f, 0f);
            Rigidbody rb = drone.AddComponent<Rigidbody>();
            rb.useGravity = false;
            rb.angularDrag = 1f;
            drone.AddComponent<BoxCollider>().size = new Vector3(10f, 2f, 8f);
            drone.AddComponent<AircraftState>();
            drone.AddComponent<AircraftArticulator>();
            drone.AddComponent<DroneFlightModel>().mAsdInitialSpeed = 60f;
            ai = drone.AddComponent<AIController>();
            ai.updateTime = 0.1f; ai.squareWptDist = 1000f * 1000f; ai.stdInput = 0.8f; ai.fineInput = 0.2f; ai.stdThrottle = 0.75f;
            ai.wptList = new GameObject("Waypoints");
            points[0] = Wiring.Child(ai.wptList.transform, "W1").transform;
            points[0].position = new Vector3(2500f, 400f, 4500f);
            points[1] = Wiring.Child(ai.wptList.transform, "W2").transform;
            points[1].position = new Vector3(1000f, 400f, 6500f);
            Wiring.WireTree(drone);
        }

        // It calibrates its roll and pitch first, then steers for the first waypoint.
        float closest = float.MaxValue;
        // Sixty one-second runs, keeping the closest the drone came to W1. It must pass within 300
        // m.
        for (int i = 0; i < 60; i++)
        {
            EngineHost.Run(1f);
            closest = Mathf.Min(closest, Vector3.Distance(ai.transform.position, points[0].position));
        }

        Assert.True(closest < 300f, "closest " + closest);
        Vector3 toNext = points[1].position - ai.transform.position;
        // By then the drone must be aiming at W2: its target heading must be within 5 degrees of
        // the bearing to W2. DeltaAngle wraps, so 359 and 1 count as 2 apart.
        Assert.InRange(Mathf.DeltaAngle(Quaternion.LookRotation(toNext).eulerAngles.y, ai.testHeading + ai.testDeltaHeading), -5f, 5f);
    }
}
