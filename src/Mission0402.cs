/*
 * Runs a strike mission in which three primary targets must be destroyed before the final
 * checkpoint appears, with three optional secondary targets that earn an extra star. MainScript is
 * a coroutine that steps through the mission phases by polling flags. HandleTargetDestroyed,
 * HandlePlayerEnterZone and HandlePlayerHitCheckpoint are callbacks that set those flags and kill
 * counters. StartRestart resets the counters and most flags, and MainScript waits on MissionReady
 * so that this reset has run first. Star 1 is for the primaries, star 2 for finishing them by 150
 * seconds, star 3 for all six targets and star 4 for flying TEXAN_PREMIUM.
 */
using System.Collections;
using UnityEngine;

public class Mission0402 : MissionBase
{
    [Header("Mission Objects")]
    public GameObject mCheckpointFinal;

    public GameObject mPrimaryTargetA;
    public GameObject mPrimaryTargetB;
    public GameObject mPrimaryTargetC;

    public GameObject mSecondaryTargetA;
    public GameObject mSecondaryTargetB;
    public GameObject mSecondaryTargetC;

    public GameObject mWaypointGroup;

    public GameObject mDeactivateWaypointsZone;

    /// <summary>
    /// Destroyed objects are matched against these values with Is, so any matching object counts
    /// toward the totals, not only the three target fields below; those fields are used only for
    /// indicators and pointers.
    /// </summary>
    private const Classify.C mPrimaryTarget = Classify.C.GROUP1;
    private const Classify.C mSecondaryTarget = Classify.C.GROUP2;

    /// <summary>
    /// Set by HandleTargetDestroyed on the third primary kill; MainScript polls it to leave its
    /// wait.
    /// </summary>
    private bool mAllPrimaryTargetsDestroyed = false;
    /// <summary>
    /// Latched by the first entry into mDeactivateWaypointsZone, so the waypoint group is disabled
    /// only once.
    /// </summary>
    private bool mDeactivateWaypointsZoneHit = false;
    /// <summary>
    /// Guards the all-targets block so that star 3 and its messages fire only once.
    /// </summary>
    private bool mAllTargetsDestroyedMsg = false;
    private bool mNotAllTargetsDestroyedMsg = false;
    private bool mFinalCheckpointHit = false;

    /// <summary>
    /// Running kill counts. Values above 3 fall to the default switch cases and only feed the &gt;=
    /// 3 checks.
    /// </summary>
    private int mPrimaryTargetDestroyed;
    private int mSecondaryTargetDestroyed;

    public override void StartRestart()
    {
        base.StartRestart();

        mFinalCheckpointHit = false;
        mAllPrimaryTargetsDestroyed = false;
        mAllTargetsDestroyedMsg = false;
        mNotAllTargetsDestroyedMsg = false;

        // ensure proper initial state
        EnableObject(mWaypointGroup);
        DisableObject(mCheckpointFinal);

        mPrimaryTargetDestroyed = 0;
        mSecondaryTargetDestroyed = 0;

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
        // Secondary indicators stay off during the pre-mission camera, switch to automatic once
        // play starts, and are forced on after the third primary.
        TargetIndicatorOff(mSecondaryTargetA);
        TargetIndicatorOff(mSecondaryTargetB);
        TargetIndicatorOff(mSecondaryTargetC);

        yield return WaitForTapOrTime(10f);

        // start the mission
        ActivateMenuGameRunning();
        ShowGameplayHud(true);
        ActivateCamera("CamPlayer");
        SetMissionPhase(PHASE.RUNNING);

        EnablePlayerInput(true);
        EnableAircraftPhysics();

        ShowClock();

        StartStopwatch();

        TargetIndicatorAuto(mSecondaryTargetA);
        TargetIndicatorAuto(mSecondaryTargetB);
        TargetIndicatorAuto(mSecondaryTargetC);

        // cause target indicators for primary targets
        DirectionPointerAdd(mPrimaryTargetA, CLR_PRIMARY);
        DirectionPointerAdd(mPrimaryTargetB, CLR_PRIMARY);
        DirectionPointerAdd(mPrimaryTargetC, CLR_PRIMARY);

        // message objective
        MissionMessage("Approach the island with caution.");
        yield return new WaitForSeconds(6f);
        MissionMessage("Follow the waypoints to get within range.");
        yield return new WaitForSeconds(6f);
        MissionMessage("Avoid the AAA gunfire and destroy the supply depots.");
        yield return new WaitForSeconds(6f);

        // wait for ALL primary targets destroyed
        while (!mAllPrimaryTargetsDestroyed)
        {
            yield return null;
        }

        // The wait above is reached only after 18 seconds of messages, so primaries destroyed
        // earlier are already counted and the loop exits on its first check.
        DirectionPointerClear();
        GotStar1();

        // Elapsed time is read before the award delay. For example, a third primary at 140 seconds
        // earns star 2 and one at 151 seconds does not.
        if (GetMissionElapsedTime() <= 150f)
        {
            yield return new WaitForSeconds(STAR_AWARD_DELAY);
            FlashMessage("Excellent Time!");
            GotStar2();
        }

        // Kept disabled since StartRestart and enabled only here, after the primaries are down.
        EnableObject(mCheckpointFinal);
        DirectionPointerSet(mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET);

        // wait for final checkpoint
        while (!mFinalCheckpointHit)
        {
            yield return null;
        }

        DirectionPointerClear();
        EnablePlayAreaTests(false);
        SetTimeMultiplier(1);
        yield return new WaitForSeconds(1f);
        DisableObject(mCheckpointFinal);


        if (PlayerAircraftType() == PurchasablesInfo.ITEMS.TEXAN_PREMIUM)
        {
            GotStar4();
        }

        StartScript(StandardEndOfMissionSequence());
    }

