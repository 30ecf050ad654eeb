/*
 * Runs a precision-flight mission in which the eleven waypoint objects the code addresses slide
 * along a longer path of nav points until the whole path is flown, and then waits for a landing.
 * StartRestart places the waypoints on the first nav points. HandlePlayerHitCheckpoint sets one
 * hit flag per waypoint and tallies center and orientation hits, while the WaypointHighlighter
 * coroutine polls those flags in order and calls IncrWpt, which moves the waypoint left behind
 * onto the next nav point. Passing the last waypoint scores the lap for bonus stars, and ResetWpts
 * restarts the highlighter from the first waypoint. MainScript waits on mObjective1, which IncrWpt
 * sets once the final nav point is passed, and then on mLandAtAirfield.
 */
using System.Collections;
using UnityEngine;

public class Mission1004 : MissionBase
{
    [Header("Mission Objects")]
    public GameObject mWptGroup;

    /// <summary>
    /// Parent of the nav points that make up the full path. Its children are read in order and
    /// copied onto waypoints as the waypoints move ahead.
    /// </summary>
    public GameObject mNavGroup;
    /// <summary>
    /// Each of these optional texts is hidden when the lap with recycle count 0, 2 or 5 finishes,
    /// whether or not its star is earned. A null entry is skipped.
    /// </summary>
    public GameObject mInGameText1;
    public GameObject mInGameText2;
    public GameObject mInGameText3;

    /// <summary>
    /// Both lists come from GetComponentsInChildren, so index 0 is the group's own transform and
    /// child n sits at n + 1 when children have no children of their own, which is why every lookup
    /// adds 1. The nav list includes inactive children, but the waypoint list holds only those
    /// active when StartRestart runs.
    /// </summary>
    private Transform[] mNavList;
    private Transform[] mWptList;

    /// <summary>
    /// Slot of the waypoint IncrWpt will park next. The value -1 makes the first call only advance
    /// it to 0, because nothing lies behind the first waypoint yet.
    /// </summary>
    private int mLastWpt = -1;

    /// <summary>
    /// One flag per waypoint child 0 to 10. HandlePlayerHitCheckpoint sets them,
    /// WaypointHighlighter polls them in order, and ResetWpts clears them each lap.
    /// </summary>
    private bool mWaypointAHit;
    private bool mWaypointBHit;
    private bool mWaypointCHit;
    private bool mWaypointDHit;
    private bool mWaypointEHit;
    private bool mWaypointFHit;
    private bool mWaypointGHit;
    private bool mWaypointHHit;
    private bool mWaypointIHit;
    private bool mWaypointJHit;
    private bool mWaypointKHit;

    /// <summary>
    /// mCurWpt cycles from 0 to mMaxWpt - 2 and is only returned by IncrWpt. mCurNav is the next
    /// nav child to hand out and starts at the count SetWptGroup returns.
    /// </summary>
    private int mCurWpt;
    private int mCurNav;
    private int mMaxWpt;
    private int mMaxNavPts;
    private int mWptRemainder;

    /// <summary>
    /// Center and orientation hits on any checkpoint during the current lap, including repeat and
    /// out-of-order hits, plus the mission time at the first and last waypoint. All of these are
    /// judged when the last waypoint is hit.
    /// </summary>
    private int mTallyCenter;
    private int mTallyRot;
    private float mTallyTimerStart;
    private float mTallyTimerEnd;

    /// <summary>
    /// mObjective1 ends the flight phase. Objectives 2 to 4 record bonus stars earned on particular
    /// laps and are rewarded again after landing.
    /// </summary>
    private bool mObjective1;
    private bool mObjective2;
    private bool mObjective3;
    private bool mObjective4;

    /// <summary>
    /// Number of finished laps, raised by ResetWpts. The bonus checks look for the values 0, 2 and
    /// 5.
    /// </summary>
    private int mWptRecycle;

    /// <summary>
    /// Leaving any zone sets mAirborne, and mAirborne gates mLandAtAirfield, so stopping in a zone
    /// before takeoff does not count as a landing.
    /// </summary>
    private bool mAirborne;
    private bool mLandAtAirfield;

    /// <summary>
    /// Handle to the running highlighter, kept so ResetWpts and IncrWpt can stop it.
    /// </summary>
    private Coroutine mScriptWaypoints;

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void StartRestart()
    {
        base.StartRestart();

        // The lists must be captured before SetWptGroup indexes them, and mCurNav must be 0 first
        // so the waypoints start on the first nav points.
        mNavList = mNavGroup.GetComponentsInChildren<Transform>(true);
        mWptList = mWptGroup.GetComponentsInChildren<Transform>();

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
        // Set back to -1 so the first IncrWpt of the run parks nothing.
        mLastWpt = -1;

        mObjective1 = false;
        mObjective2 = false;
        mObjective3 = false;
        mObjective4 = false;

        mAirborne = false;
        mLandAtAirfield = false;

        // mMaxWpt counts every child, active or not, whereas mWptList holds only the active ones.
        mMaxWpt = mWptGroup.transform.childCount;
        mMaxNavPts = mNavGroup.transform.childCount;

        // Modulo, so the waypoint group must not be empty. For example, 33 nav points over 11
        // waypoints gives 10, the waypoint that holds the last nav point. IncrWpt compares it with
        // the slot after the one being parked to decide when objective 1 is done.
        mWptRemainder = (mMaxNavPts - 1) % mMaxWpt;
        // Copies nav children 0 to mMaxWpt - 1 onto the waypoints and leaves mCurNav at the first
        // unused nav point, for example 11 when there are eleven waypoints.
        mCurNav = SetWptGroup(mWptGroup, mNavGroup, mCurNav);

        // Child 0 is highlighted as the next target and the rest are shown as normal. These
        // indices require at least eleven waypoint children.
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
    }

