/*
 * Runs a flight mission whose goal is to pass Mach 1 and then land and stop at the airfield, with
 * bonus stars for a fast run through checkpoints A to J and for orientation hits. MainScript, a
 * coroutine, steps through cameras, menus and messages and polls flags set by the event handlers
 * for Mach 1, leaving a zone and stopping in a zone. WaypointHighlighter, a second coroutine,
 * highlights one checkpoint at a time until HandlePlayerHitCheckpoint sets its hit flag. Hitting A
 * starts the stopwatch; hitting J stops it, grades the run and calls ResetWpts to restart the
 * highlighter for another lap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mission9902 : MissionBase {

    // ***********************************************
    // VARIABLES
    // ***********************************************

    // -------------------
    // Mission Variables
    // -------------------


    // GameObjects

    [Header("Mission Objects")]
    public GameObject mCheckpointA;
    public GameObject mCheckpointB;
    public GameObject mCheckpointC;
    public GameObject mCheckpointD;
    public GameObject mCheckpointE;
    public GameObject mCheckpointF;
    public GameObject mCheckpointG;
    public GameObject mCheckpointH;
    public GameObject mCheckpointI;
    public GameObject mCheckpointJ;


    // ******** Phase Flags *********

    private bool mWaypointAHit;
    /// <summary>
    /// Hit flags for checkpoints A through J, starting with mWaypointAHit above:
    /// HandlePlayerHitCheckpoint sets them and WaypointHighlighter polls them each frame to move
    /// the highlight along.
    /// </summary>
    private bool mWaypointBHit;
    private bool mWaypointCHit;
    private bool mWaypointDHit;
    private bool mWaypointEHit;
    private bool mWaypointFHit;
    private bool mWaypointGHit;
    private bool mWaypointHHit;
    private bool mWaypointIHit;
    private bool mWaypointJHit;
    /// <summary>
    /// Set on the first zone exit after a restart; HandlePlayerStopZone ignores stops until it is
    /// true.
    /// </summary>
    private bool mAirborne;

    private bool mLandAtAirfield;
    /// <summary>
    /// Set by HandlePlayerAtMach1; MainScript waits on it before giving the landing and bonus
    /// instructions.
    /// </summary>
    private bool mMach1Achieved;
    /// <summary>
    /// mCourseTime1 and mCourseTime2 record a graded lap with a time of at most 100 and at most 75;
    /// only StartRestart clears them, so a qualifying lap still counts if later laps are slower.
    /// </summary>
    private bool mCourseTime1;
    private bool mCourseTime2;

    /// <summary>
    /// Checkpoint hits since A was last hit, repeats included; J grades a lap only when this has
    /// reached 10.
    /// </summary>
    private int mNumWptHits;
    /// <summary>
    /// Orientation hits since A was last hit; star 4 is awarded when it reaches 5 and checked again
    /// at mission end.
    /// </summary>
    private int mNumWptRotHits;


    // Utility

    private int mCourseTimeRun;

    // Script IDs
    private Coroutine mScriptWaypoints;


    // ***********************************************
    // METHODS: Base Overrides
    // ***********************************************
    public override void Initialize () {


        // Execute MissionBase Initialize
        base.Initialize ();

    }

    /// <summary>
    /// Clears every flag and counter after the base reset, so a new attempt starts with no course
    /// progress, no graded lap and no landing.
    /// </summary>
    public override void StartRestart () {

        base.StartRestart ();

        // --------------------------------------
        // Status Flags
        // --------------------------------------

        mWaypointAHit      = false;
        mWaypointBHit      = false;
        mWaypointCHit      = false;
        mWaypointDHit      = false;
        mWaypointEHit      = false;
        mWaypointFHit      = false;
        mWaypointGHit      = false;
        mWaypointHHit      = false;
        mWaypointIHit      = false; 
        mWaypointJHit      = false;
        mAirborne           = false;
        mLandAtAirfield     = false;
        mMach1Achieved      = false;
        mCourseTime1        = false;
        mCourseTime2        = false;

        SetCheckpointCurrent (mCheckpointA);
        SetCheckpointNormal (mCheckpointB);
        SetCheckpointNormal (mCheckpointC);
        SetCheckpointNormal (mCheckpointD);
        SetCheckpointNormal (mCheckpointE);
        SetCheckpointNormal (mCheckpointF);
        SetCheckpointNormal (mCheckpointG);
        SetCheckpointNormal (mCheckpointH);
        SetCheckpointNormal (mCheckpointI);

        mCourseTimeRun = 0;
        mNumWptRotHits = 0;
        mNumWptHits = 0;


    }


    /// <summary>
    /// Runs the whole mission as one coroutine: intro, Mach 1 goal, landing goal and star
    /// evaluation, each goal reached by yielding null every frame until a handler sets its flag.
    /// </summary>
    public override IEnumerator MainScript () {

        // Started before the intro so the first checkpoint is tracked from the start; the handle
        // is kept so ResetWpts can stop this instance.
        mScriptWaypoints = StartScript (WaypointHighlighter ());

        // -----------------
        // Start Message
        // -----------------

        ActivateCamera ("CamPreMission");
        yield return new WaitForSeconds (1f);
        ActivateMenuPreMission ();

        yield return new WaitForSeconds (5f);

        // -----------------
        // Start Mission
        // -----------------
        SetMissionPhase (PHASE.RUNNING);
        ActivateMenuGameRunning ();
        ShowGameplayHud (true);
        ActivateCamera ("CamPlayer");
        EnablePlayerInput (true);
        EnableAircraftPhysics ();

        MissionMessage ("Break the sound barrier at over 666 knots.");

        while (!mMach1Achieved)
            yield return null;
        FlashMessage ("You broke the sound barrier.");

        yield return new WaitForSeconds (2f);
        // The bonus and landing instructions alternate twice at 6-second intervals; the landing
        // wait below begins only after the last one, about 20 seconds after Mach 1 is reported.
        MissionMessage ("Bonus: Complete the waypoint course in record time.");

        yield return new WaitForSeconds (6f);
        MissionMessage ("Land and stop at the airfield to complete mission.");

        yield return new WaitForSeconds (6f);
        MissionMessage ("Bonus: Complete the waypoint course in record time.");

        yield return new WaitForSeconds (6f);
        MissionMessage ("Land and stop at the airfield to complete mission.");


        // Stall for Time
        while (!mLandAtAirfield || !mMach1Achieved)
            yield return null;

        // Display Achievement
        MissionMessage ("Nice Landing! You have completed the basic mission objectives.");
        GotStar1 ();

        yield return new WaitForSeconds (2f);


        // ------------------------
        // Victory!
        // ------------------------

        // Change mission phase
        SetMissionPhase (PHASE.POST);

        // Determine victory (or early abort)
        GotStar1 ();
        // Course stars come from the flags set at checkpoint J, so a qualifying lap from any point
        // in the run earns them here too.
        if (mCourseTime1)
            GotStar2 ();
        if (mCourseTime2)
            GotStar3 ();
        if (mNumWptRotHits > 5)
            GotStar4 ();

        // Change HUD
        ShowGameplayHud (false);

        // Start Main Victory Camera
        ActivateCamera ("CamPostMission");

        // Switch to a final beauty shot
        yield return new WaitForSeconds (2f);
        ActivateCamera ("CamBeautyShot");

        // Change Menu
        ActivateMenuResults ();

    }


    // ***********************************************
    // METHODS: Handle Events
    // ***********************************************

    public override void HandlePlayerHitCheckpoint (GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient) {

        mNumWptHits++;
        
        // Hitting A starts a new lap: later hit flags are cleared, the stopwatch restarts from
        // zero and both lap counters are reset.
        if (checkpoint == mCheckpointA) {
            mWaypointAHit = true;
            mWaypointBHit = false;
            mWaypointCHit = false;
            mWaypointDHit = false;
            mWaypointEHit = false;
            mWaypointFHit = false;
            mWaypointGHit = false;
            mWaypointHHit = false;
            mWaypointIHit = false;
            mWaypointJHit = false;

            ResetTimer ();
            StartStopwatch ();
            ShowClock ();

            // Set rather than incremented so A counts as hit 1 whatever the count held before;
            // passing B to J once each then brings it to 10 at J.
            mNumWptHits = 1;
            mNumWptRotHits = 0;
        }
        if (checkpoint == mCheckpointB) {
            mWaypointBHit = true;
        }
        if (checkpoint == mCheckpointC) {
            mWaypointCHit = true;
        }
        if (checkpoint == mCheckpointD) {
            mWaypointDHit = true;
        }
        if (checkpoint == mCheckpointE) {
            mWaypointEHit = true;
        }
        if (checkpoint == mCheckpointF) {
            mWaypointFHit = true;
        }
        if (checkpoint == mCheckpointG) {
            mWaypointGHit = true;
        }
        if (checkpoint == mCheckpointH) {
            mWaypointHHit = true;
        }
        if (checkpoint == mCheckpointI) {
            mWaypointIHit = true;
        }
        if (checkpoint == mCheckpointJ) {
            mWaypointJHit = true;

            mCourseTimeRun = StopTimer ();

           
            // Worked example with 10 hits: a time of 70 passes the first test and earns stars 2
            // and 3; 90 fails it but passes the second for star 2 only; 120 earns nothing. With
            // fewer than 10 hits no time earns a star.
            if (mCourseTimeRun <= 75 && mNumWptHits >= 10) {
                mCourseTime1 = true;
                mCourseTime2 = true;
                GotStar2 ();
                GotStar3 ();
            } else if (mCourseTimeRun <= 100 && mNumWptHits >= 10) {
                mCourseTime1 = true;
                GotStar2 ();
            }

            ResetWpts ();
        }

        // HAndle waypoint orient
        if (hitOrient) {
            // Counted after the A branch, so an orientation hit on A counts as 1 in the new lap.
            mNumWptRotHits++;
            if (mNumWptRotHits == 5)
                GotStar4 ();
        }

    }

    /// <summary>
    /// Ignored outside RUNNING; otherwise ends the mission as a failure, showing the fail menu
    /// after 2 seconds with the TIMERZERO state.
    /// </summary>
    public override void HandleTimerExpired () {

        // Check phase
        if (mPhase != PHASE.RUNNING)
            return;

        // Write Message
        MissionMessage ("Out of time.  The Mission is lost!!");

        // Stop things
        Shutdown ();

        // Change HUD
        ShowGameplayHud (false);

        // Start Main failed Camera
        ActivateCamera ("CamPostMission");

        // Change Menu
        WaitAndShotMenuFailed (2f, MenuFail.FAIL_STATE.TIMERZERO);

    }

    // Player either initialized or slipped out of a boundary
    public override void HandlePlayerExitZone (GameObject player, GameObject zone) {
        // The base handler runs first; the first exit of any zone then marks the aircraft
        // airborne, and later exits change nothing.
        base.HandlePlayerExitZone (player, zone);

        if (mAirborne)
            return;
        if (!mAirborne) {
            mAirborne = true;
        }

    }

    /// <summary>
    /// Sets the flag that releases MainScript from its first wait.
    /// </summary>
    public override void HandlePlayerAtMach1 () {
        mMach1Achieved = true;
        FlashMessage ("You broke the sound barrier!");
    }

    /// <summary>
    /// Records the landing only after the aircraft has left a zone and while the mission is
    /// RUNNING, so a stop before the first zone exit does not count.
    /// </summary>
    public override void HandlePlayerStopZone (GameObject zone, GameObject player) {

        // ----------------------------
        // Checks
        // ----------------------------


        // Must be airborne first
        if (!mAirborne)
            return;

        // Must be running a mission
        if (mPhase != PHASE.RUNNING)
            return;

        mLandAtAirfield = true;

    }


    // ***********************************************
    // METHODS: Custom Calls
    // ***********************************************

    public void ResetWpts () {

        // The running highlighter is stopped before the flags are cleared, so only the new
        // instance started below tracks the course through mScriptWaypoints.
        StopScript (mScriptWaypoints);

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

        SetCheckpointCurrent (mCheckpointA);
        SetCheckpointNormal (mCheckpointB);
        SetCheckpointNormal (mCheckpointC);
        SetCheckpointNormal (mCheckpointD);
        SetCheckpointNormal (mCheckpointE);
        SetCheckpointNormal (mCheckpointF);
        SetCheckpointNormal (mCheckpointG);
        SetCheckpointNormal (mCheckpointH);
        SetCheckpointNormal (mCheckpointI);
        SetCheckpointNormal (mCheckpointJ);

        mNumWptHits = 0;

        mScriptWaypoints = StartScript (WaypointHighlighter ());
    }


    // ***********************************************
    // COROUTINES
    // ***********************************************

    public IEnumerator WaypointHighlighter () {


        // Walks the course in letter order: for each checkpoint it waits every frame for its hit
        // flag, returns it to normal and highlights the next; a flag already set when its turn
        // comes is passed at once.
        while (!mWaypointAHit)
            yield return null;
        SetCheckpointNormal (mCheckpointA);

        SetCheckpointCurrent (mCheckpointB);
        while (!mWaypointBHit)
            yield return null;
        SetCheckpointNormal (mCheckpointB);

        SetCheckpointCurrent (mCheckpointC);
        while (!mWaypointCHit)
            yield return null;
        SetCheckpointNormal (mCheckpointC);

        SetCheckpointCurrent (mCheckpointD);
        while (!mWaypointDHit)
            yield return null;
        SetCheckpointNormal (mCheckpointD);

        SetCheckpointCurrent (mCheckpointE);
        while (!mWaypointEHit)
            yield return null;
        SetCheckpointNormal (mCheckpointE);

        SetCheckpointCurrent (mCheckpointF);
        while (!mWaypointFHit)
            yield return null;
        SetCheckpointNormal (mCheckpointF);

        SetCheckpointCurrent (mCheckpointG);
        while (!mWaypointGHit)
            yield return null;
        SetCheckpointNormal (mCheckpointG);

        SetCheckpointCurrent (mCheckpointH);
        while (!mWaypointHHit)
            yield return null;
        SetCheckpointNormal (mCheckpointH);

        SetCheckpointCurrent (mCheckpointI);
        while (!mWaypointIHit)
            yield return null;
        SetCheckpointNormal (mCheckpointI);

        SetCheckpointCurrent (mCheckpointJ);
        while (!mWaypointJHit)
            yield return null;
        SetCheckpointNormal (mCheckpointJ);

        SetCheckpointCurrent (mCheckpointA);
    }


}
