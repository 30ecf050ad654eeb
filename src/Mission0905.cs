using System.Collections;
using UnityEngine;

// Mission0905 implements a bombing range mission:
// the player strikes the target center on the range, then returns and lands at base.
public class Mission0905 : MissionBase
{
    // -----------------------------------------------------
    // ----------------  BEGIN MEMBER DATA  ----------------
    // -----------------------------------------------------
    // Unity editor exposes all public components here

    [Header("Mission Objects")]
    public GameObject mCheckpointA;     // Starting point checkpoint, seeds the one-way-worm hole
    public GameObject mCheckpointB;     // 2nd checkpoint on the worm hole path
    public GameObject mCheckpointC;     // 3rd checkpoint on the worm hole path
    public GameObject mCheckpointD;     // 4th checkpoint on the worm hole path
    public GameObject mCheckpointE;     // final checkpoint on the worm hole path
    /// <summary>
    /// F is set to normal on restart and is never highlighted or checked for hits.
    /// </summary>
    public GameObject mCheckpointF;     // extra checkpoint, shown in normal state only
    // Waypoint logic variables
    private bool mWaypointAHit;         // flags that Waypoint #A "path" was properly hit by player
    private bool mWaypointBHit;         // flags that Waypoint #B "path" was properly hit by player
    private bool mWaypointCHit;         // flags that Waypoint #C "path" was properly hit by player
    private bool mWaypointDHit;         // flags that Waypoint #D "path" was properly hit by player
    private bool mWaypointEHit;         // flags that Waypoint #E "path" was properly hit by player

    // Waypoint logic variables, Achieved goals
    private bool mObjective1;           // optional objective, awards star 2.
    private bool mObjective2;           // optional objective, awards star 3.
    private bool mObjective3;           // optional objective, awards star 4.
    /// <summary>
    /// This flag gates the return-to-base step in MainScript.
    /// </summary>
    private bool mBullseyeHit;          // flags that Bullseye target "path" was properly hit by player

    // Landing variables
    private bool mAirborne;             // prevents zero-altitude MissionZone objective from auto failing player
    private bool mLandAtAirfield;       // additive objective from landing at Airfield MissionZone

    // Mission score record book counter
    private int mTotalScore;            // tally of points

    // flags first blood
    private bool    mFirstBlood;

    // Bomb reload area
    public GameObject mBombRange;

    // -----------------------------------------------------
    // ----------------  END MEMBER DATA  ------------------
    // -----------------------------------------------------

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
    // start a mission. It is guaranteed to have orderly initialized MissionData.
    public override void StartRestart()
    {
        // Let the base class do any tracking before you jump in
        base.StartRestart();

        // initial flags for Waypoints
        mWaypointAHit    = false;
        mWaypointBHit    = false;
        mWaypointCHit    = false;
        mWaypointDHit    = false;
        mWaypointEHit    = false;

        // initial vars for Objectives
        mObjective1      = false;
        mObjective2      = false;
        mObjective3      = false;
        mBullseyeHit     = false;

        //vars for Signal Success
        mAirborne         = false;
        mLandAtAirfield   = false;

        // reset score tally
        mTotalScore       = 0;

        // Set initial Checkpoints on Restart
        SetCheckpointCurrent(mCheckpointA);
        SetCheckpointNormal(mCheckpointB);
        SetCheckpointNormal(mCheckpointC);
        SetCheckpointNormal(mCheckpointD);
        SetCheckpointNormal(mCheckpointE);
        // The highlighter only walks A to E, so F keeps this state.
        SetCheckpointNormal(mCheckpointF);
    }

    // Main mission script.
    // This coroutine is started by the framework when the mission is played.
    public override IEnumerator MainScript()
    {
        // MissionData may not be immediately ready.
        while (!MissionReady)
        {
            yield return null;
        }

        // Start a subscript that handles visual waypoints
        StartScript(WaypointHighlighter());

        ActivateCamera("CamPreMission");
        yield return WaitForTapOrTime(10.0f);

        // Handlers that check mPhase start accepting events from here on.
        SetMissionPhase(PHASE.RUNNING);
        ActivateMenuGameRunning();
        ShowGameplayHud(true);
        ActivateCamera("CamPlayer");
        EnablePlayerInput(true);
        EnableAircraftPhysics();

        // Mission messages are highlight informative text at the top of the screen during ths mission.
        MissionMessage("Strike the target center on the bombing range.");
        yield return new WaitForSeconds(5.0f);

        // Wait for player to reach bullseye hole in target
        while (!mBullseyeHit)
        {
            yield return null;
        }

        // These are fixed delays, and the player keeps control throughout.
        yield return new WaitForSeconds(5.0f);
        FlashMessage("Bullseye Hit!");
        yield return new WaitForSeconds(3.0f);
        MissionMessage("Return to base.");
        yield return new WaitForSeconds(5.0f);

        // Wait for player to land at the airfield
        while (!mLandAtAirfield)
        {
            // This flag is set only after the aircraft has left a zone and while the phase is
            // RUNNING.
            yield return null;
        }

        // Mission messages are highlight informative text at the top of the screen during ths mission.
        MissionMessage("You have completed the main mission objectives.");

        // Report what objectives were achieved
        GotStar1();

        // Give the player time to view messages
        yield return new WaitForSeconds(2.0f);

        // Go to post-mission with success state
        SetMissionPhase(PHASE.POST);

        // Reports progress tallies
        GotStar1();

        // Optional Reporting
        if (mObjective1)
            GotStar2();
        if (mObjective2)
            GotStar3();
        if (mObjective3)
            GotStar4();

        ShowGameplayHud(false);
        ActivateCamera("CamPostMission");

        // Give the messages a little time to show before reveal results
        yield return new WaitForSeconds(2.0f);
        ActivateCamera("CamBeautyShot");            // by now we are orbiting the player above
        ActivateMenuResults();
    }

