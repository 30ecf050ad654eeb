/*
 * Runs a precision-flight mission in which a small group of waypoint objects leapfrogs along a
 * longer chain of nav points, then ends with a landing. StartRestart copies the first nav points
 * onto the waypoints, MainScript steps through the mission phases, and WaypointHighlighter marks
 * which waypoint is current. ResetWpts restarts the highlighter after every lap.
 * HandlePlayerHitCheckpoint sets a per-waypoint flag that the highlighter waits on, scores the lap
 * when the last waypoint is hit, and calls IncrWpt. IncrWpt moves the waypoint passed one step
 * earlier onto the next nav point until the nav points run out, which completes the course. The
 * exit-zone and stop-zone handlers latch takeoff and landing for MainScript.
 */
using UnityEngine;
public class Mission9904 : MissionBase
{
    [Header("Mission Objects")]
    public GameObject mWptGroup;
    public GameObject mNavGroup;

    public GameObject mInGameText1;
    public GameObject mInGameText2;
    public GameObject mInGameText3;

    /// <summary>
    /// Both arrays come from GetComponentsInChildren, which puts the group's own transform at index
    /// 0, so child i of a group sits at index 1 + i everywhere in this class.
    /// </summary>
    Transform[] mNavList;
    Transform[] mWptList;

    /// <summary>
    /// One flag per waypoint child 0 to 10. HandlePlayerHitCheckpoint sets them, ResetWpts clears
    /// them, and WaypointHighlighter waits on them in order A to K.
    /// </summary>
    bool mWaypointAHit;
    bool mWaypointBHit;
    bool mWaypointCHit;
    bool mWaypointDHit;
    bool mWaypointEHit;
    bool mWaypointFHit;
    bool mWaypointGHit;
    bool mWaypointHHit;
    bool mWaypointIHit;
    bool mWaypointJHit;
    bool mWaypointKHit;

    /// <summary>
    /// mCurNav is the next nav child to copy onto a waypoint. mMaxWpt and mMaxNavPts are the child
    /// counts taken in StartRestart, and mCurWpt cycles inside IncrWpt.
    /// </summary>
    int mCurWpt;
    int mCurNav;
    int mMaxWpt;
    int mMaxNavPts;
    int mWptRemainder;

    /// <summary>
    /// Per-lap counts of checkpoint hits reported with hitCenter and with hitOrient set. They count
    /// every hit, including repeats and hits out of order.
    /// </summary>
    int mTallyCenter;
    int mTallyRot;

    /// <summary>
    /// Mission elapsed times at the hits on waypoint A and waypoint K; their difference is the lap
    /// time checked for bonus stars.
    /// </summary>
    float mTallyTimerStart;
    float mTallyTimerEnd;

    bool mObjective1;
    bool mObjective2;
    bool mObjective3;
    bool mObjective4;
    /// <summary>
    /// mWptRecycle counts finished laps. mLastWpt is the waypoint slot IncrWpt moves next, where -1
    /// means the next call only arms it.
    /// </summary>
    int mWptRecycle;
    int mLastWpt = -1;

    /// <summary>
    /// Latched by the zone handlers: mAirborne on the first zone exit, mLandAtAirfield on a later
    /// stop while the mission is running.
    /// </summary>
    bool mAirborne;
    bool mLandAtAirfield;

    /// <summary>
    /// Handle of the current WaypointHighlighter, kept so ResetWpts and IncrWpt can stop it.
    /// </summary>
    Coroutine mScriptWaypoints;

    //----------------------------------------------------

    public override void Initialize()
    {
        base.Initialize();
    }

    //----------------------------------------------------

