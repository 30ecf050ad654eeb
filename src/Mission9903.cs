/*
 * Runs a flight mission that chains goals: climb to a record altitude, recover, photograph a UFO,
 * shoot it, photograph its crash site and land at the airfield. MainScript, a coroutine, shows
 * each instruction and polls every frame for a flag set by an event handler: the altitude
 * handlers, HandlePlayerPhotograph, HandleTargetDestroyed and HandlePlayerStopZone. It enables the
 * UFO only after recovery and the crashed UFO only after the shot, and StartRestart hides both
 * again. Landing earns star 1, and the photo, shot and crash-site photo earn stars 2 to 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Mission9903 : MissionBase {

    // ***********************************************
    // VARIABLES
    // ***********************************************

    // -------------------
    // Mission Variables
    // -------------------


    // GameObjects

    [Header("Mission Objects")]
    public GameObject mUFO;
    /// <summary>
    /// Enabled once the UFO is shot; it is the subject of the second photograph and of the
    /// "UFOCrashed" direction pointer.
    /// </summary>
    public GameObject mUFOCrashed;


    // ******** Phase Flags *********

    private bool mAirborne;

    private bool mLandAtAirfield;
    private bool mAchieveMaxAlt;
    private bool mPhotographUFO;
    private bool mShootUFO;
    private bool mVisitCrashSite;
    private bool mRecover;



    // ***********************************************
    // METHODS: Base Overrides
    // ***********************************************
    public override void Initialize () {


        // Execute MissionBase Initialize
        base.Initialize ();


    }

    /// <summary>
    /// Hides both UFO objects and clears every goal flag after the base reset, so each attempt
    /// starts before the UFO appears.
    /// </summary>
    public override void StartRestart () {

        base.StartRestart ();

        // --------------------------------------
        // Status Flags
        // --------------------------------------

        DisableObject (mUFO);
        DisableObject (mUFOCrashed);
      
        mAirborne           = false;
        mLandAtAirfield     = false;
        mAchieveMaxAlt      = false;
        mPhotographUFO      = false;
        mShootUFO           = false;
        mVisitCrashSite     = false;
        mRecover            = false;

    }


    public override IEnumerator MainScript () {

        // -----------------
        // Start Message
        // -----------------

        ActivateCamera ("CamPreMission");
        yield return new WaitForSeconds (1f);
        ActivateMenuPreMission ();

        // Stall while waiting for Tap
        yield return WaitForTapOrTime (10f);

        // -----------------
        // Start Mission
        // -----------------
        SetMissionPhase (PHASE.RUNNING);
        ActivateMenuGameRunning ();
        ShowGameplayHud (true);
        ActivateCamera ("CamPlayer");
        EnablePlayerInput (true);
        EnableAircraftPhysics ();

        MissionMessage ("Fly above 20,000 feet AGL.");
        while (!mAchieveMaxAlt)
            yield return null;
        FlashMessage ("You achieved a new altitude record!");

        // The UFO appears only after HandlePlayerRecoverRecordAlt reports recovery, and 6 seconds
        // pass before the alert and pointer.
        while (!mRecover)
            yield return null;

        // UFO appears
        EnableObject (mUFO);

        yield return new WaitForSeconds (6f);
        StallWarning ("Alert! Alert!");
        yield return new WaitForSeconds (2f);
        DirectionPointerSet ("UFO");
        MissionMessage ("Urgent! Photograph the high altitude UFO.");
        // Released by HandlePlayerPhotograph once the active UFO is in view.
        while (!mPhotographUFO)
            yield return null;

        yield return new WaitForSeconds (2f);
        StallWarning ("Engage Target!");
        yield return new WaitForSeconds (2f);
        MissionMessage ("Fire on UFO. Repeat. Fire on UFO.");
        while (!mShootUFO)
            yield return null;

        // The crash site appears as soon as HandleTargetDestroyed reports the hit.
        EnableObject (mUFOCrashed);
        yield return new WaitForSeconds (2f);
        StallWarning ("Alert! Alert!");
        yield return new WaitForSeconds (2f);
        DirectionPointerSet ("UFOCrashed");

        MissionMessage ("Photograph mountain crash site.");
        while (!mVisitCrashSite)
            yield return null;

        MissionMessage ("Return to base with the photographic evidence.");
        // Landing counts only after a zone exit and in the RUNNING phase; see
        // HandlePlayerStopZone.
        while (!mLandAtAirfield)
            yield return null;

        // Display Achievement
        MissionMessage ("Nice Landing! You have completed the mission objectives.");
        GotStar1 ();

        yield return new WaitForSeconds (2f);


        // ------------------------
        // Victory!
        // ------------------------

        // Change mission phase
        SetMissionPhase (PHASE.POST);

        // Determine victory (or early abort)
        GotStar1 ();
        // Each bonus star matches a goal flag; since MainScript waited on all three earlier, each
        // is true whenever this line is reached.
        if (mPhotographUFO)
            GotStar2 ();
        if (mShootUFO)
            GotStar3 ();
        if (mVisitCrashSite)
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
    public override void HandleTargetDestroyed (GameObject target, GameObject owner, ProjectileBase.TYPE projectileType) {

        // Handle UFO
        if (target.name == "UFO" && !mShootUFO) {
            // Runs on the first destruction of an object named "UFO"; later hits are skipped by
            // the flag check. The UFOCrasher's mCrashing field is set, and star 3 is given
            // immediately as well as at mission end.
            target.GetComponent<UFOCrasher> ().mCrashing = true;
            FlashMessage ("UFO hit!");
            mShootUFO = true;
            GotStar3 ();
        }

    }

    /// <summary>
    /// Checkpoint hits have no effect in this mission.
    /// </summary>
    public override void HandlePlayerHitCheckpoint (GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient) {
        
    }

    public override void HandlePlayerPhotograph () {
        // A photo credits at most one goal: the UFO is tried first, and the crash site only when
        // the UFO check fails. Each needs its object active in the hierarchy and ObjectInView with
        // 2000f to return VISIBLE; goals already credited are skipped.
        if (!mPhotographUFO && mUFO.activeInHierarchy && ObjectInView (mUFO, 2000f) == VISIBILITY.VISIBLE) {
            mPhotographUFO = true;
        } else if (!mVisitCrashSite && mUFOCrashed.activeInHierarchy && ObjectInView (mUFOCrashed, 2000f) == VISIBILITY.VISIBLE) {
            mVisitCrashSite = true;
        }
    }

    /// <summary>
    /// Ignored outside RUNNING; otherwise fails the mission with the TIMERZERO state, showing the
    /// fail menu after 2 seconds.
    /// </summary>
    public override void HandleTimerExpired () {

        // Check phase
        if (mPhase != PHASE.RUNNING)
            return;

        // Write Message
        MissionMessage ("Out of time.  The Battle is lost!!");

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
        // The first zone exit after a restart marks the aircraft airborne, which
        // HandlePlayerStopZone requires.
        base.HandlePlayerExitZone (player, zone);

        if (mAirborne)
            return;
        if (!mAirborne) {
            mAirborne = true;
        }

    }

    /// <summary>
    /// Releases MainScript from the altitude wait.
    /// </summary>
    public override void HandlePlayerAtRecordAlt () {
        mAchieveMaxAlt = true;
        FlashMessage ("A new altitude record!");
    }

    public override void HandlePlayerRecoverRecordAlt () {
        mRecover = true;
    }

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

        // Both checks passed, so this stop counts as the landing that ends the mission.
        mLandAtAirfield = true;

    }


    // ***********************************************
    // METHODS: Custom Calls
    // ***********************************************

    public void ResetWpts () {

    }


}