    public override void HandleTargetDestroyed(GameObject target, GameObject owner, ProjectileBase.TYPE projectileType)
    {
        // Both groups are tested independently, so an object matching both values would advance
        // both counters.
        if (target.Is(mPrimaryTarget))
        {
            mPrimaryTargetDestroyed++;

            switch (mPrimaryTargetDestroyed)
            {
                case 1:
                    FlashMessage("Primary Target\n1 of 3 Destroyed");
                    break;
                case 2:
                    FlashMessage("Primary Target\n2 of 3 Destroyed");
                    break;
                case 3:
                    FlashMessage("Primary Target\n3 of 3 Destroyed");
                    TargetIndicatorOn(mSecondaryTargetA);
                    TargetIndicatorOn(mSecondaryTargetB);
                    TargetIndicatorOn(mSecondaryTargetC);
                    mAllPrimaryTargetsDestroyed = true;
                    break;
                default:
                    break;
            }
        }

        if (target.Is(mSecondaryTarget))
        {
            mSecondaryTargetDestroyed++;

            switch (mSecondaryTargetDestroyed)
            {
                case 1:
                    FlashMessage("Secondary Target\n1 of 3 Destroyed");
                    break;
                case 2:
                    FlashMessage("Secondary Target\n2 of 3 Destroyed");
                    break;
                case 3:
                    FlashMessage("Secondary Target\n3 of 3 Destroyed");
                    TargetIndicatorOn(mSecondaryTargetA);
                    TargetIndicatorOn(mSecondaryTargetB);
                    TargetIndicatorOn(mSecondaryTargetC);
                    break;
                default:
                    break;
            }
        }

        // If the primaries finish first, each later secondary kill at (3,1) and (3,2) repeats the
        // hint below, and the kill making (3,3) gives star 3 instead. If the secondaries finish
        // first, the third primary gives star 3 directly.
        if (target.Is(mPrimaryTarget) || target.Is(mSecondaryTarget))
        {
            if (mPrimaryTargetDestroyed >= 3 && mSecondaryTargetDestroyed >= 3 && !mAllTargetsDestroyedMsg)
            {
                FlashMessage("All Factories Destroyed");
                MissionMessage("You have done well! Escape to the final checkpoint.");
                GotStar3();
                mAllTargetsDestroyedMsg = true;
            } 

            // No flag guards this block, so the hint is re-sent on every primary or secondary kill
            // while the primaries are complete and fewer than three secondaries are down.
            if (mPrimaryTargetDestroyed >= 3 && mSecondaryTargetDestroyed <= 2)
            {
                MissionMessage("Excellent! Take out secondary targets or fly to the final checkpoint.");
            }
        }
    }

    public override void HandlePlayerEnterZone(GameObject player, GameObject zone)
    {

        base.HandlePlayerEnterZone(player, zone);
        if (zone == mDeactivateWaypointsZone && !mDeactivateWaypointsZoneHit)
        {
            mDeactivateWaypointsZoneHit = true;
            DisableObject(mWaypointGroup);
        }
    }

    public override void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
    {
        if (checkpoint == mCheckpointFinal)
        {
            FlashMessage("Final Checkpoint!");
            mFinalCheckpointHit = true;
        }
    }
}
