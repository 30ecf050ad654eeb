using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// Mission0904 implements a challenge mission for tight precision flight.
// Player flies a path of checkpoints that keep moving ahead along the NavMesh points until the path is used up.
// Each lap of the checkpoint group is scored on 1) center hits, 2) orientation hits and 3) speed.
// Waypoints are children of the waypoint group; the path points are children of NavMesh.
// Also, NavMesh needs to NOT be parented to Mission0904 so that it is a static object that does not move or rotate, so that waypoints will work.
public class Mission0904 : MissionBase
{
    // -----------------------------------------------------
    // ----------------  BEGIN MEMBER DATA  ----------------
    // -----------------------------------------------------
    // Unity editor exposes all public components here

    [Header("Mission Objects")]
    public GameObject mWptGroup;        // drag-drag WaypointsV02 List to Mission 0904 > MissionBase Inherited > Mission0904 (Script) > WptGroup
    public GameObject mNavGroup;        // drag-drag NavMesh into Mission0904 Inspector until it turns blue
    public GameObject mInGameText1;     // (optional) In-Game ReadyText display for player marching instructions
    public GameObject mInGameText2;     // (optional) In-Game ReadyText display for player marching instructions
    public GameObject mInGameText3;     // (optional) In-Game ReadyText display for player marching instructions


    // Waypoint logic variables
    private Transform[] mNavList;       // params for translate NavMesh Verts
    private Transform[] mWptList;       // params for translate Checkpoints

    private bool mWaypointAHit;         // flags that Waypoint #A "path" was properly hit by player
    private bool mWaypointBHit;         // flags that Waypoint #B "path" was properly hit by player
    private bool mWaypointCHit;         // flags that Waypoint #C "path" was properly hit by player
    private bool mWaypointDHit;         // flags that Waypoint #D "path" was properly hit by player
    private bool mWaypointEHit;         // flags that Waypoint #E "path" was properly hit by player
    private bool mWaypointFHit;         // flags that Waypoint #F "path" was properly hit by player
    private bool mWaypointGHit;         // flags that Waypoint #G "path" was properly hit by player
    private bool mWaypointHHit;         // flags that Waypoint #H "path" was properly hit by player
    private bool mWaypointIHit;         // flags that Waypoint #I "path" was properly hit by player
    private bool mWaypointJHit;         // flags that Waypoint #J "path" was properly hit by player
    private bool mWaypointKHit;         // flags that Waypoint #K "path" was properly hit by player

    private int mLastWpt = -1;          // tracks the prior waypoint (#A = 0, #B = 1, etc.)
    private int mCurWpt;               // tracks the current waypoint (#A = 0, #B = 1, etc.)
    private int mCurNav;               // tracks the current NavMesh vert list position
    private int mMaxWpt;               // tracks the no. of checkpoints used
    private int mMaxNavPts;               // tracks the total no. of path points used
    private int mWptRemainder;          // (mMaxNavPts - 1) % mMaxWpt, the checkpoint that holds the last path point

    // Tosscore Scoring variables
    private int     mTallyCenter;       // tally of center hits
    private int     mTallyRot;          // tally of rotation hits
    private float   mTallyTimerStart;   // timer A
    private float   mTallyTimerEnd;     // timer B

    // Mission Objective Achievements
    private bool    mObjective1;        // set when the whole path has been flown.
    private bool    mObjective2;        // awarded 1 star for a tight, fast first lap.
    private bool    mObjective3;        // awarded 1 star for a tight, fast third lap.
    private bool    mObjective4;        // awarded 1 star for a tight, fast sixth lap.

    // recycle counter
    private int mWptRecycle;            // tracks completed laps of the checkpoint group

    // Landing variables
    private bool    mAirborne;          // prevents zero-altitude MissionZone objective from auto failing player
    private bool    mLandAtAirfield;    // additive objective from landing at Airfield MissionZone

    // handle of the running waypoint subscript
    private Coroutine mScriptWaypoints;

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

