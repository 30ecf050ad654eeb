/*
 * Scripts a bombing mission as a coroutine chain. MainScript waits for loading, shows the
 * pre-mission camera, and starts the clock. It then waits frame by frame on flags that the event
 * handlers set. HandleTargetDestroyed counts the two depots and raises mPrimaryTargetDestroyed,
 * which reveals the final checkpoint. HandlePlayerHitCheckpoint raises mFinalCheckpointHit, which
 * lets the ending sequence start. HandlePlayerEnterZone starts short help coroutines once per zone
 * name, and StartRestart clears the progress flags and resets the objects before a new run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mission0203 : MissionBase
{
    [Header("Mission Objects")]
    public GameObject mWaypointGroup;
    public GameObject mPrimaryTarget;
    public GameObject mSecondaryTarget;
    public GameObject mCheckpointFinal;

    /// <summary>
    /// Flags written by the event handlers and polled by MainScript; StartRestart sets them back to
    /// false so a restarted run begins from the first phase.
    /// </summary>
    bool mPrimaryTargetDestroyed = false;
    bool mBothTargetsDestroyed = false;
    bool mFinalCheckpointHit = false;
    bool mHelpShown = false;
    bool mHelpShown2 = false;
    bool mHelpShown3 = false;
    /// <summary>
    /// Number of depots destroyed, from 0 to 2; reaching 2 triggers the completion and time stars.
    /// </summary>
    int  mBasesKilled = 0;
    

    public override void StartRestart()
    {
        base.StartRestart();

        mPrimaryTargetDestroyed = false;
        mBothTargetsDestroyed   = false;
        mFinalCheckpointHit     = false;
        mHelpShown              = false;
        mHelpShown2             = false;
        mHelpShown3             = false;

        EnableObject (mWaypointGroup);
        // The final checkpoint stays hidden until the primary depot is destroyed, so it cannot be
        // flown through early.
        DisableObject (mCheckpointFinal);

        mBasesKilled = 0;
    }

    public override IEnumerator MainScript()
    {
        while (MissionReady == false)
        {
            yield return null;
        }

        ActivateCamera ("CamPreMission");

        // Waits for a tap or 10 seconds, whichever comes first, before handing control to the
        // player.
        yield return WaitForTapOrTime (10.0f);

        ActivateMenuGameRunning ();
        ShowGameplayHud (true);
        ActivateCamera ("CamPlayer");

        SetMissionPhase (PHASE.RUNNING);
        EnablePlayerInput (true);

        EnableAircraftPhysics ();

        ShowClock ();
        StartStopwatch ();

        // Set direction pointer
        DirectionPointerSet (mPrimaryTarget, CLR_PRIMARY);

        MissionMessage ("Welcome to bomb training.");

        yield return new WaitForSeconds (6.0f);

        MissionMessage ("Follow the waypoints and bomb the abandoned fuel storage depots.");

        // Polls once per frame until HandleTargetDestroyed reports the primary depot.
        while (mPrimaryTargetDestroyed == false)
        {
            yield return null;
        }

        GotStar1();

        MissionMessage ("Fly to the final checkpoint.");
        EnableObject (mCheckpointFinal);

        // Set direction pointer
        DirectionPointerSet (mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET);

        // Turn on target indicator for secondary target
        TargetIndicatorOn (mSecondaryTarget);

        // Only the final checkpoint ends this loop; the secondary depot is marked by the target
        // indicator but its destruction does not gate completion.
        while (mFinalCheckpointHit == false)
        {
            yield return null;
        }

        // Turn off direction pointer
        DirectionPointerClear ();

        EnablePlayAreaTests (false);
        SetTimeMultiplier (1);

        yield return new WaitForSeconds (1.0f);
        DisableObject (mCheckpointFinal);

        // The fourth star depends only on the aircraft being one of the two Texan items.
        if ( (PlayerAircraftType() == PurchasablesInfo.ITEMS.TEXAN) ||
             (PlayerAircraftType() == PurchasablesInfo.ITEMS.TEXAN_PREMIUM) )
        {
            GotStar4();
        }

        StartScript (StandardEndOfMissionSequence ());
    }
    
    public override void HandleTargetDestroyed (GameObject target, GameObject owner, ProjectileBase.TYPE projectileType)
    {
        // Check for destroyed primary target
        if (target == mPrimaryTarget)
        {
            FlashMessage ("Storage Depot Destroyed");

            mBasesKilled++;
            mPrimaryTargetDestroyed = true;
            // Clearing the reference means a repeated event for the same object no longer matches,
            // so one depot cannot raise the count twice.
            mPrimaryTarget = null;
        }

        // Check for destroyed secondary targets
        if (target == mSecondaryTarget)
        {
            FlashMessage ("Storage Depot Destroyed");

            mBasesKilled++;
            mSecondaryTarget = null;
        }
        
        // Check for all targets destroyed
        if ((mBasesKilled == 2) && (mBothTargetsDestroyed == false))
        {
            GotStar2();

            mBothTargetsDestroyed = true;

            if (GetMissionElapsedTime() <= 100.0f )
            {
                FlashMessage ("Storage Depots Destroyed\nExcellent Time!");
                GotStar3();
            }
            else
            {
                FlashMessage ("Storage Depots Destroyed");
            }
        }
    }

    public override void HandlePlayerEnterZone (GameObject player, GameObject zone)
    {
        base.HandlePlayerEnterZone (player, zone);

        // Zone to trigger first weapon select help prompt
        if ( (zone.name == "WeaponSelectZone") && (mHelpShown == false) )
        {
            mHelpShown = true;
            StartScript(DoWeaponSelectHelp());
            MissionMessage ("Now bomb the primary target.");
        }

        // Zone to trigger second weapon switch help prompt
        if ( (zone.name == "BombHelpZone") && (mHelpShown2 == false) )
        {
            mHelpShown2 = true;
            StartScript(DoBombSelectHelp());
        }

        // Zone to trigger third weapon select help prompt
        if ( (zone.name == "ViewButtonZone") && (mHelpShown3 == false) )
        {
            mHelpShown3 = true;
            StartScript(DoViewBombHelp());
        }
    }

    /// <summary>
    /// Shows the weapon switch help for 4 seconds and then hides it; the two helpers below do the
    /// same for 3 seconds each.
    /// </summary>
    public IEnumerator DoWeaponSelectHelp()
    {
        ShowWeaponSwitchHelp(true);
        yield return new WaitForSeconds (4.0f);
        ShowWeaponSwitchHelp(false);
    }

    public IEnumerator DoBombSelectHelp()
    {
        ShowDropBombHelp(true);
        yield return new WaitForSeconds (3.0f);
        ShowDropBombHelp(false);
    }

    public IEnumerator DoViewBombHelp()
    {
        ShowViewHelp(true);
        yield return new WaitForSeconds (3.0f);
        ShowViewHelp(false);
    }

    public override void HandlePlayerHitCheckpoint (GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
    {
        // Any other checkpoint is ignored by this mission.
        if (checkpoint == mCheckpointFinal)
        {
            FlashMessage ("Final Checkpoint!");
            mFinalCheckpointHit = true;
        }
    }
}