    /// <summary>
    /// Drives the mission from the pre-mission camera to the results menu by polling flags that the
    /// hit and zone handlers set.
    /// </summary>
    public override IEnumerator MainScript()
    {
        while (!MissionReady)
        {
            yield return null;
        }

        // The highlighter starts before the pre-mission camera, but only checkpoint hits move it
        // on, so it waits until the player flies.
        mScriptWaypoints = StartScript(WaypointHighlighter());

        ActivateCamera("CamPreMission");
        yield return WaitForTapOrTime(10f);

        SetMissionPhase(PHASE.RUNNING);

        ActivateMenuGameRunning();
        ShowGameplayHud(true);
        ActivateCamera("CamPlayer");
        EnablePlayerInput(true);
        EnableAircraftPhysics();

        ResetTimer();
        StartStopwatch();

        MissionMessage("Complete Precision Flight Path");
        yield return new WaitForSeconds(5f);

        // IncrWpt sets mObjective1 when the waypoint holding the final nav point is passed.
        while (!mObjective1)
        {
            yield return null;
        }

        MissionMessage("Precision flight complete. Land at airbase.");

        // HandlePlayerStopZone sets this once the player is airborne and the phase is still
        // RUNNING.
        while (!mLandAtAirfield)
        {
            yield return null;
        }

        MissionMessage("Nice Landing! You have completed your precision flight.");

        GotStar1();
        yield return new WaitForSeconds(2f);
        SetMissionPhase(PHASE.POST);

        // Stars are granted after the switch to POST. Stars 2 to 4 depend on the bonus flags
        // recorded during the laps.
        GotStar1();

        if (mObjective2)
        {
            GotStar2();
        }

        if (mObjective3)
        {
            GotStar3();
        }

        if (mObjective4)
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
    /// Steps the highlight through waypoint children 0 to 10, waiting a frame at a time for each
    /// hit flag and calling IncrWpt after each of the first ten; the eleventh call comes from
    /// HandlePlayerHitCheckpoint. The handler clears the last flag in the same call that sets it,
    /// so this coroutine leaves its final wait only when ResetWpts stops it.
    /// </summary>
    public IEnumerator WaypointHighlighter()
    {
        while (!mWaypointAHit)
        {
            yield return null;
        }

        SetCheckpointNormal(mWptGroup.transform.GetChild(0).gameObject);
        SetCheckpointCurrent(mWptGroup.transform.GetChild(1).gameObject);

        // Only the first call of a run passes without moving a waypoint. From the second call on,
        // the slot behind the one just passed is parked on the next nav point.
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

        SetCheckpointNormal(mWptGroup.transform.GetChild(10).gameObject);
    }

    /// <summary>
    /// Tallies the hit, marks which waypoint child was hit, and on the last child judges the lap
    /// and starts the next one.
    /// </summary>
    public override void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
    {
        // The tallies count before the checkpoint is identified, so every hit on any checkpoint
        // adds one. The exact test for 11 below therefore fails if any center is missed or hit
        // twice.
        if (hitCenter)
        {
            mTallyCenter++;
        }

        if (hitOrient)
        {
            mTallyRot++;
        }

        // Flags are set even for out-of-order hits, so a waypoint flown through early lets the
        // highlighter pass it at once when its turn comes.
        if (checkpoint == mWptGroup.transform.GetChild(0).gameObject)
        {
            mWaypointAHit = true;
            // Lap timing starts on the first waypoint, and a second hit on it restarts the clock.
            mTallyTimerStart = GetMissionElapsedTime();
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

        if (checkpoint == mWptGroup.transform.GetChild(10).gameObject)
        {
            mWaypointKHit = true;
            mTallyTimerEnd = GetMissionElapsedTime();
            float tTallyTimerElapsed = mTallyTimerEnd - mTallyTimerStart;

            // A bonus needs exactly 11 center hits, at least 5 orientation hits and under 20
            // seconds from first to last waypoint, on the lap with recycle count 0, 2 or 5. For
            // example, 11 centers, 5 orientations and 18.5 seconds with mWptRecycle at 0 earns
            // star 2.
            if (mWptRecycle == 0 && mTallyCenter == 11 && mTallyRot > 4 && tTallyTimerElapsed < 20f)
            {
                mObjective2 = true;
                GotStar2();
            }

            if (mWptRecycle == 2 && mTallyCenter == 11 && mTallyRot > 4 && tTallyTimerElapsed < 20f)
            {
                mObjective3 = true;
                GotStar3();
            }

            if (mWptRecycle == 5 && mTallyCenter == 11 && mTallyRot > 4 && tTallyTimerElapsed < 20f)
            {
                mObjective4 = true;
                GotStar4();
            }

            if (mInGameText1 != null && mWptRecycle == 0)
            {
                mInGameText1.SetActive(false);
            }

            if (mInGameText2 != null && mWptRecycle == 2)
            {
                mInGameText2.SetActive(false);
            }

            if (mInGameText3 != null && mWptRecycle == 5)
            {
                mInGameText3.SetActive(false);
            }

            // IncrWpt runs before ResetWpts so the lap's last slot is parked and the finish test
            // is made before the counters and flags are cleared.
            IncrWpt();
            ResetWpts();
        }
    }

    /// <summary>
    /// Starts a new lap over the same waypoint children, which by now sit further along the nav
    /// path.
    /// </summary>
    public void ResetWpts()
    {
        // The running highlighter is still waiting on the last flag, which is cleared below. It
        // must be stopped here, or two highlighters would run at once after the restart below.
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

        mTallyCenter = 0;
        mTallyRot = 0;
        mTallyTimerStart = 0f;
        mTallyTimerEnd = 0f;
        // The lap count rises here, so the bonus checks on the next lap see the new value.
        mWptRecycle++;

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

        mScriptWaypoints = StartScript(WaypointHighlighter());
    }

    /// <summary>
    /// Copies consecutive nav points, starting at nav child curChild, onto waypoint children in
    /// order and returns the nav index after the last one copied. If too few nav points remain to
    /// fill every waypoint, nothing moves and curChild comes back unchanged; for example, with 11
    /// waypoints and 15 nav points, curChild 5 returns 5.
    /// </summary>
    public int SetWptGroup(GameObject wptGroup, GameObject navGroup, int curChild)
    {
        int tNewChild = curChild;

        if (curChild + wptGroup.transform.childCount > navGroup.transform.childCount)
        {
            return tNewChild;
        }

        for (int i = 0; i < wptGroup.transform.childCount; i++)
        {
            // Copies world position and rotation but local scale.
            mWptList[1 + i].position = mNavList[1 + curChild + i].position;
            mWptList[1 + i].rotation = mNavList[1 + curChild + i].rotation;
            mWptList[1 + i].localScale = mNavList[1 + curChild + i].localScale;
            tNewChild++;
        }

        return tNewChild;
    }

    /// <summary>
    /// Parks the waypoint slot behind the one just passed onto the next unused nav point, so the
    /// slots slide along the path like a window. Once the nav points run out, the slot is parked on
    /// the last nav point and deactivated instead. With 11 waypoints, the first call only sets
    /// mLastWpt to 0; the second, after child 1 is passed, moves child 0 onto nav child 11, so
    /// mCurNav becomes 12 and mLastWpt becomes 1.
    /// </summary>
    public int IncrWpt()
    {
        mCurWpt++;

        // Wraps one short of mMaxWpt, so with 11 waypoints mCurWpt runs from 0 to 9. The value is
        // only returned.
        if (mCurWpt >= mMaxWpt - 1)
        {
            mCurWpt = 0;
        }

        if (mLastWpt == -1)
        {
            mLastWpt++;
            return mCurWpt;
        }

        if (mCurNav < mMaxNavPts)
        {
            mWptList[1 + mLastWpt].position = mNavList[1 + mCurNav].position;
            mWptList[1 + mLastWpt].rotation = mNavList[1 + mCurNav].rotation;
            mWptList[1 + mLastWpt].localScale = mNavList[1 + mCurNav].localScale;
            mCurNav++;
        }
        else
        {
            // mNavList[mMaxNavPts] is the last nav child, given the offset of 1 for the group's
            // own transform.
            mWptList[1 + mLastWpt].position = mNavList[mMaxNavPts].position;
            mWptList[1 + mLastWpt].rotation = mNavList[mMaxNavPts].rotation;
            mWptList[1 + mLastWpt].localScale = mNavList[mMaxNavPts].localScale;
            mWptList[1 + mLastWpt].gameObject.SetActive(false);

            // The whole group is hidden and objective 1 met only when the waypoint just passed,
            // the slot after the one being parked, equals mWptRemainder.
            if ((1 + mLastWpt) % mMaxWpt == mWptRemainder)
            {
                StopScript(mScriptWaypoints);
                mWptGroup.SetActive(false);
                mObjective1 = true;
            }
        }

        // Wraps to 0 after slot mMaxWpt - 1, matching the order in which WaypointHighlighter walks
        // the children.
        mLastWpt++;

        if (mLastWpt >= mMaxWpt)
        {
            mLastWpt = 0;
        }

        return mCurWpt;
    }

    /// <summary>
    /// Leaving any zone marks the player airborne. The zone is not checked, and the flag stays set
    /// until StartRestart.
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
    /// RUNNING phase; otherwise the stop is ignored.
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
}