        // Locate "childrenOf" to navMesh list
        mNavList = mNavGroup.GetComponentsInChildren<Transform>(true);
        // Both arrays hold the group's own Transform at index 0, so child i is at index 1 + i.
        // This holds only while the children have no child Transforms of their own, because nested
        // ones are listed depth-first. The nav list also includes inactive children.
        mWptList = mWptGroup.GetComponentsInChildren<Transform>();

        // initial vars for Waypoints
        mWaypointAHit = false;
        mWaypointBHit = false;
        mWaypointCHit = false;
        mWaypointDHit = false;
        mWaypointEHit = false;
        mWaypointFHit = false;
        mWaypointGHit = false;
        mWaypointHHit = false;
        mWaypointIHit = false;
        mWaypointJHit = false;
        mWaypointKHit = false;
        mCurWpt = 0;
        mCurNav = 0;
        // -1 re-arms the first-call skip in IncrWpt, because the checkpoints are placed fresh
        // below.
        mLastWpt = -1;

        // initial vars for Objectives
        mObjective1         = false;
        mObjective2         = false;
        mObjective3         = false;
        mObjective4         = false;

        //vars for Signal Success
        mAirborne           = false;
        mLandAtAirfield     = false;

        // get Total number of items in Waypoint and Navigation lists
        mMaxWpt = mWptGroup.transform.childCount;
        mMaxNavPts = mNavGroup.transform.childCount;
        // Modulo: 55 path points over 11 checkpoints gives 10, the checkpoint that holds the last
        // path point. A group with no checkpoints throws DivideByZeroException here.
        mWptRemainder = (mMaxNavPts - 1) % mMaxWpt;

        // Initialize the scene so that the Waypoint List is synchronized to the Nav List
        mCurNav = SetWptGroup(mWptGroup, mNavGroup, mCurNav);

        // Set Checkpoints on Restart
        SetCheckpointCurrent(mWptGroup.transform.GetChild(0).gameObject);
        // The waypoint group needs at least 11 children, since GetChild throws for a missing
        // index. Only child 0 starts highlighted.
        SetCheckpointNormal(mWptGroup.transform.GetChild(1).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(2).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(3).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(4).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(5).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(6).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(7).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(8).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(9).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(10).gameObject);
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
        mScriptWaypoints = StartScript(WaypointHighlighter());

        ActivateCamera("CamPreMission");
        yield return WaitForTapOrTime(10.0f);

        // Handlers that check mPhase start accepting events from here on.
        SetMissionPhase(PHASE.RUNNING);
        ActivateMenuGameRunning();
        ShowGameplayHud(true);
        ActivateCamera("CamPlayer");
        EnablePlayerInput(true);
        EnableAircraftPhysics();
        ResetTimer();
        StartStopwatch();

        // Mission messages are highlight informative text at the top of the screen during ths mission.
        MissionMessage("Complete Precision Flight Path");
        yield return new WaitForSeconds(5.0f);

        // Wait for player to reach all the checkpoints in order
        while (!mObjective1)
        {
            yield return null;
        }

        // Mission messages are highlight informative text at the top of the screen during ths mission.
        MissionMessage("Precision flight complete. Land at airbase.");

        // Wait for player to land at the airfield
        while (!mLandAtAirfield)
        {
            // This flag is set only after the aircraft has left a zone and while the phase is
            // RUNNING.
            yield return null;
        }

        // Mission messages are highlight informative text at the top of the screen during ths mission.
        MissionMessage("Nice Landing! You have completed your precision flight.");

        // Report what objectives were achieved
        GotStar1();

        // Give the player time to view messages
        yield return new WaitForSeconds(2.0f);

        // Go to post-mission with success state
        SetMissionPhase(PHASE.POST);

        // Reports progress tallies
        GotStar1();

        // Optional Reporting
        if (mObjective2)
            GotStar2();
        // Stars 2 to 4 were already awarded during the laps. These flags only repeat them in the
        // results.
        if (mObjective3)
            GotStar3();
        if (mObjective4)
            GotStar4();

        ShowGameplayHud(false);
        ActivateCamera("CamPostMission");