    // Visual Waypoint subscript used by the mission script
    // The waypoints are checked off in order, A...E.
    // Green marks the next Path waypoint that the aircraft should pass through.
    public System.Collections.IEnumerator WaypointHighlighter()
    {
        // Hit flags can be set in any order. Each loop waits only for its own flag, so an early
        // hit makes that wait pass at once.
        while (!mWaypointAHit)
        {
            yield return null;
        }
        SetCheckpointNormal(mCheckpointA);
        SetCheckpointCurrent(mCheckpointB);

        while (!mWaypointBHit)
        {
            yield return null;
        }
        SetCheckpointNormal(mCheckpointB);
        SetCheckpointCurrent(mCheckpointC);

        while (!mWaypointCHit)
        {
            yield return null;
        }
        SetCheckpointNormal(mCheckpointC);
        SetCheckpointCurrent(mCheckpointD);

        while (!mWaypointDHit)
        {
            yield return null;
        }
        SetCheckpointNormal(mCheckpointD);
        SetCheckpointCurrent(mCheckpointE);

        while (!mWaypointEHit)
        {
            yield return null;
        }
        SetCheckpointNormal(mCheckpointE);
    }

    // Override the player hit checkpoint handler
    // Each checked checkpoint needs a separate check condition here or you get only one checkpoint
    // that works regardless of which checkpoint is passed to the handler.
    public override void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
    {
        // Check waypoint list
        if (checkpoint == mCheckpointA)
        {
            // Waypoint level 1, A path is open
            mWaypointAHit = true;
        }

        // The checks are independent ifs with no order rule, so any listed checkpoint sets its
        // flag whenever it is hit.
        if (checkpoint == mCheckpointB)
        {
            // Waypoint level 2, B path is open
            mWaypointBHit = true;
        }

        if (checkpoint == mCheckpointC)
        {
            // Waypoint level 3, C path is open
            mWaypointCHit = true;
        }

        if (checkpoint == mCheckpointD)
        {
            // Waypoint level 4, D path is open
            mWaypointDHit = true;
        }

        if (checkpoint == mCheckpointE)
        {
            // Waypoint level 5, E path is open
            mWaypointEHit = true;
        }
    }

    // Override hit handler to update status on the score
    public override void HandleTargetFirstHit(GameObject target, GameObject player, ProjectileBase.TYPE projectileType)
    {
        if (target == mBombRange)
        {
            mBullseyeHit = true;
        }

        // Update tally score
        if (mFirstBlood == false)
            mTotalScore++;
    }

    // Override the exit zone handler in order to detect aircraft liftoff successfully.
    public override void HandlePlayerExitZone(GameObject player, GameObject zone)
    {
        // Let the base class handle the event first
        base.HandlePlayerExitZone(player, zone);

        // monitor when aircraft successfully exits the ground altitude zone
        if (mAirborne == true)
        {
            // do nothing
            return;
        }
        else if (mAirborne == false)
        {
            // The first exit from any zone sets this, and only StartRestart clears it.
            mAirborne = true;
        }
    }

    // Override the MissionZone stop zone handler goal for "RunwayA"
    // Player needs to land and park on land ZoneScript Attached to tag "LandGoal"
    public override void HandlePlayerStopZone(GameObject zone, GameObject player)
    {
        // Stop-zone events before the first zone exit never count as a landing.
        if (mAirborne == false)
        {
            return;
        }

        // Stops outside the RUNNING phase are ignored.
        if (mPhase != PHASE.RUNNING)
        {
            // Ignore
            return;
        }

        // player has made it to the target airfield
        mLandAtAirfield = true;
    }

    // Override mission expiration to drive timeout state
    public override void HandleTimerExpired()
    {
        // A timeout before RUNNING or after POST has no effect.
        if (mPhase != PHASE.RUNNING)
        {
            // Ignore
            return;
        }

        StallWarning("Mission timed out!");
        StallWarning("Mission timed out!");
        StallWarning("Mission timed out!");

        // The aircraft is shut down first, then the HUD and camera are switched. The failure menu
        // appears after a 2 s delay with the TIMEDOUT state.
        Shutdown();
        ShowGameplayHud(false);
        ActivateCamera("CamPostMission");

        // Give the messages a little time to show before reveal results
        WaitAndShotMenuFailed(2.0f, MenuFail.FAIL_STATE.TIMEDOUT);
    }
}
