/*
 * Scripts a carrier takeoff and checkpoint course. MainScript briefs the player, waits for the
 * gear-up zone, then walks checkpoints A, B and the final one in order. After each hit it moves
 * the current marker with SetCheckpointCurrent and SetCheckpointNormal and re-aims the direction
 * pointer. HandlePlayerHitCheckpoint sets one flag per checkpoint, and HandlePlayerEnterZone sets
 * the gear-up flag and the one-time buzz star. The stopwatch started at launch is stopped at the
 * final checkpoint for the time star.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mission0301 : MissionBase
{
    [Header("Mission Objects")]
    public GameObject mCheckpointA;
    public GameObject mCheckpointB;
    public GameObject mCheckpointFinal;

    public GameObject mBuzzPlaneTrigger;
    public GameObject mGearUpMessageZone;

    /// <summary>
    /// Progress flags set by the handlers and polled in MainScript.
    /// </summary>
    bool mCheckpointAHit    = false;
    bool mCheckpointBHit    = false;
    bool mFinalCheckpointHit= false;
    bool mHitGearUpMessageZone = false;
    bool mBuzzedPlane       = false;

    public override void StartRestart()
    {
        base.StartRestart();

        mCheckpointAHit     = false;
        mCheckpointBHit     = false;
        mFinalCheckpointHit = false;
        mBuzzedPlane        = false;

        // First two checkpoints are visible
        EnableObject (mCheckpointA);
        EnableObject (mCheckpointB);

        // Final checkpoint is enabled later
        DisableObject (mCheckpointFinal);

        // Checkpoint order - 1st checkpoint is active at start
        SetCheckpointCurrent (mCheckpointA);
        SetCheckpointNormal (mCheckpointB);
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

        MissionMessage ("Time to get your sea-legs. We'll be taking off from the carrier this morning.");
        yield return new WaitForSeconds (6.0f);

        MissionMessage ("After clearing the deck, immediately raise your gear and gently pull back.");
        yield return new WaitForSeconds (6.0f);

        MissionMessage ("You are now cleared for takeoff.  Apply full power!");

        // Waits for the zone rather than for altitude; the gear help then shows for 4 seconds, and
        // "Airborne!" follows 2 seconds after that.
        while (mHitGearUpMessageZone == false)
        {
            yield return null;
        }

        MissionMessage ("Raise your landing gear.");
        ShowLandingGearHelp (true);

        yield return new WaitForSeconds (4.0f);

        ShowLandingGearHelp (false);

        yield return new WaitForSeconds (2.0f);

        FlashMessage ("Airborne!");

        // Only the premium Wildcat earns the fourth star, and the award delay is added before the
        // next prompt.
        if (PlayerAircraftType() == PurchasablesInfo.ITEMS.WILDCAT_PREMIUM)
        {
            GotStar4();
            yield return new WaitForSeconds(STAR_AWARD_DELAY);
        }

        MissionMessage ("Fly through the first checkpoint.");

        // Display checkpoint direction arrow
        DirectionPointerSet (mCheckpointA, CLR_CHECKPOINT);

        // This loop waits on A only. A hit on B before A sets B's flag early, so the loop for B
        // below then passes at once.
        while (mCheckpointAHit == false)
        {
            yield return null;
        }

        // Checkpoint order - 1st checkpoint becomes normal, 2nd is active
        SetCheckpointNormal (mCheckpointA);
        SetCheckpointCurrent (mCheckpointB);

        // Display checkpoint direction arrow
        DirectionPointerSet (mCheckpointB, CLR_CHECKPOINT);

        yield return new WaitForSeconds (1.0f);

        MissionMessage ("Good! Now fly to the next checkpoint.");

        while (mCheckpointBHit == false)
        {
            yield return null;
        }
        
        // Checkpoint order - 1st and 2nd checkpoints are normal.  Third checkpoint (the last one) is now active.
        SetCheckpointNormal (mCheckpointA);
        SetCheckpointNormal (mCheckpointB);

        EnableObject (mCheckpointFinal);

        // Set final checkpoint direction pointer
        DirectionPointerSet (mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET);

        yield return new WaitForSeconds (1.0f);
        MissionMessage ("Excellent! Head to the final checkpoint.");

        while (mFinalCheckpointHit == false)
        {
            yield return null;
        }

        // Turn off direction pointer
        DirectionPointerClear();

        EnablePlayAreaTests (false);
        // Example: a course stopped at 58 s earns the second star, while one stopped at 61 s does
        // not.
        float courseTime = StopTimer ();
        SetTimeMultiplier (1);

        yield return new WaitForSeconds (1.0f);
        DisableObject (mCheckpointFinal);

        GotStar1 ();

        // Mission time
        if (courseTime <= 60.0f)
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

        // Check for landing gear message zone trigger
        if (zone == mGearUpMessageZone)
        {
            mHitGearUpMessageZone = true;
        }

        // Check for buzz the plane
        if ( (mBuzzedPlane == false) && (zone == mBuzzPlaneTrigger) )
        {
            mBuzzedPlane = true;
            GotStar3 ();
            FlashMessage ("Buzzed The Bomber!");
        }
    }

    // METHOD: HandlePlayerHitCheckpoint
    public override void HandlePlayerHitCheckpoint (GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
    {
        // The three checks are independent, so a hit on a checkpoint sets its flag whether or not
        // that checkpoint is the current one.
        if (checkpoint == mCheckpointA)
        {
            FlashMessage ("Checkpoint!");
            mCheckpointAHit = true;
        }

        if (checkpoint == mCheckpointB)
        {
            FlashMessage ("Checkpoint!");
            mCheckpointBHit = true;
        }

        if (checkpoint == mCheckpointFinal)
        {
            FlashMessage ("Final Checkpoint!");
            mFinalCheckpointHit = true;
        }
    }
}
