/*
 * Scripts a reconnaissance mission as a chain of waits in MainScript. The player climbs until
 * GetAgl reaches 45, enters the message zone, photographs the target, then reaches the final
 * checkpoint. HandlePlayerEnterZone sets mHitMessageZone and awards the buzz star.
 * HandlePlayerPhotograph sets mTargetPhotographed when the target is visible within 1250.
 * HandlePlayerHitCheckpoint sets mFinalCheckpointHit. HandleTargetDestroyed counts transports
 * independently of the script and awards a star on the third. StartRestart disables the mission
 * objects so MainScript can switch them on phase by phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mission0204 : MissionBase
{
    [Header("Mission Objects")]
    public GameObject mEnemyGunfire;
    public GameObject mSearchRingA;
    public GameObject mSearchRingB;

    public GameObject mMessageZone;

    public GameObject mWaypointGroupA;
    public GameObject mWaypointGroupB;

    public GameObject mTargetToPhotograph;

    public GameObject mCheckpointFinal;

    public GameObject mBuzzShipTrigger;

    const Classify.C mShip        = Classify.C.GROUP1;
    
    bool mAllShipsDestroyed       = false;

    bool mFinalCheckpointHit      = false;
    bool mTargetPhotographed      = false;
    bool mBuzzedShip              = false;
    bool mHitMessageZone          = false;
    /// <summary>
    /// Number of GROUP1 targets destroyed; only the counts 1 to 3 produce a message.
    /// </summary>
    int  mShipsDestroyed          = 0;

    public override void StartRestart()
    {
        base.StartRestart();

        mFinalCheckpointHit      = false;
        mTargetPhotographed      = false;
        mBuzzedShip              = false;
        mAllShipsDestroyed       = false;

        // These objects start disabled, and MainScript turns each one on at the phase where it is
        // needed.
        DisableObject (mEnemyGunfire);
        DisableObject (mSearchRingA);
        DisableObject (mSearchRingB);
        DisableObject (mCheckpointFinal);
        DisableObject (mWaypointGroupA);
        DisableObject (mWaypointGroupB);

        mShipsDestroyed = 0;
    }

    public override IEnumerator MainScript()
    {
        while (MissionReady == false)
        {
            yield return null;
        }

        // The photo target's indicator stays off until the player has reached the islands and seen
        // the camera help.
        TargetIndicatorOff (mTargetToPhotograph);

        ActivateCamera ("CamPreMission");

        yield return WaitForTapOrTime (10.0f);

        ActivateMenuGameRunning ();
        ShowGameplayHud (true);
        ActivateCamera ("CamPlayer");
        SetMissionPhase (PHASE.RUNNING);
        EnablePlayerInput (true);

        EnableAircraftPhysics ();

        ShowClock ();
        StartStopwatch ();

        EnableObject (mWaypointGroupA);
        EnableObject (mSearchRingA);
        EnableObject (mSearchRingB);

        MissionMessage ("We've received reports of enemy landing craft at one of the barrier islands.");

        yield return new WaitForSeconds (6.0f);

        MissionMessage ("The destroyer that issued this warning has gone missing.");

        yield return new WaitForSeconds (6.0f);

        MissionMessage ("Follow the waypoints to the last known location.");

        // Polls until GetAgl reaches 45, then a further 31 seconds pass before the search rings
        // are pointed at.
        while (GetAgl() < 45.0f)
        {
            yield return null;
        }

        yield return new WaitForSeconds (1.0f);

        FlashMessage ("Airborne!");
        yield return new WaitForSeconds (30.0f);

        // Add searchring direction pointer
        DirectionPointerAdd (mSearchRingA, CLR_ENEMY);
        // Adds one pointer per ring rather than replacing the pointer, so both islands are marked
        // at once.
        DirectionPointerAdd (mSearchRingB, CLR_ENEMY);
    
        // Wait until hit message zone trigger
        while (mHitMessageZone == false)
        {
            yield return null;
        }
        
        MissionMessage ("Search both islands for signs of enemy activity.");
        DisableObject (mWaypointGroupA);

        yield return new WaitForSeconds (6.0f);
        MissionMessage ("Photograph any evidence of enemy operations.");

        // Show camera change help prompt
        ShowSwitchCameraHelp(true);
        yield return new WaitForSeconds(3.0f);
        ShowSwitchCameraHelp(false);

        // Set target indicator
        TargetIndicatorAuto (mTargetToPhotograph);

        // Only HandlePlayerPhotograph sets this flag, and only for a visible target within range.
        while (mTargetPhotographed == false)
        {
            yield return null;
        }
        
        // Disable search ring objects
        DisableObject (mSearchRingA);
        DisableObject (mSearchRingB);
        DirectionPointerClear();

        yield return new WaitForSeconds (0.75f);

        // Turn off game gui
        ShowGameplayHud (false);

        yield return new WaitForSeconds (0.5f);

        // Switch to hollywood camera
        ActivateCamera ("CamEnemyBase");

        // Disable aircraft and physics
        DisableAircraft (true);

        yield return new WaitForSeconds (1.0f);
        yield return new WaitForSeconds (3.0f);

        // Return to cockpit camera
        ActivateCamera ("CamPlayer");

        ShowGameplayHud (true);
        EnableAircraft ();

        yield return new WaitForSeconds (1.0f);
        GotStar1();

        // This check runs after 6.25 seconds of waits that follow the photo (0.75 + 0.5 + 1 + 3 +
        // 1). Those seconds count against the 150 limit if the mission clock keeps running through
        // them.
        if (GetMissionElapsedTime() <= 150.0f)
        {
            yield return new WaitForSeconds(STAR_AWARD_DELAY);
            GotStar2();
        }
        
        EnableObject (mWaypointGroupB);
        EnableObject (mCheckpointFinal);

        // Set direction pointer
        DirectionPointerSet (mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET);

        // Enemy gunfire is switched on only after the target has been photographed.
        EnableObject (mEnemyGunfire);

        yield return new WaitForSeconds (3.0f);

        MissionMessage ("You've been discovered!");

        yield return new WaitForSeconds (6.0f);

        // The prompt depends on the transport count at this moment, about 9 seconds after the
        // gunfire starts. Transports destroyed before this point skip the destroy prompt.
        if (mAllShipsDestroyed == false)
        {
            MissionMessage ("Destroy the enemy transports or quickly make your escape to the checkpoint!");
        }

        if (mAllShipsDestroyed == true)
        {
            MissionMessage ("Make your escape to the checkpoint!");
        }

        while (mFinalCheckpointHit == false)
        {
            yield return null;
        }

        // Turn off direction pointer
        DirectionPointerClear();

        EnablePlayAreaTests(false);
        SetTimeMultiplier (1);

        yield return new WaitForSeconds (1.0f);
        DisableObject (mWaypointGroupB);
        DisableObject (mCheckpointFinal);
       
        StartScript (StandardEndOfMissionSequence ());
    }

    public override void HandleTargetDestroyed (GameObject target, GameObject owner, ProjectileBase.TYPE projectileType)
    {
        // Transports are recognised by classification group rather than by reference, so any
        // GROUP1 object counts. Case 3 sets mAllShipsDestroyed, and further kills fall through the
        // switch with no effect.
        if ( target.Is (Classify.C.GROUP1) )
        {
            mShipsDestroyed++;

            switch (mShipsDestroyed)
            {
                // First transport destroyed
                case 1:
                    FlashMessage("Transport Ship\n1 of 3 Destroyed");
                    break;

                // Second transport destroyed
                case 2:
                    FlashMessage("Transport Ship\n2 of 3 Destroyed");
                    break;

                // Third transport destroyed
                case 3:
                    GotStar4 ();
                    FlashMessage("Transport Ship\n3 of 3 Destroyed");

                    mAllShipsDestroyed = true;
                    MissionMessage ("Excellent!  Head to the final checkpoint.");

                    break;
            }
        }
    }

    public override void HandlePlayerEnterZone (GameObject player, GameObject zone)
    {
        base.HandlePlayerEnterZone (player, zone);
    
        // Check for hit search area message zone
        if (zone == mMessageZone)
        {
            mHitMessageZone = true;
        }

        // Check for hit buzz ship trigger zone
        if ( (zone == mBuzzShipTrigger) && (mBuzzedShip == false) )
        {
            mBuzzedShip = true;
            GotStar3();
            FlashMessage ("Located Missing Destroyer!");
        }
    }

    public override void HandlePlayerHitCheckpoint (GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
    {
        if (checkpoint == mCheckpointFinal)
        {
            FlashMessage ("Final Checkpoint!");
            mFinalCheckpointHit = true;
        }
    }

    public override void HandlePlayerPhotograph ()
    {
        base.HandlePlayerPhotograph ();

        // Once the target is photographed, later presses only run the base handling.
        if (mTargetPhotographed == false)
        {
            // 1250 is the range limit given to ObjectInView; any result other than VISIBLE is
            // turned into a warning through VisibilityMessage.
            var result = ObjectInView (mTargetToPhotograph, 1250.0f);

            if (result == VISIBILITY.VISIBLE)
            {
                mTargetPhotographed = true;
                TargetIndicatorOff (mTargetToPhotograph);
                FlashMessage ("Enemy Landing Sighted!");
            }
            else
            {
                FlashWarning (VisibilityMessage (result));
            }
        }
    }
}
