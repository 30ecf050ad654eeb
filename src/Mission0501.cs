/*
 * Runs a naval strike in which destroying one battleship opens the final checkpoint, while an
 * optional second ship and a hidden plane give extra stars. MainScript shows the friendly planes,
 * waits for mPrimaryTargetAHit, awards stars 1 and 2, then waits for mFinalCheckpointHit; the
 * handler callbacks set both flags. Targets are matched by object identity, so only the exact
 * fields count. Star 2 needs the battleship down within 90 seconds, star 3 comes from entering
 * mPlaneTrigger, and star 4 from destroying mSecondaryTargetA.
 */
using System.Collections;
using UnityEngine;

public class Mission0501 : MissionBase
{
    [Header("Mission Objects")]
    public GameObject mFriendlyPlanes;
    public GameObject mWaypointGroup;
    public GameObject mWaypointsOffZone;
    public GameObject mPrimaryTargetA;
    public GameObject mSecondaryTargetA;
    public GameObject mPlaneTrigger;
    /// <summary>
    /// Enabled in StartRestart and disabled once the secondary target is destroyed.
    /// </summary>
    public GameObject mSecondaryTargetFlakBox;
    public GameObject mCheckpointFinal;

    private bool mPrimaryTargetAHit = false;
    private bool mFinalCheckpointHit = false;
    private bool mPlaneDiscovered = false;

    public override void StartRestart()
    {
        base.StartRestart();

        // intial settings and objective targets
        mFinalCheckpointHit = false;
        mPrimaryTargetAHit = false;
        mPlaneDiscovered = false;

        // ensure proper initial state
        DisableObject(mFriendlyPlanes);
        EnableObject(mWaypointGroup);
        EnableObject(mSecondaryTargetFlakBox);
        DisableObject(mCheckpointFinal);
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
        TargetIndicatorOn(mPrimaryTargetA);

        yield return WaitForTapOrTime(10f);

        // start the mission
        ActivateMenuGameRunning();
        ShowGameplayHud(true);
        ActivateCamera("CamPlayer");

        // start the mission
        SetMissionPhase(PHASE.RUNNING);
        EnablePlayerInput(true);
        EnableAircraftPhysics();

        ShowClock();

        StartStopwatch();

        // The friendly planes, hidden in StartRestart, appear only once play begins.
        EnableObject(mFriendlyPlanes);

        MissionMessage("There are several enemy ships surrounding the carrier.");
        yield return new WaitForSeconds(6f);
        MissionMessage("We'll do the best we can and clear the way for you.");
        yield return new WaitForSeconds(6f);
        MissionMessage("Descend through the clouds and destroy the heavy battleship.");
        yield return new WaitForSeconds(5f);

        // cause target indicators for primary targets
        DirectionPointerSet(mPrimaryTargetA, CLR_PRIMARY);

        // wait for battle ship destroyed
        while (!mPrimaryTargetAHit)
        {
            yield return null;
        }

        EnableObject(mCheckpointFinal);
        DirectionPointerSet(mCheckpointFinal, CLR_FINAL_CHECKPOINT, FINAL_CHECKPOINT_OFFSET);
        GotStar1();

        // Checked right after the wait ends. For example, a battleship destroyed at 85 seconds
        // earns star 2 and one at 95 seconds does not.
        if (GetMissionElapsedTime() <= 90f)
        {
            yield return new WaitForSeconds(STAR_AWARD_DELAY);
            GotStar2();
        }

        // The hint and the secondary indicator follow a further award delay, whether or not star 2
        // was given.
        yield return new WaitForSeconds(STAR_AWARD_DELAY);
        MissionMessage("Take out the second ship or go to the final checkpoint.");

        TargetIndicatorOn(mSecondaryTargetA);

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
        TargetIndicatorOff(mSecondaryTargetA);

        StartScript(StandardEndOfMissionSequence());
    }

    public override void HandleTargetDestroyed(GameObject target, GameObject owner, ProjectileBase.TYPE projectileType)
    {
        // Compared with ==, so destroying other objects of the same kind has no effect here.
        if (target == mPrimaryTargetA)
        {
            FlashMessage("Primary Target Destroyed");
            mPrimaryTargetAHit = true;
        }

        if (target == mSecondaryTargetA)
        {
            FlashMessage("Secondary Target Destroyed");
            // Destroying the second ship also removes the waypoint group and
            // mSecondaryTargetFlakBox.
            DisableObject(mWaypointGroup);
            GotStar4();
            DisableObject(mSecondaryTargetFlakBox);
        }
    }

    public override void HandlePlayerEnterZone(GameObject player, GameObject zone)
    {
        base.HandlePlayerEnterZone(player, zone);
        if (!mPlaneDiscovered && zone == mPlaneTrigger)
        {
            mPlaneDiscovered = true;
            GotStar3();
            FlashMessage("SDB Dauntless Discovered!");
        }

        // Not latched: every entry into this zone disables the waypoint group again.
        if(zone == mWaypointsOffZone)
        {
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