        // Give the messages a little time to show before reveal results
        yield return new WaitForSeconds(2.0f);
        ActivateCamera("CamBeautyShot");            // by now we are orbiting the player above
        ActivateMenuResults();
    }

    // Visual Waypoint subscript used by the mission script
    // The waypoints are checked off in order, A...K.
    // Green marks the next Path waypoint that the aircraft should pass through.
    public System.Collections.IEnumerator WaypointHighlighter()
    {
        // Hit flags can be set in any order. Each loop waits only for its own flag, so an early
        // hit makes that wait pass at once.
        while (!mWaypointAHit)
        {
            yield return null;
        }
        SetCheckpointNormal(mWptGroup.transform.GetChild(0).gameObject);
        SetCheckpointCurrent(mWptGroup.transform.GetChild(1).gameObject);
        // IncrWpt runs here for A to J. For K it runs in the hit handler, just before the lap
        // reset.
        IncrWpt();

        while (!mWaypointBHit)
        {
            yield return null;
        }
        SetCheckpointNormal(mWptGroup.transform.GetChild(1).gameObject);
        SetCheckpointCurrent(mWptGroup.transform.GetChild(2).gameObject);
        IncrWpt();

        while (!mWaypointCHit)
        {
            yield return null;
        }
        SetCheckpointNormal(mWptGroup.transform.GetChild(2).gameObject);
        SetCheckpointCurrent(mWptGroup.transform.GetChild(3).gameObject);
        IncrWpt();

        while (!mWaypointDHit)
        {
            yield return null;
        }
        SetCheckpointNormal(mWptGroup.transform.GetChild(3).gameObject);
        SetCheckpointCurrent(mWptGroup.transform.GetChild(4).gameObject);
        IncrWpt();

        while (!mWaypointEHit)
        {
            yield return null;
        }
        SetCheckpointNormal(mWptGroup.transform.GetChild(4).gameObject);
        SetCheckpointCurrent(mWptGroup.transform.GetChild(5).gameObject);
        IncrWpt();

        while (!mWaypointFHit)
        {
            yield return null;
        }
        SetCheckpointNormal(mWptGroup.transform.GetChild(5).gameObject);
        SetCheckpointCurrent(mWptGroup.transform.GetChild(6).gameObject);
        IncrWpt();

        while (!mWaypointGHit)
        {
            yield return null;
        }
        SetCheckpointNormal(mWptGroup.transform.GetChild(6).gameObject);
        SetCheckpointCurrent(mWptGroup.transform.GetChild(7).gameObject);
        IncrWpt();

        while (!mWaypointHHit)
        {
            yield return null;
        }
        SetCheckpointNormal(mWptGroup.transform.GetChild(7).gameObject);
        SetCheckpointCurrent(mWptGroup.transform.GetChild(8).gameObject);
        IncrWpt();

        while (!mWaypointIHit)
        {
            yield return null;
        }
        SetCheckpointNormal(mWptGroup.transform.GetChild(8).gameObject);
        SetCheckpointCurrent(mWptGroup.transform.GetChild(9).gameObject);
        IncrWpt();

        while (!mWaypointJHit)
        {
            yield return null;
        }
        SetCheckpointNormal(mWptGroup.transform.GetChild(9).gameObject);
        SetCheckpointCurrent(mWptGroup.transform.GetChild(10).gameObject);
        IncrWpt();

        while (!mWaypointKHit)
        {
            yield return null;
        }
        // The coroutine ends here. ResetWpts starts a fresh one for the next lap.
        SetCheckpointNormal(mWptGroup.transform.GetChild(10).gameObject);
    }

    // Override the player hit checkpoint handler
    // Each checked checkpoint needs a separate check condition here or you get only one checkpoint
    // that works regardless of which checkpoint is passed to the handler.
    public override void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
    {
        // Tallies count every checkpoint hit this handler receives, repeats included. They are
        // cleared only in ResetWpts.
        if (hitCenter == true)
        {
            mTallyCenter++;
        }

        if (hitOrient == true)
        {
            mTallyRot++;
        }

        if (checkpoint == mWptGroup.transform.GetChild(0).gameObject)
        {
            mWaypointAHit = true;
            // Lap timing starts at A. Example: A at 12.5 s and K at 30.0 s give a lap time of 17.5
            // s, under the 20 s limit.
            mTallyTimerStart = GetMissionElapsedTime();     // start stopwatch counter
        }

        if (checkpoint == mWptGroup.transform.GetChild(1).gameObject)
        {
            mWaypointBHit = true;
        }

        if (checkpoint == mWptGroup.transform.GetChild(2).gameObject)
        {
            mWaypointCHit = true;
        }

        if (checkpoint == mWptGroup.transform.GetChild(3).gameObject)
        {
            mWaypointDHit = true;
        }

        if (checkpoint == mWptGroup.transform.GetChild(4).gameObject)
        {
            mWaypointEHit = true;
        }

        if (checkpoint == mWptGroup.transform.GetChild(5).gameObject)
        {
            mWaypointFHit = true;
        }

        if (checkpoint == mWptGroup.transform.GetChild(6).gameObject)
        {
            mWaypointGHit = true;
        }

        if (checkpoint == mWptGroup.transform.GetChild(7).gameObject)
        {
            mWaypointHHit = true;
        }

        if (checkpoint == mWptGroup.transform.GetChild(8).gameObject)
        {
            mWaypointIHit = true;
        }

        if (checkpoint == mWptGroup.transform.GetChild(9).gameObject)
        {
            mWaypointJHit = true;
        }

        if (checkpoint == mWptGroup.transform.GetChild(10).gameObject)            // check last waypoint in lap
        {
            mWaypointKHit = true;
            mTallyTimerEnd = GetMissionElapsedTime();       // stop stopwatch counter
            float tallyTime = mTallyTimerEnd - mTallyTimerStart;

            // A star needs 11 center hits, at least 5 orientation hits and a lap under 20 s.
            // mWptRecycle is 0 on the first lap.
            if (mWptRecycle == 0 && mTallyCenter == 11 && mTallyRot > 4 && tallyTime < 20.0f)
            {
                mObjective2 = true;
                GotStar2();
            }

            // mWptRecycle 2 is the third lap.
            if (mWptRecycle == 2 && mTallyCenter == 11 && mTallyRot > 4 && tallyTime < 20.0f)
            {
                mObjective3 = true;
                GotStar3();
            }

            // mWptRecycle 5 is the sixth lap.
            if (mWptRecycle == 5 && mTallyCenter == 11 && mTallyRot > 4 && tallyTime < 20.0f)
            {
                mObjective4 = true;
                GotStar4();
            }

            // The instruction panel for that lap is hidden whether or not the star was earned.
            if (mInGameText1 != null && mWptRecycle == 0)
                mInGameText1.SetActive(false);

            if (mInGameText2 != null && mWptRecycle == 2)
                mInGameText2.SetActive(false);

            if (mInGameText3 != null && mWptRecycle == 5)
                mInGameText3.SetActive(false);

            // This is the eleventh IncrWpt of the lap; the highlighter's ten calls cover A to J.
            IncrWpt();          // sync navigation vert list and le x,y,z of the waypoint
            // Scoring must stay above this call, because ResetWpts clears the tallies and advances
            // mWptRecycle.
            ResetWpts();
        }
    }

    // Resets the waypoint flags and tallies after a lap and restarts the highlighter
    // for the next lap of the Waypoint pattern.
    public void ResetWpts()
    {
        // reset flags for waypoints
        StopScript(mScriptWaypoints);

        mWaypointAHit = false;
        mWaypointBHit = false;
        mWaypointCHit = false;
        mWaypointDHit = false;
        mWaypointEHit = false;
        mWaypointFHit = false;
        mWaypointGHit = false;
        mWaypointHHit = false;
        mWaypointIHit = false;
        mWaypointJHit = false;
        mWaypointKHit = false;

        // reset tosscores
        mTallyCenter        = 0;
        mTallyRot           = 0;
        mTallyTimerStart    = 0;
        mTallyTimerEnd      = 0;

        // This is advanced only after scoring, so the star checks saw the index of the lap just
        // finished.
        mWptRecycle++;

        // Recapture checkpoint initial values
        SetCheckpointCurrent(mWptGroup.transform.GetChild(0).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(1).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(2).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(3).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(4).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(5).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(6).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(7).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(8).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(9).gameObject);
        SetCheckpointNormal(mWptGroup.transform.GetChild(10).gameObject);

        // The new highlighter waits on A again, and A is already marked current above.
        mScriptWaypoints = StartScript(WaypointHighlighter());
    }

    //Sets an initializing state of checkpoints that occupy same x,y,z as the Navigation mesh points
    public int SetWptGroup(GameObject wptGroup, GameObject navGroup, int curChild)
    {
        int currentWpt = curChild;

        // If the path has fewer points from curChild than there are checkpoints, nothing is placed
        // and curChild comes back unchanged.
        if (curChild + wptGroup.transform.childCount > navGroup.transform.childCount)
        {
            return currentWpt;
        }
        for (int i = 0; i < wptGroup.transform.childCount; i++)
        {
            // Example: 11 checkpoints from curChild 0 copy path children 0 to 10, and the method
            // returns 11, the first unused path point.
            mWptList[1 + i].position = mNavList[1 + curChild + i].position;
            mWptList[1 + i].rotation = mNavList[1 + curChild + i].rotation;
            mWptList[1 + i].localScale = mNavList[1 + curChild + i].localScale;
            currentWpt++;
        }
        return currentWpt;
    }

    // Moves the waypoint just passed ahead to the next unused Navigation mesh point.
    // When the path is used up, the waypoint is hidden and the path is flagged complete.
    public int IncrWpt()
    {
        mCurWpt++;
        // mCurWpt wraps on reaching mMaxWpt - 1, so with 11 checkpoints it runs 0 to 9. Its value
        // is only returned.
        if (mCurWpt >= mMaxWpt - 1)
        {
            mCurWpt = 0;
        }

        // the first call only arms the rolling placement
        if (mLastWpt == -1)
        {
            // Path points 0 to 10 already hold the checkpoints, so the first hit moves nothing.
            // From then on each call moves the checkpoint hit one step earlier, never the one just
            // hit.
            mLastWpt++;
            return mCurWpt;
        }

        if (mCurNav < mMaxNavPts)
        {
            // Example: the second call moves child 0 to path child 11, since mCurNav was 11 after
            // SetWptGroup.
            mWptList[1 + mLastWpt].position = mNavList[1 + mCurNav].position;
            mWptList[1 + mLastWpt].rotation = mNavList[1 + mCurNav].rotation;
            mWptList[1 + mLastWpt].localScale = mNavList[1 + mCurNav].localScale;
            mCurNav++;
        }
        else
        {
            // no nav points left: park the waypoint on the last one and hide it
            mWptList[1 + mLastWpt].position = mNavList[mMaxNavPts].position;
            mWptList[1 + mLastWpt].rotation = mNavList[mMaxNavPts].rotation;
            mWptList[1 + mLastWpt].localScale = mNavList[mMaxNavPts].localScale;
            // Index mMaxNavPts is the last path child, given the root at index 0.
            mWptList[1 + mLastWpt].gameObject.SetActive(false);

            // This is true when the checkpoint just passed, the slot after the one being parked,
            // holds the last path point. Setting mObjective1 releases MainScript's first wait.
            if ((1 + mLastWpt) % mMaxWpt == mWptRemainder)
            {
                StopScript(mScriptWaypoints);
                mWptGroup.SetActive(false);
                mObjective1 = true;
            }
        }

        // mLastWpt cycles over 0 to mMaxWpt - 1, so child 10 is relocated as well.
        mLastWpt++;
        if (mLastWpt >= mMaxWpt)
        {
            mLastWpt = 0;
        }

        return mCurWpt;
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

        // Stops outside the RUNNING phase are ignored, so pre-mission and post-mission stops don't
        // count.
        if (mPhase != PHASE.RUNNING)
        {
            // Ignore
            return;
        }

        // player has made it to the target airfield
        mLandAtAirfield = true;
    }
}
