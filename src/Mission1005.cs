/*
 * Runs a bombing mission in which the player must hit the bomb-range target and then land.
 * HandleTargetFirstHit sets mBullseyeHit when mBombRange is hit, and MainScript waits on that
 * flag, shows messages, then waits for mLandAtAirfield. HandlePlayerStopZone sets mLandAtAirfield
 * once the player has left a zone and the phase is RUNNING. A separate WaypointHighlighter
 * coroutine moves the highlight through checkpoints A to E as HandlePlayerHitCheckpoint sets their
 * flags, without holding up the mission. HandleTimerExpired fails the mission if the timer runs
 * out while RUNNING.
 */
using System.Collections;
using UnityEngine;

public class Mission1005 : MissionBase
{
    [Header("Mission Objects")]
    public GameObject mCheckpointA;

    /// <summary>
    /// Checkpoints A to E are tracked in sequence. F is only set to normal at restart.
    /// </summary>
    public GameObject mCheckpointB;
    public GameObject mCheckpointC;
    public GameObject mCheckpointD;
    public GameObject mCheckpointE;
    public GameObject mCheckpointF;

    private bool mWaypointAHit;
    private bool mWaypointBHit;
    private bool mWaypointCHit;
    private bool mWaypointDHit;
    private bool mWaypointEHit;

    private bool mObjective1;
    private bool mObjective2;
    private bool mObjective3;

    /// <summary>
    /// HandleTargetFirstHit sets this only for mBombRange. MainScript waits on it before sending
    /// the player home.
    /// </summary>
    private bool mBullseyeHit;

    private bool mAirborne;
    private bool mLandAtAirfield;

    private int mTotalScore;
    private bool mFirstBlood;

    public GameObject mBombRange;

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void StartRestart()
    {
        base.StartRestart();

        mWaypointAHit = false;
        mWaypointBHit = false;
        mWaypointCHit = false;
        mWaypointDHit = false;
        mWaypointEHit = false;

        mObjective1 = false;
        mObjective2 = false;
        mObjective3 = false;

        mBullseyeHit = false;

        mAirborne = false;
        mLandAtAirfield = false;

        mTotalScore = 0;

        SetCheckpointCurrent(mCheckpointA);
        SetCheckpointNormal(mCheckpointB);
        SetCheckpointNormal(mCheckpointC);
        SetCheckpointNormal(mCheckpointD);
        SetCheckpointNormal(mCheckpointE);
        SetCheckpointNormal(mCheckpointF);
    }

    public override IEnumerator MainScript()
    {
        while (!MissionReady)
        {
            yield return null;
        }

        // The handle is not kept. The highlighter only reacts to checkpoint hits and never holds
        // up this script.
        StartScript(WaypointHighlighter());

        ActivateCamera("CamPreMission");
        yield return WaitForTapOrTime(10f);

        SetMissionPhase(PHASE.RUNNING);

        ActivateMenuGameRunning();
        ShowGameplayHud(true);
        ActivateCamera("CamPlayer");
        EnablePlayerInput(true);
        EnableAircraftPhysics();

        MissionMessage("Strike the target center on the bombing range.");
        yield return new WaitForSeconds(5f);

        while (!mBullseyeHit)
        {
            yield return null;
        }

        yield return new WaitForSeconds(5f);
        FlashMessage("Bullseye Hit!");
        yield return new WaitForSeconds(3f);

        MissionMessage("Return to base.");
        yield return new WaitForSeconds(5f);

        while (!mLandAtAirfield)
        {
            yield return null;
        }

        MissionMessage("You have completed the main mission objectives.");
        
        GotStar1();
        yield return new WaitForSeconds(2f);
        SetMissionPhase(PHASE.POST);

        // Stars 2 to 4 follow mObjective1 to 3, which StartRestart clears.
        GotStar1();

        if (mObjective1)
        {
            GotStar2();
        }

        if (mObjective2)
        {
            GotStar3();
        }

        if (mObjective3)
        {
            GotStar4();
        }

        ShowGameplayHud(false);
        ActivateCamera("CamPostMission");
        yield return new WaitForSeconds(2f);

        ActivateCamera("CamBeautyShot");
        ActivateMenuResults();
    }

    /// <summary>
    /// Moves the highlight from A to E, waiting a frame at a time for each flag. A checkpoint flown
    /// through early already has its flag set, so its wait ends at once.
    /// </summary>
    public IEnumerator WaypointHighlighter()
    {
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

    /// <summary>
    /// Only marks which checkpoint was hit. The center and orientation results are not used.
    /// </summary>
    public override void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
    {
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

        if (checkpoint == mCheckpointE)
        {
            mWaypointEHit = true;
        }
    }

    /// <summary>
    /// The first hit on any target reaches here, but only the bomb range object counts as the
    /// bullseye.
    /// </summary>
    public override void HandleTargetFirstHit(GameObject target, GameObject player, ProjectileBase.TYPE projectileType)
    {
        if (target == mBombRange)
        {
            mBullseyeHit = true;
        }

        // Score first hit points for any target
        if (!mFirstBlood)
        {
            mTotalScore++;
        }
    }

    /// <summary>
    /// Leaving any zone marks the player airborne, and the flag stays set until StartRestart.
    /// </summary>
    public override void HandlePlayerExitZone(GameObject player, GameObject zone)
    {
        base.HandlePlayerExitZone(player, zone);

        if (mAirborne)
        {
            return;
        }

        if (!mAirborne)
        {
            mAirborne = true;
        }
    }

    /// <summary>
    /// Any stop zone counts as the airfield, but only once the player is airborne and during the
    /// RUNNING phase.
    /// </summary>
    public override void HandlePlayerStopZone(GameObject zone, GameObject player)
    {
        if (!mAirborne)
        {
            return;
        }

        if (mPhase != PHASE.RUNNING)
        {
            return;
        }

        mLandAtAirfield = true;
    }

    /// <summary>
    /// Ignored outside the RUNNING phase, so expiry before the start or after the switch to POST
    /// has no effect. Otherwise it shuts the mission down, hides the HUD, switches to the
    /// post-mission camera and requests the failed menu with a 2-second delay and the timed-out
    /// state.
    /// </summary>
    public override void HandleTimerExpired()
    {
        if (mPhase != PHASE.RUNNING)
        {
            return;
        }

        StallWarning("Mission timed out!");
        StallWarning("Mission timed out!");
        StallWarning("Mission timed out!");

        Shutdown();
        ShowGameplayHud(false);
        ActivateCamera("CamPostMission");
        WaitAndShotMenuFailed(2f, MenuFail.FAIL_STATE.TIMEDOUT);
    }
}
