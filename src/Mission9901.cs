using System.Collections;
using UnityEngine;

// Runway design and landing approach mission in which the player must traverse a series of
// Checkpoints, recover from a stall and land safely at base.
public class Mission9901 : MissionBase
{
    // Mission objects that persist between game runs

    [Header("Mission Objects")]
    public GameObject mCheckpointA;
    public GameObject mCheckpointB;
    public GameObject mCheckpointC;
    public GameObject mCheckpointD;

    // Mission state that resets with each game start and is not affected by the outcome of the previous run.

    private bool mWaypointAHit;
    private bool mWaypointBHit;
    private bool mWaypointCHit;
    private bool mWaypointDHit;
    private bool mStallAchieved;
    private bool mStallRecover;
    private bool mLandAtAirfield;
    private bool mSpecialTask;

    // Use this for one-time initialization (like pooling).
    // It gets called just once before the first call to StartRestart().
    // It is not guaranteed to have all other member states intact.
    public override void Initialize()
    {
        // Let the base class do any initialization
        base.Initialize();
    }

    // Start or restart.
    // It is called when the game engine is ready to 
    // start a mission.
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
        // Only A starts highlighted.
        SetCheckpointCurrent(mCheckpointA);
        SetCheckpointNormal(mCheckpointB);
        SetCheckpointNormal(mCheckpointC);
        SetCheckpointNormal(mCheckpointD);

        // Let the base class do any tracking before you jump in
        base.StartRestart();
    }

    // Main mission script.
    // This coroutine is started by the framework when the mission is played.
    public override IEnumerator MainScript()
    {
        ActivateCamera("CamPreMission");
        yield return new WaitForSeconds(1f);

        ActivateMenuPreMission();

        // Give some time to show the prelude messages
        yield return new WaitForSeconds(5.0f);

        // Prelude is over, move the mission into RUNNING state and turn player control back on
        SetMissionPhase(PHASE.RUNNING);
        ActivateMenuGameRunning();
        ShowGameplayHud(true);
        ActivateCamera("CamPlayer");
        // The throttle is set before input is enabled, so the engine is already running when
        // control returns.
        SetThrottle(0.4f);         // tells player aircraft model to spin up prop and play engine noises
        EnablePlayerInput(true);
        EnableAircraftPhysics();
        ResetTimer();
        StartStopwatch();
        ShowClock();

        // Mission messages are highlight informative text at the top of the screen during ths mission.
        MissionMessage("Fly the waypoint sequence.");
        // There is no order rule on hits. A later checkpoint hit early makes its wait pass at
        // once.
        while (!mWaypointAHit)
        {
            yield return null;
        }
        FlashMessage("Waypoint Reached");
        SetCheckpointCurrent(mCheckpointB);
        SetCheckpointNormal(mCheckpointA);

        while (!mWaypointBHit)
        {
            yield return null;
        }
        FlashMessage("Waypoint Reached");
        SetCheckpointCurrent(mCheckpointC);
        SetCheckpointNormal(mCheckpointB);

        while (!mWaypointCHit)
        {
            yield return null;
        }
        FlashMessage("Waypoint Reached");
        SetCheckpointCurrent(mCheckpointD);
        SetCheckpointNormal(mCheckpointC);

        while (!mWaypointDHit)
        {
            yield return null;
        }
        FlashMessage("Waypoint Reached");
        SetCheckpointNormal(mCheckpointD);

        // Mission messages are highlight informative text at the top of the screen during ths mission.
        GotStar2();
        MissionMessage("You lost power... hold your climb and wait for aircraft to stall.");
        // Cutting power makes the held climb decay into a stall. mStallAchieved is set only while
        // the phase is RUNNING.
        SetThrottle(0.0f);
        while (!mStallAchieved)
        {
            yield return null;
        }
        MissionMessage("Drop your nose, add power to recover.");
        // HandlePlayerRecoverStall has no phase check, so a recovery reported at any earlier point
        // also satisfies this wait.
        while (!mStallRecover)
        {
            yield return null;
        }
        MissionMessage("Nice recovery! Finish mission by landing safely at base.");
        GotStar3();
        mLandAtAirfield = false;
        while (!mLandAtAirfield)
        {
            yield return null;
        }
        MissionMessage("Nice Landing! You have completed the basic mission objectives.");
        GotStar1();

        // Some more time to see the final message before showing the results
        yield return new WaitForSeconds(2.0f);

        // Mission over, show post-mission state
        SetMissionPhase(PHASE.POST);

        // report which objectives were achieved
        GotStar1();
        // Both flags are always true here, because the script waited for them above.
        if (mStallRecover)
            GotStar2();
        if (mLandAtAirfield)
            GotStar3();
        // Star 4 is the only optional one in this mission.
        if (mSpecialTask)
            GotStar4();

        ShowGameplayHud(false);
        ActivateCamera("CamPostMission");

        // Give the messages a little time to show before reveal results
        yield return new WaitForSeconds(2.0f);
        ActivateCamera("CamBeautyShot");            // by now we are orbiting the player above
        ActivateMenuResults();
    }

    // Override the player hit checkpoint handler
    public override void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
    {
        // Check checkpoint sequential flags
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

    // Override the in-stall handler
    public override void HandlePlayerInStall()
    {
        // Let the base class handle the event first
        base.HandlePlayerInStall();

        // update our local state
        if (mPhase != PHASE.RUNNING)
        {
            // Ignore
            return;
        }
        // Stall events outside RUNNING are dropped above.
        mStallAchieved = true;
    }

    // Override the stall recovery handler
    // Flags that the player recovered from the stall.
    public override void HandlePlayerRecoverStall()
    {
        FlashMessage("Recovered from stall");
        // No phase or order check is made, so this flag may already be true before the throttle
        // cut.
        mStallRecover = true;
    }

    // Override mission expiration to drive timeout state
    public override void HandleTimerExpired()
    {
        if (mPhase != PHASE.RUNNING)
        {
            // Ignore
            return;
        }

        // Mission messages are highlight informative text at the top of the screen during ths mission.
        MissionMessage("Mission timed out.");

        // The aircraft is shut down first, then the HUD and camera are switched. The failure menu
        // appears after a 2 s delay.
        Shutdown();
        ShowGameplayHud(false);
        ActivateCamera("CamPostMission");

        // Give the messages a little time to show before reveal results
        WaitAndShotMenuFailed(2.0f, MenuFail.FAIL_STATE.TIMEDOUT);
    }

    // Override the stop zone handler
    public override void HandlePlayerStopZone(GameObject zone, GameObject player)
    {
        // There is no airborne check here, so any stop-zone event while RUNNING sets the landing
        // flag.
        if (mPhase != PHASE.RUNNING)
        {
            // Ignore
            return;
        }

        // player has made it to the target airfield
        mLandAtAirfield = true;
    }

    // Override the special task handler
    // Flags the "deep stall" special task.
    public override void HandlePlayerSpecialTask()
    {
        // Only a deep stall reported during RUNNING earns star 4.
        if (mPhase != PHASE.RUNNING)
        {
            // Ignore
            return;
        }

        StallWarning("DEEP STALL!");
        mSpecialTask = true;
    }
}
