/*
 * Runs a bombing mission in which the player strikes a target on the bomb range and then lands.
 * MainScript steps through the phases and waits on mBullseyeHit and then mLandAtAirfield, which
 * the target and zone handlers latch. WaypointHighlighter runs alongside and walks the highlight
 * along checkpoints A to E as HandlePlayerHitCheckpoint flags each one. Stars 2 to 4 follow
 * mObjective1 to mObjective3. A timer expiry during the running phase ends the mission as failed.
 */
using UnityEngine;
public class Mission9905 : MissionBase
{
    [Header("Mission Objects")]
    public GameObject mCheckpointA;
    public GameObject mCheckpointB;
    public GameObject mCheckpointC;
    public GameObject mCheckpointD;
    public GameObject mCheckpointE;
    public GameObject mCheckpointF;

    bool mWaypointAHit;
    bool mWaypointBHit;
    bool mWaypointCHit;
    bool mWaypointDHit;
    bool mWaypointEHit;

    bool mObjective1;
    bool mObjective2;
    bool mObjective3;

    bool mBullseyeHit;

    bool mAirborne;
    bool mLandAtAirfield;

    /// <summary>
    /// HandleTargetFirstHit raises mTotalScore on each call while mFirstBlood is false.
    /// </summary>
    int mTotalScore;
    bool mFirstBlood;
    /// <summary>
    /// The target whose first hit counts as the bullseye.
    /// </summary>
    public GameObject mBombRange;

    //----------------------------------------------------

    public override void Initialize()
    {
        base.Initialize();
    }

    //----------------------------------------------------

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

        // Only checkpoint A starts highlighted.
        SetCheckpointCurrent(mCheckpointA);
        SetCheckpointNormal(mCheckpointB);
        SetCheckpointNormal(mCheckpointC);
        SetCheckpointNormal(mCheckpointD);
        SetCheckpointNormal(mCheckpointE);
        SetCheckpointNormal(mCheckpointF);
    }

    //----------------------------------------------------

    public override System.Collections.IEnumerator MainScript()
    {
        // The highlighter is not waited on, so checkpoint progress does not gate the mission
        // phases.
        StartScript(WaypointHighlighter());

        ActivateCamera("CamPreMission");

        yield return new WaitForSeconds(1.0f);
        ActivateMenuPreMission();

        yield return WaitForTapOrTime(10.0f);

        SetMissionPhase(PHASE.RUNNING);
        ActivateMenuGameRunning();
        ShowGameplayHud(true);
        DirectionPointerSet("T-6TexanDrone");
        ActivateCamera("CamPlayer");
        EnablePlayerInput(true);
        EnableAircraftPhysics();

        MissionMessage("Strike the target center on the bombing range.");

        yield return new WaitForSeconds(5.0f);

        // HandleTargetFirstHit sets this flag when mBombRange is hit.
        while (!mBullseyeHit)
        {
            yield return null;
        }

        yield return new WaitForSeconds(5.0f);
        FlashMessage("Bullseye Hit!");
        yield return new WaitForSeconds(3.0f);

        MissionMessage("Return to base.");

        yield return new WaitForSeconds(5.0f);

        // mLandAtAirfield is latched, so a stop made after takeoff but before the bullseye already
        // satisfies this wait.
        while (!mLandAtAirfield)
        {
            yield return null;
        }

        MissionMessage("You have completed the main mission objectives.");
        GotStar1();

        yield return new WaitForSeconds(2.0f);
        SetMissionPhase(PHASE.POST);
        GotStar1();
        // Each objective flag adds one bonus star: mObjective1 gives star 2, mObjective2 star 3
        // and mObjective3 star 4.
        if (mObjective1) { GotStar2(); };
        if (mObjective2) { GotStar3(); };
        if (mObjective3) { GotStar4(); };
        ShowGameplayHud(false);
        ActivateCamera("CamPostMission");
        yield return new WaitForSeconds(2.0f);
        ActivateCamera("CamBeautyShot");
        ActivateMenuResults();

    }

    /// <summary>
    /// Moves the highlight from A to E in hit order. A flag that is already set lets its stage pass
    /// without waiting a frame.
    /// </summary>
    public System.Collections.IEnumerator WaypointHighlighter()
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

    //----------------------------------------------------

    public override void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
    {
        // Flags are set for hits in any order; the highlighter takes them in sequence.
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

    //----------------------------------------------------

    public override void HandleTargetFirstHit(GameObject target, GameObject player, ProjectileBase.TYPE projectileType)
    {
        // A hit on any other target still counts toward mTotalScore below.
        if (target == mBombRange)
        {
            mBullseyeHit = true;
        }

        if (!mFirstBlood)
        {
            mTotalScore++;
        }
    }

    //----------------------------------------------------

    public override void HandlePlayerExitZone(GameObject player, GameObject zone)
    {
        base.HandlePlayerExitZone(player, zone);
        if (mAirborne) { return; }
        
        if (!mAirborne)
        {
            mAirborne = true;
        }
    }

    //----------------------------------------------------

    public override void HandlePlayerStopZone(GameObject zone, GameObject player)
    {

        if (!mAirborne)
        {
            return;
        }

        if (mPhase != PHASE.RUNNING) { return; }
        mLandAtAirfield = true;
    }

    //----------------------------------------------------

    public override void HandleTimerExpired()
    {
        // An expiry outside the running phase, such as in the post phase, is ignored.
        if (mPhase != PHASE.RUNNING) { return; }

        StallWarning("Mission timed out!");
        StallWarning("Mission timed out!");
        StallWarning("Mission timed out!");
        Shutdown();

        ShowGameplayHud(false);
        ActivateCamera("CamPostMission");
        // Passes a two-second delay and the TIMEDOUT state for the failure menu.
        WaitAndShotMenuFailed(2.0f, MenuFail.FAIL_STATE.TIMEDOUT);
    }

}