    public override void StartRestart()
    {
        base.StartRestart();

        // The nav list includes inactive children; the waypoint list holds only active ones.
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
        mLastWpt = -1;

        mObjective1 = false;
        mObjective2 = false;
        mObjective3 = false;
        mObjective4 = false;

        mAirborne = false;
        mLandAtAirfield = false;

        mMaxWpt = mWptGroup.transform.childCount;
        mMaxNavPts = mNavGroup.transform.childCount;
        // Modulo. For example, 44 nav points over 11 waypoints gives 10, the waypoint that holds
        // the last nav point. A waypoint group with no children divides by zero.
        mWptRemainder = (mMaxNavPts - 1) % mMaxWpt;
        // With 11 waypoints and 44 nav points, this copies nav children 0 to 10 onto waypoint
        // children 0 to 10 and leaves mCurNav at 11. With fewer nav points than waypoints, nothing
        // is copied and mCurNav stays 0.
        mCurNav = SetWptGroup(mWptGroup, mNavGroup, mCurNav);


        // Only child 0 starts highlighted. Children 0 to 10 are addressed directly by index, so
        // the waypoint group needs at least eleven children.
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

    //----------------------------------------------------

    public override System.Collections.IEnumerator MainScript()
    {
        // The highlighter starts before the pre-mission menu but can advance only once checkpoints
        // report hits.
        mScriptWaypoints = StartScript(WaypointHighlighter());

        ActivateCamera("CamPreMission");

        yield return new WaitForSeconds(1.0f);
        ActivateMenuPreMission();

        yield return WaitForTapOrTime(10.0f);

        SetMissionPhase(PHASE.RUNNING);
        ActivateMenuGameRunning();
        ShowGameplayHud(true);
        ActivateCamera("CamPlayer");
        EnablePlayerInput(true);
        EnableAircraftPhysics();
        ResetTimer();
        StartStopwatch();

        MissionMessage("Complete Precision Flight Path");

        yield return new WaitForSeconds(5.0f);

        // IncrWpt sets mObjective1 once the final nav point has been reached and the waypoint
        // group is hidden.
        while (!mObjective1)
        {
            yield return null;
        }

        MissionMessage("Precision flight complete. Land at airbase.");

        // mLandAtAirfield is latched. A stop in a zone made earlier in the running phase, after
        // takeoff, already satisfies this wait.
        while (!mLandAtAirfield)
        {
            yield return null;
        }

        MissionMessage("Nice Landing! You have completed your precision flight.");
        GotStar1();

        yield return new WaitForSeconds(2.0f);
        // Stars 2 to 4 may already have been granted during laps; here they are granted again from
        // the objective flags after the switch to the post phase.
        SetMissionPhase(PHASE.POST);
        GotStar1();
        if (mObjective2) { GotStar2(); };
        if (mObjective3) { GotStar3(); };
        if (mObjective4) { GotStar4(); };
        ShowGameplayHud(false);
        ActivateCamera("CamPostMission");
        yield return new WaitForSeconds(2.0f);
        ActivateCamera("CamBeautyShot");
        ActivateMenuResults();

    }

    /// <summary>
    /// Walks the highlight along children 0 to 10 one waypoint at a time and calls IncrWpt after
    /// each of A to J. HandlePlayerHitCheckpoint handles the hit on K and then restarts this
    /// coroutine through ResetWpts. A flag that is already set when its loop is reached passes
    /// without waiting a frame.
    /// </summary>
    public System.Collections.IEnumerator WaypointHighlighter()
    {
        while (!mWaypointAHit)
        {
            yield return null;
        }
        SetCheckpointNormal(mWptGroup.transform.GetChild(0).gameObject);
        SetCheckpointCurrent(mWptGroup.transform.GetChild(1).gameObject);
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

    //----------------------------------------------------

    public override void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient)
    {
        // Tallies rise on any checkpoint hit, so hitting the same waypoint twice can push
        // mTallyCenter past 11 and miss the exact-count bonus check.
        if (hitCenter) { mTallyCenter++; }
        if (hitOrient) { mTallyRot++; }

        // Each checkpoint is matched by child index. A hit on A also restarts the lap timer, so
        // only the last hit on A before K counts.
        if (checkpoint == mWptGroup.transform.GetChild(0).gameObject)
        {
            mWaypointAHit = true;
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

        // A hit on K closes the lap, timed from the last hit on A.
        if (checkpoint == mWptGroup.transform.GetChild(10).gameObject)
        {
            mWaypointKHit = true;
            mTallyTimerEnd = GetMissionElapsedTime();
            float tDelta = mTallyTimerEnd - mTallyTimerStart;

            // A bonus needs exactly 11 center hits, more than four oriented hits and under 20
            // seconds. Laps 0, 2 and 5 (the first, third and sixth) are checked for stars 2, 3 and
            // 4. Example: on lap 0, 11 center hits, 5 oriented hits and 18.5 s earn star 2.
            if ((mWptRecycle ==0) && (mTallyCenter == 11) && (mTallyRot > 4) && (tDelta < 20f))
            {
                mObjective2 = true;
                GotStar2();
            }

            if ((mWptRecycle == 2) && (mTallyCenter == 11) && (mTallyRot > 4) && (tDelta < 20f))
            {
                mObjective3 = true;
                GotStar3();
            }

            if ((mWptRecycle == 5) && (mTallyCenter == 11) && (mTallyRot > 4) && (tDelta < 20f))
            {
                mObjective4 = true;
                GotStar4();
            }

            // Each in-game text is hidden when its lap ends, whether or not that lap earned its
            // bonus.
            if (mInGameText1 != null)
            {
                if (mWptRecycle == 0)
                {
                    mInGameText1.SetActive(false);
                }

            }

            if (mInGameText2 != null)
            {
                if (mWptRecycle == 2)
                {
                    mInGameText2.SetActive(false);
                }
            }

            if (mInGameText3 != null)
            {
                if (mWptRecycle == 5)
                {
                    mInGameText3.SetActive(false);
                }

            }

            // IncrWpt moves the waypoint passed before K. ResetWpts then clears the lap state and
            // starts the next lap from A.
            IncrWpt();
            ResetWpts();
        }
    }

    //----------------------------------------------------

    public void ResetWpts()
    {
        // Stopping the old coroutine first keeps two highlighters from running against the same
        // flags.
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
        mTallyTimerStart = 0.0f;
        mTallyTimerEnd = 0.0f;
        // Only this line advances the lap count that the bonus checks compare against.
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
    /// Copies consecutive nav children, starting at nav child curChild, onto waypoint children 0
    /// upward, and returns the index after the last one copied. If the nav group lacks enough
    /// children past curChild, nothing is copied and curChild comes back unchanged. For example,
    /// curChild 40 with 11 waypoints and 44 nav points returns 40.
    /// </summary>
    public int SetWptGroup(GameObject wptGroup, GameObject navGroup, int curChild)
    {
        int newChild = curChild;

        if( (curChild+ wptGroup.transform.childCount) > navGroup.transform.childCount)
        {
            return newChild;
        }

        for (int i = 0; i < wptGroup.transform.childCount; i++)
        {
            mWptList[1 + i].position = mNavList[1 + curChild + i].position;
            mWptList[1 + i].rotation = mNavList[1 + curChild + i].rotation;
            mWptList[1 + i].localScale = mNavList[1 + curChild + i].localScale;
            newChild++;
        }

        return newChild;
    }

    /// <summary>
    /// Moves waypoint slot mLastWpt onto nav child mCurNav and advances both, so each waypoint
    /// jumps ahead once the player has passed the one after it. The very first call only sets
    /// mLastWpt to 0. Trace with 11 waypoints and 44 nav points: hitting B moves child 0 to nav 11,
    /// hitting C moves child 1 to nav 12, and so on. Returns mCurWpt.
    /// </summary>
    public int IncrWpt()
    {
        mCurWpt++;

        // mCurWpt wraps at mMaxWpt - 1, so with 11 waypoints it runs 0 to 9.
        if (mCurWpt >= (mMaxWpt-1))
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
            // With the nav points used up, the slot is placed on the last nav child (list index
            // mMaxNavPts) and deactivated.
            mWptList[1 + mLastWpt].position = mNavList[mMaxNavPts].position;
            mWptList[1 + mLastWpt].rotation = mNavList[mMaxNavPts].rotation;
            mWptList[1 + mLastWpt].localScale = mNavList[mMaxNavPts].localScale;
            mWptList[1 + mLastWpt].gameObject.SetActive(false);

            // The course ends when the waypoint just passed, the slot after the one being parked,
            // holds the final nav point, e.g. child 10 for 44 nav points over 11 waypoints.
            if ((1 + mLastWpt) % mMaxWpt == mWptRemainder)
            {
                StopScript(mScriptWaypoints);
                mWptGroup.SetActive(false);
                mObjective1 = true;
            }
        }

        // mLastWpt wraps at mMaxWpt, so slots move in the order 0 to 10 and then start again.
        mLastWpt++;

        if (mLastWpt >= mMaxWpt)
        {
            mLastWpt = 0;
        }

        return mCurWpt;

    }
    

    //----------------------------------------------------

    public override void HandlePlayerExitZone(GameObject player, GameObject zone)
    {
        base.HandlePlayerExitZone(player, zone);
        // Only the first zone exit counts as takeoff.
        if (mAirborne) { return; }

        if (!mAirborne)
        {
            mAirborne = true;
        }
    }

    //----------------------------------------------------

    public override void HandlePlayerStopZone(GameObject zone, GameObject player)
    {

        // A stop before any zone exit, or outside the running phase, is ignored.
        if (!mAirborne)
        {
            return;
        }

        if (mPhase != PHASE.RUNNING) { return; }
        mLandAtAirfield = true;
    }
}
