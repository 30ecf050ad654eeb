/*
 * Runs one mission as a Unity component and serves as the base that concrete missions extend. On
 * Start it subscribes a private wrapper for each mission message, resets timers and scoring state,
 * then starts the subclass's MainScript coroutine. Update counts down the scramble chain window
 * and the mission timer, and sends MsgTimerExpired when the mission timer runs out. Each private
 * wrapper unpacks the message data and calls a virtual Handle method, which subclasses override to
 * define the mission's rules. Shutdown stops the tracked scripts and removes every subscription;
 * the fail and results menus call it before they replace the HUD. Most other helpers forward to
 * the HUD menu (mMgr) or to GameLogic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using eV;
using com.ootii.Messages;

[DisallowMultipleComponent]
public class MissionBase : MonoBehaviour {
    /// <summary>
    /// Spawn points for the player aircraft. FindNearestStartPoint reads element 0 before
    /// searching, so it needs at least one entry. GetRandomStartPoint returns null when the array
    /// is null.
    /// </summary>
    public AircraftStartPoint[] mStartPoints;
    
    /// <summary>
    /// HUD menu, assigned by ActivateMenuGameRunning. The message helpers skip their call while it
    /// is null, but the HUD, clock, pointer and help helpers use it without a check, so those must
    /// run only after that menu is active.
    /// </summary>
    [HideInInspector] public MenuGameRunning mMgr;

    /// <summary>
    /// Mission length in seconds, set by SetTime. StartRestart copies it into mMissionTimer; at 0
    /// there is no countdown, because Update only decrements a positive timer.
    /// </summary>
    [DisplayOnly] public float              mMissionTime;

    /// <summary>
    /// Filled lazily in Update. The crash, damage, checkpoint and scramble handlers use it without
    /// a null check.
    /// </summary>
    [HideInInspector] public PlayerStat     mPlayerStat;

    /// <summary>
    /// Start sets UNINITIALIZED and StartRestart sets RUNNING. Update tests only for RUNNING.
    /// </summary>
    private STATE mState;
    /// <summary>
    /// Remaining mission time. It is counted down only while positive, so MsgTimerExpired is sent
    /// on the single frame that crosses zero.
    /// </summary>
    private float mMissionTimer;
    protected GameLogic mGame;
    protected PHASE mPhase;
    /// <summary>
    /// Handles started through StartScript, so StopAllScripts and Shutdown can stop them.
    /// Coroutines started directly with StartCoroutine, such as the WaitAndShow helpers, are not
    /// added to this list.
    /// </summary>
    private List<Coroutine> mCoroutines = new List<Coroutine>();
    /// <summary>
    /// Counted down in Update. StallWarning shows only when it is below zero and then resets it to
    /// WARNTIME, so at most one stall or altitude warning appears per 2 s of game time.
    /// </summary>
    private float mWarnTimer = WARNTIME;                        // Only warn every N seconds
    private const float WARNTIME = 2f;
    /// <summary>
    /// Terrain and Water layers, built in Start. ObjectInView's occlusion linecast tests only
    /// against these layers.
    /// </summary>
    private int mTerMask;

    /// <summary>
    /// Besides its name, StandardEndOfMissionSequence compares airspeed against this value to
    /// choose the post-mission camera.
    /// </summary>
    protected const float PRE_MISSION_DELAY = 10f;
    protected const float STAR_AWARD_DELAY = 3.15f;
    protected const float MIN_MESSAGE_DELAY = 6f;

    /// <summary>
    /// Guards Shutdown so it runs once per Initialize. A fail menu followed by OnDestroy therefore
    /// removes the handlers and calls EndChecking only once.
    /// </summary>
    private bool mInitialized = false;
    /// <summary>
    /// Length in seconds of the scramble chain window. At 0 or below, HandleScramblePoints scores
    /// points flat with no multiplier.
    /// </summary>
    protected float mChainTimeInterval;
    /// <summary>
    /// Amount added to mChainMultiplier for each hit scored while the chain window is still open.
    /// </summary>
    protected float mChainMultiplierInterval;
    /// <summary>
    /// Time left in the current chain window. Update counts it down and drives the scramble clock
    /// on the HUD.
    /// </summary>
    protected float mChainTimer;
    /// <summary>
    /// Seconds removed from the window for each step past the first in a chain.
    /// </summary>
    protected float mChainReduction;
    /// <summary>
    /// Number of hits in the current chain. It restarts at 1 when a hit lands after the window has
    /// closed.
    /// </summary>
    protected int mCurChain;

    /// <summary>
    /// Until GameLogic reports ready, Update returns early, so no timers or stats advance.
    /// </summary>
    public bool MissionReady { get { return mGame.MissionReady; } }

    /// <summary>
    /// EnablePlayAreaTests sets these two flags together. When false, zone exits, damage and crash
    /// messages are ignored.
    /// </summary>
    protected bool mPlayAreaTestsEnabled = true;
    protected bool mCanCrashAircraft = true;
    
    protected float mChainMultiplier = 1f;

    /// <summary>
    /// Colors for subclasses to use. Each one has 0.5 alpha.
    /// </summary>
    protected Color CLR_ENEMY = new Color(0.95f, 0.06f, 0.06f, 0.5f);
    protected Color CLR_PRIMARY = new Color(1f, 1f, 0f, 0.5f);
    protected Color CLR_FRIEND = new Color(0f, 1f, 0f, 0.5f);
    protected Color CLR_NEUTRAL = new Color(0.95f, 0.64f, 0.06f, 0.5f);
    protected Color CLR_CHECKPOINT = new Color(0f, 1f, 0f, 0.5f);
    protected Color CLR_FINAL_CHECKPOINT = new Color(0f, 1f, 0f, 0.5f);
    protected Vector3 FINAL_CHECKPOINT_OFFSET = new Vector3(0f, 400f, 0f);
    
    /// <summary>
    /// Every later step reads mGame, so a GameLogic must exist in the scene before this component
    /// wakes.
    /// </summary>
    public void Awake() {
        mGame = FindObjectOfType<GameLogic>();
        
        mInitialized = false;
    }
    /// <summary>
    /// Initialize runs before MainScript is started. This way handlers are subscribed and
    /// StartRestart has reset state (mState RUNNING, chain values zeroed) before the script's first
    /// step. Chain or time settings that the script applies therefore survive.
    /// </summary>
    public void Start() {
        mState = STATE.UNINITIALIZED;
        mTerMask = LayerMask.GetMask("Terrain", "Water");

        Initialize();

        StartScript(MainScript());

        // Paired with EndChecking in Shutdown.
        StatManager.Instance.BeginCheckingForAchievements();
    }
    /// <summary>
    /// Shutdown does nothing if it has already run, but NullPlayerAircraft is still called.
    /// </summary>
    private void OnDestroy() {
        Shutdown();
        mGame.NullPlayerAircraft();
    }
    public virtual void Update() {
        // hmm, one time init....
        if (mPlayerStat == null) {
            // Searched every frame until a PlayerStat is found.
            mPlayerStat = FindObjectOfType<PlayerStat>();
        }

        // mission isn't ready yet
        if (MissionReady == false) {
            return;
        }

        if (mState == STATE.RUNNING) {
            // Chain countdown. Example: timer 0.01 with delta 0.02 gives -0.01, which is clamped
            // to 0; the clock is hidden and the method returns. That frame's flight time and
            // mission timer updates are skipped.
            if (mChainTimer > 0f) {
                mChainTimer -= EvTime.deltaGameTime;
                if (mChainTimer <= 0f) {
                    mChainTimer = 0f;
                    mMgr.SetHudChainTimer(mChainTimer, mChainTimeInterval);
                    mMgr.ShowScrambleClock(false);
                    return;
                }
                else {
                    mMgr.ShowScrambleClock(true);
                    mMgr.SetHudChainTimer(mChainTimer, mChainTimeInterval);
                    mMgr.SetHudChain(mCurChain);
                }
            }

            // Assumes a player aircraft exists once the mission is ready. Time is accumulated only
            // while it is airborne.
            if (mGame.PlayerAircraft.OnGround == false) {
                mPlayerStat.AddTimeFlown(EvTime.deltaGameTime);
            }

            // Example: after SetTime(60), the frame that takes the timer to 0 or below sends
            // MsgTimerExpired once. Later frames fail the positive check. The message comes back
            // through _HandleTimerExpired to HandleTimerExpired.
            if (mMissionTimer > 0f) {
                mMissionTimer -= EvTime.deltaGameTime;

                if (mMissionTimer <= 0f) {
                    MsgTimerExpired.Send();
                }
            }
        }

        // Runs whenever the mission is ready, in any mState, so the warning cooldown keeps
        // counting outside RUNNING.
        mWarnTimer -= EvTime.deltaGameTime;
    }
    /// <summary>
    /// Use this instead of StartCoroutine for mission scripts, so that Shutdown can stop them.
    /// </summary>
    protected Coroutine StartScript(IEnumerator scriptFunction) {
        Coroutine co = StartCoroutine(scriptFunction);
        mCoroutines.Add(co);
        return co;
    }
    /// <summary>
    /// A null handle is ignored. Otherwise the handle is removed from tracking and the coroutine is
    /// stopped.
    /// </summary>
    protected void StopScript(Coroutine co) {
        if (co == null) {
            return;
        }

        mCoroutines.Remove(co);
        StopCoroutine(co);
    }
    protected void StopAllScripts() {
        foreach (Coroutine co in mCoroutines) {
            if (co != null) {
                StopCoroutine(co);
            }
        }
        mCoroutines.Clear();
    }

    
    /// <summary>
    /// These message helpers drop the text silently when no HUD menu is active.
    /// </summary>
    protected void MissionMessage(string msg) {
        if (mMgr != null) {
            mMgr.SetHudMessage(msg);
        }
    }
    protected void FlashMessage(string msg) {
        if (mMgr != null) {
            mMgr.FlashMessage(msg);
        }
    }
    protected void FlashWarning(string msg) {
        if (mMgr != null) {
            mMgr.FlashWarning(msg);
        }
    }
    /// <summary>
    /// Throttled by mWarnTimer. Calls made within the cooldown are discarded, not queued.
    /// </summary>
    protected void StallWarning(string msg) {
        if (mMgr != null && mWarnTimer < 0) {
            mMgr.StallWarning(msg);
            mWarnTimer = WARNTIME;
        }
    }
    protected void FlashScore(string msg) {
        if (mMgr != null) {
            mMgr.FlashScore(msg);
        }
    }
    protected void RewardMessage(string msg) {
        if (mMgr != null) {
            mMgr.RewardMessage(msg);
        }
    }
    /// <summary>
    /// Sets both the stored length and the live countdown. The change takes effect at once, and a
    /// later StartRestart restores the same length.
    /// </summary>
    public void SetTime(int seconds) {
        mMissionTime = seconds;
        mMissionTimer = mMissionTime;
    }
    public void SetTimeMultiplier(int v) {
        mGame.SetTimeScale(v);
    }
    /// <summary>
    /// StartRestart zeroes this and the two chain setters below. Values set before Start are lost;
    /// set them from MainScript or later.
    /// </summary>
    public void SetChainTimeInterval(int t) {
        mChainTimeInterval = t;
    }    
    public void SetChainTimeReduction(int t) {
        mChainReduction = t;
    }
    public void SetChainMultiplierInterval(float m) {
        mChainMultiplierInterval = m;
    }

    /// <summary>
    /// Every subscription here has a matching Remove in Shutdown. A new message handler must be
    /// added in both places, or it keeps firing after shutdown.
    /// </summary>
    public virtual void Initialize() {
        MsgPlyrHitChkPt.Add(_OnPlayerHitCkeckpoint);
        MsgTargetScoreHit.Add(_HandleTargetScoreHit);
        MsgTargetFirstHit.Add(_HandleTargetFirstHit);
        MsgTargetHit.Add(_HandleTargetHit);
        MsgTargetDestroyed.Add(_HandleTargetDestroyed);
        MsgTimerExpired.Add(_HandleTimerExpired);
        MsgPlayerCrashed.Add(_HandlePlayerCrashed);
        MsgPlayerDamaged.Add(_HandlePlayerDamaged);
        MsgPlyrEnterZone.Add(_HandlePlayerEnterZone);
        MsgPlyrExitZone.Add(_HandlePlayerExitZone);
        MsgPlyrStopZone.Add(_HandlePlayerStopZone);
        MsgMiscTask.Add(_HandlePlayerSpecialTask);
        MsgTriggerEnter.Add(_HandleTriggerEnter);
        MsgTriggerExit.Add(_HandleTriggerExit);
        MsgPlyrInStall.Add(_HandlePlayerInStall);
        MsgPlyrRcvrStall.Add(_HandlePlayerRecoverStall);
        MsgPlayerMach1.Add(_HandlePlayerAtMach1);
        MsgPlayerMaxAlt.Add(_HandlePlayerAtMaxAlt);
        MsgPlayerRecordAlt.Add(_HandlePlayerAtRecordAlt);
        MsgPlayerRecordRecoverAlt.Add(_HandlePlayerRecoverRecordAlt);
        MsgPlayerRespawn.Add(_HandlePlayerRespawn);
        MsgPlayerPhotograph.Add(_HandlePlayerPhotograph);
        MsgAddScramblePoints.Add(_HandleScramblePoints);

        // Resets timers and chain state after the handlers are hooked, and sets mState to RUNNING.
        StartRestart();

        mInitialized = true;
    }
    public virtual void Shutdown() {
        if (mInitialized == false) {
            return;
        }

        // Stops only the coroutines started through StartScript.
        StopAllScripts();

        StatManager.Instance.EndChecking();

        // unhook message handlers
        MsgPlyrHitChkPt.Remove(_OnPlayerHitCkeckpoint);
        MsgTargetScoreHit.Remove(_HandleTargetScoreHit);
        MsgTargetFirstHit.Remove(_HandleTargetFirstHit);
        MsgTargetHit.Remove(_HandleTargetHit);
        MsgTargetDestroyed.Remove(_HandleTargetDestroyed);
        MsgTimerExpired.Remove(_HandleTimerExpired);
        MsgPlayerCrashed.Remove(_HandlePlayerCrashed);
        MsgPlayerDamaged.Remove(_HandlePlayerDamaged);
        MsgPlyrEnterZone.Remove(_HandlePlayerEnterZone);
        MsgPlyrExitZone.Remove(_HandlePlayerExitZone);
        MsgPlyrStopZone.Remove(_HandlePlayerStopZone);
        MsgMiscTask.Remove(_HandlePlayerSpecialTask);
        MsgTriggerEnter.Remove(_HandleTriggerEnter);
        MsgTriggerExit.Remove(_HandleTriggerExit);
        MsgPlyrInStall.Remove(_HandlePlayerInStall);
        MsgPlyrRcvrStall.Remove(_HandlePlayerRecoverStall);
        MsgPlayerMach1.Remove(_HandlePlayerAtMach1);
        MsgPlayerMaxAlt.Remove(_HandlePlayerAtMaxAlt);
        MsgPlayerRecordAlt.Remove(_HandlePlayerAtRecordAlt);
        MsgPlayerRecordRecoverAlt.Remove(_HandlePlayerRecoverRecordAlt);
        MsgPlayerRespawn.Remove(_HandlePlayerRespawn);
        MsgPlayerPhotograph.Remove(_HandlePlayerPhotograph);
        MsgAddScramblePoints.Remove(_HandleScramblePoints);
        // Runs after the handlers are removed, so messages raised during cleanup no longer reach
        // this mission.
        mGame.CleanupMissionObjects();
        mInitialized = false;
    }

    /// <summary>
    /// Also called from Initialize. It zeroes all chain settings, so scramble scoring is flat until
    /// SetChainTimeInterval is called again.
    /// </summary>
    public virtual void StartRestart() {
        mMissionTimer = mMissionTime;
        mState = STATE.RUNNING;

        mChainMultiplier = 1f;
        mChainTimeInterval = 0f;
        mChainMultiplierInterval = 0f;
        mChainTimer = 0f;
        mCurChain = 0;
    }

    /// <summary>
    /// Subclasses override this with the mission's coroutine. Start runs it through StartScript.
    /// </summary>
    public virtual IEnumerator MainScript() {
        return null;
    }

    /// <summary>
    /// Counts the ring before calling the virtual handler, so the stat updates even when a subclass
    /// ignores the checkpoint.
    /// </summary>
    public void _OnPlayerHitCkeckpoint(IMessage msg) {
        MsgPlayerVsCheckpoint m = (MsgPlayerVsCheckpoint)msg.Data;

        mPlayerStat.IncRingsHit();

        HandlePlayerHitCheckpoint(m.mPlayer, m.mCheckpoint, m.mHitCenter, m.mHitOrient);
    }
    public virtual void HandlePlayerHitCheckpoint(GameObject player, GameObject checkpoint, bool hitCenter, bool hitOrient) { }
    
    /// <summary>
    /// Each private wrapper casts msg.Data to its message class and passes the fields to the
    /// virtual method. Data of any other type throws InvalidCastException.
    /// </summary>
    private void _HandleTargetScoreHit(IMessage msg) {
        MsgTargetScoreHit m = (MsgTargetScoreHit)msg.Data;

        HandleTargetScoreHit(m.mTarget, m.mOwner, m.mProjectileType);
    }
    public virtual void HandleTargetScoreHit(GameObject target, GameObject player, ProjectileBase.TYPE type) { }
    
    private void _HandleTargetFirstHit(IMessage msg) {
        MsgTargetFirstHit m = (MsgTargetFirstHit)msg.Data;

        HandleTargetFirstHit(m.mTarget, m.mOwner, m.mProjectileType);
    }
    public virtual void HandleTargetFirstHit(GameObject target, GameObject player, ProjectileBase.TYPE type) { }
    
    private void _HandleTargetHit(IMessage msg) {
        MsgTargetHit m = (MsgTargetHit)msg.Data;

        HandleTargetHit(m.mTargetHit, m.mDamageDone, m.mProjectileOwner, m.mProjectile, m.mProjectileType);
    }
    public virtual void HandleTargetHit(GameObject targetHit, float damageDone, GameObject projectileOwner, GameObject projectile, ProjectileBase.TYPE projectileType) { }

    /// <summary>
    /// The subclass handler runs first. Category stats are then counted only if PlayerStat has been
    /// found.
    /// </summary>
    private void _HandleTargetDestroyed(IMessage msg) {
        MsgTargetDestroyed m = (MsgTargetDestroyed)msg.Data;
        
        HandleTargetDestroyed(m.mTarget, m.mOwner, m.mProjectileType);

        if (mPlayerStat != null) {
            // The tests are independent, so one target can count in several categories.
            if (m.mTarget.Is(Classify.C.AIR)) {
                mPlayerStat.IncAirTargetDestroyed();
            }
            if (m.mTarget.Is(Classify.C.LAND)) {
                mPlayerStat.IncLandTargetDestroyed();
            }
            if (m.mTarget.Is(Classify.C.SEA)) {
                mPlayerStat.IncSeaTargetDestroyed();
            }
            if (m.mTarget.Is(Classify.C.AIR | Classify.C.ANIMAL)) {
                mPlayerStat.IncBirdsKilled();
            }
        }
    }
    public virtual void HandleTargetDestroyed(GameObject target, GameObject owner, ProjectileBase.TYPE type) { }

    /// <summary>
    /// Gated by mCanCrashAircraft. Damage at or below zero counts as shot down before the subclass
    /// decides the outcome.
    /// </summary>
    private void _HandlePlayerDamaged(IMessage msg) {
        if (mCanCrashAircraft == false) {
            return;
        }

        MsgPlayerDamaged m = (MsgPlayerDamaged)msg.Data;

        if (m.mDamage <= 0f) {
            mPlayerStat.IncShotDown();
        }

        HandlePlayerDamaged(m.mDamage);
    }
    /// <summary>
    /// By default any value at or below zero fails the mission with HEALTHZERO.
    /// </summary>
    public virtual void HandlePlayerDamaged(float damage) {
        if (damage <= 0f) {
            ActivateMenuFailed(MenuFail.FAIL_STATE.HEALTHZERO);
        }
    }
    private void _HandlePlayerCrashed(IMessage msg) {
        if (mCanCrashAircraft == false) {
            return;
        }

        MsgPlayerCrashed m = (MsgPlayerCrashed)msg.Data;
        // Counted before the virtual call, so overrides cannot skip the stat.
        mPlayerStat.IncGroundCrashes();

        HandlePlayerCrashed(m.mOther);
    }
    /// <summary>
    /// The aircraft's crash state picks the failure reason: BELLYLAND, or CRASHED for every other
    /// state.
    /// </summary>
    public virtual void HandlePlayerCrashed(GameObject other) {
        if (mGame.PlayerAircraft.GetCrashState == AircraftBase.CrashState.BELLYLAND) {
            ActivateMenuFailed(MenuFail.FAIL_STATE.BELLYLAND);
        }
        else {
            ActivateMenuFailed(MenuFail.FAIL_STATE.CRASHED);
        }
    }
    private void _HandleTimerExpired(IMessage msg) {
        HandleTimerExpired();
    }
    private void _HandlePlayerEnterZone(IMessage msg) {
        MsgPlyrEnterZone m = (MsgPlyrEnterZone)msg.Data;
        HandlePlayerEnterZone(m.mPlayer, m.mZone);
    }
    /// <summary>
    /// Zones are matched by GameObject name, so renaming the PlayArea object breaks this check.
    /// </summary>
    public virtual void HandlePlayerEnterZone(GameObject player, GameObject zone) {
        if (zone.name == "PlayArea") {
            ActivatePlayAreaWarning(false);
        }
    }
    /// <summary>
    /// Checks the flag before unpacking, and the virtual method checks it again, so direct calls
    /// also respect it.
    /// </summary>
    private void _HandlePlayerExitZone(IMessage msg) {
        if (mPlayAreaTestsEnabled == false) {
            return;
        }
        MsgPlyrExitZone m = (MsgPlyrExitZone)msg.Data;
        HandlePlayerExitZone(m.mPlayer, m.mZone);
    }
    public virtual void HandlePlayerExitZone(GameObject player, GameObject zone) {
        if (mPlayAreaTestsEnabled) {
            if (zone.name == "PlayArea") {
                ActivatePlayAreaWarning(true);
            }
            // ActivateMenuFailed runs Shutdown first. Messages raised after that point, including
            // those from SelfDestruct, no longer reach this mission's handlers.
            if (zone.name == "LegalArea") {
                ActivateMenuFailed(MenuFail.FAIL_STATE.OUTOFBOUNDS);
                mGame.PlayerAircraft.SelfDestruct();
            }
        }
    }
    private void _HandlePlayerStopZone(IMessage msg) {
        MsgPlyrStopZone m = (MsgPlyrStopZone)msg.Data;
        HandlePlayerStopZone(m.mZone, m.mPlayer);
    }
    public virtual void HandlePlayerStopZone(GameObject zone, GameObject player) {
        // mPhase starts as PRE, the enum's first value. Phase-guarded handlers like this ignore
        // events until a subclass calls SetMissionPhase(PHASE.RUNNING).
        if (mPhase != PHASE.RUNNING) {
            return;
        }
    }
    private void _HandlePlayerSpecialTask(IMessage msg) {
        HandlePlayerSpecialTask();
    }
    public virtual void HandlePlayerSpecialTask() {
        if (mPhase != PHASE.RUNNING) {
            return;
        }
    }
    private void _HandleTriggerEnter(IMessage msg) {
        MsgTriggerEnter m = (MsgTriggerEnter)msg.Data;

        HandleTriggerEnter(m.mTrigger, m.mObject);
    }
    public virtual void HandleTriggerEnter(GameObject trigger, GameObject obj) {
    }
    private void _HandleTriggerExit(IMessage msg) {
        MsgTriggerExit m = (MsgTriggerExit)msg.Data;

        HandleTriggerExit(m.mTrigger, m.mObject);
    }
    public virtual void HandleTriggerExit(GameObject trigger, GameObject obj) {
    }
    private void _HandlePlayerInStall(IMessage msg) {
        HandlePlayerInStall();
    }
    public virtual void HandlePlayerInStall() {
        if (mPhase != PHASE.RUNNING) {
            return;
        }

        // Shares the throttle with the altitude warning.
        StallWarning("STALL!");
    }
    private void _HandlePlayerRecoverStall(IMessage msg) {
        HandlePlayerRecoverStall();
    }
    public virtual void HandlePlayerRecoverStall() {
        if (mPhase != PHASE.RUNNING) {
            return;
        }
    }
    private void _HandlePlayerAtMach1(IMessage msg) {
        HandlePlayerAtMach1();
    }
    public virtual void HandlePlayerAtMach1() {
        if (mPhase != PHASE.RUNNING) {
            return;
        }
    }
    private void _HandlePlayerAtMaxAlt(IMessage msg) {
        HandlePlayerAtMaxAlt();
    }
    public virtual void HandlePlayerAtMaxAlt() {
        if (mPhase != PHASE.RUNNING) {
            return;
        }

        // Uses the same cooldown as the stall warning, so this one is suppressed within 2 s of a
        // STALL warning.
        StallWarning("MAX ALTITUDE!");
    }
    private void _HandlePlayerAtRecordAlt(IMessage msg) {
        HandlePlayerAtRecordAlt();
    }
    public virtual void HandlePlayerAtRecordAlt() {
        if (mPhase != PHASE.RUNNING) {
            return;
        }
    }
    private void _HandlePlayerRecoverRecordAlt(IMessage msg) {
        HandlePlayerRecoverRecordAlt();
    }
    public virtual void HandlePlayerRecoverRecordAlt() {
        if (mPhase != PHASE.RUNNING) {
            return;
        }
    }
    private void _HandlePlayerRespawn(IMessage msg) {
        HandlePlayerRespawn();
    }
    private void _HandlePlayerPhotograph(IMessage msg) {
        // Fires the HUD shutter before the subclass handles the photo. This needs an active HUD
        // menu.
        mMgr.TriggerShutter();
        HandlePlayerPhotograph();
    }
    public virtual void HandlePlayerPhotograph() { }
    private void _HandleScramblePoints(IMessage msg) {
        MsgAddScramblePoints m = msg.Data as MsgAddScramblePoints;

        // Zero or negative point values are ignored.
        if (m.mPoints > 0) {
            HandleScramblePoints(m.mPoints);
        }
    }
    /// <summary>
    /// With chaining on, scoring works like this. Example: interval 5, multiplier step 0.5,
    /// reduction 1. The first hit of 100 gives multiplier 1, chain 1, 100 points, and a 5 s window.
    /// A hit inside the window gives multiplier 1.5, chain 2, 150 points, and a 4 s window. A third
    /// gives multiplier 2, chain 3, and 3 s. At chain 6 the window is 0, so the next hit starts a
    /// new chain.
    /// </summary>
    public virtual void HandleScramblePoints(int points) {
        if (mChainTimeInterval <= 0) {
            mPlayerStat.IncScramblePoints(points);
            FlashScore("" + points);
        }
        else {
            if (mChainTimer > 0f) {
                mChainMultiplier += mChainMultiplierInterval;
                mCurChain++;
            }
            else {
                mChainMultiplier = 1f;
                mCurChain = 1;
            }
            // Rounds up. For example, 7 points at multiplier 1.5 gives 10.5, which scores 11.
            mPlayerStat.IncScramblePoints((int)Mathf.Ceil(points * mChainMultiplier));

            // Shares the current multiplier through a static field on ScoreBlip.
            ScoreBlip.gMultiplier = mChainMultiplier;
            FlashScore("" + points + " x" + mChainMultiplier);

            // The window shrinks by mChainReduction for each hit after the first, and is clamped
            // so it never goes negative.
            float reduction = mChainTimeInterval - (mChainReduction * (mCurChain - 1));
            if (reduction < 0) {
                reduction = 0;
            }
            mChainTimer = reduction;
            // Update refreshes the clock only while the timer is positive, so a zero-length window
            // has to hide the clock here.
            if (mChainTimer <= 0f) {
                mChainTimer = 0f;
                mMgr.SetHudChainTimer(mChainTimer, mChainTimeInterval);
                mMgr.ShowScrambleClock(false);
            }
        }
    }

    public virtual void HandlePlayerRespawn() {
    }
    public virtual void HandleTimerExpired() {
    }

    // start stuff
    protected void SetPreviewCamera() {
    }
    /// <summary>
    /// GameObject.Find returns only active objects. An object disabled by name cannot later be
    /// found by EnableObject(string), so keep a reference and use the GameObject overload instead.
    /// </summary>
    protected void DisableObject(string name) {
        GameObject go = GameObject.Find(name);
        if (go != null)
            go.SetActive(false);
    }
    protected void DisableObject(GameObject go) {
        if (go != null)
            go.SetActive(false);
    }
    protected void EnableObject(string name) {
        GameObject go = GameObject.Find(name);
        if (go != null)
            go.SetActive(true);
    }
    protected void EnableObject(GameObject go) {
        if (go != null)
            go.SetActive(true);
    }
    protected void SetMissionPhase(PHASE phase) {
        mPhase = phase;
    }
    /// <summary>
    /// "CamPlayer" hands control back to the camera director. Any other name switches cameras
    /// immediately and turns the director off, so the director does not override the chosen camera.
    /// </summary>
    protected void ActivateCamera(string name) {
        if (name == "CamPlayer") {
            mGame.CameraDirectorEnable(true);
        }
        else {
            CameraManager.instance.Activate(name, CameraManager.Transition.IMMEDIATE);

            mGame.CameraDirectorEnable(false);
        }
    }
    protected void ActivatePlayAreaWarning(bool flag) {
        if (mMgr != null) {
            mMgr.ShowPlayAreaWarning(flag);
        }
    }
    protected void ActivateMenuPreMission() { }
    /// <summary>
    /// Replaces the top menu with the running HUD and stores it in mMgr. The stored menu must be
    /// assigned before the HUD calls below. The gameplay HUD starts hidden, the direction pointer
    /// is shown, and the message line is cleared.
    /// </summary>
    protected void ActivateMenuGameRunning() {
        MenuManager.Instance.Pop();
        MenuRoot menu = MenuManager.Instance.Push("MenuGameRunning");
        mMgr = menu.Menu as MenuGameRunning;
        mMgr.ShowScrambleClock(false);

        ShowGameplayHud(false);
        DirectionPointerShow(true);
        MissionMessage(string.Empty);
    }
    /// <summary>
    /// Shuts the mission down before swapping menus, so no further mission messages are handled
    /// while the fail screen is up.
    /// </summary>
    protected void ActivateMenuFailed(MenuFail.FAIL_STATE reason) {
        Shutdown();

        MenuManager.Instance.Pop();
        MenuRoot mr = MenuManager.Instance.Push("MenuFail");
        if (mr != null) {
            MenuFail fail = mr.Menu as MenuFail;
            fail.SetFailState(reason);
        }
    }
    protected void ActivateMenuResults() {
        Shutdown();

        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuMissionResults");
    }
    /// <summary>
    /// Returns early if the results screen is already on top, so repeated calls do not shut down or
    /// push twice.
    /// </summary>
    protected void ActivateScrambleResults() {
        if (MenuManager.Instance.Top().name == "MenuScrambleResults") {
            return;
        }

        Shutdown();
        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuScrambleResults");
    }
    /// <summary>
    /// From here the HUD helpers call mMgr without a null check.
    /// </summary>
    protected void ShowGameplayHud(bool flag) {
        mMgr.ShowGameplayHud(flag, true);
    }
    protected void DirectionPointerShow(bool flag) {
        mMgr.DirectionPointerShow(flag);
    }
    /// <summary>
    /// The DirectionPointer helpers ignore a null target and pass its transform to the HUD.
    /// </summary>
    protected void DirectionPointerSet(GameObject o) {
        if (o == null) {
            return;
        }

        mMgr.DirectionPointerSet(o.transform);
    }
    protected void DirectionPointerSet(GameObject o, Color c) {
        if (o == null) {
            return;
        }

        mMgr.DirectionPointerSet(o.transform, c);
    }
    protected void DirectionPointerSet(GameObject o, Color c, Vector3 v) {
        if (o == null) {
            return;
        }

        mMgr.DirectionPointerSet(o.transform, c, v);
    }
    protected void DirectionPointerAdd(GameObject o) {
        if (o == null) {
            return;
        }

        mMgr.DirectionPointerAdd(o.transform);
    }
    protected void DirectionPointerAdd(GameObject o, Color c) {
        if (o == null) {
            return;
        }

        mMgr.DirectionPointerAdd(o.transform, c);
    }
    protected void DirectionPointerAdd(GameObject o, Color c, Vector3 v) {
        if (o == null) {
            return;
        }

        mMgr.DirectionPointerAdd(o.transform, c, v);
    }    
    protected void DirectionPointerRemove(GameObject o) {
        if (o == null) {
            return;
        }

        mMgr.DirectionPointerRemove(o.transform);
    }   
    protected void DirectionPointerClear() {
        mMgr.DirectionPointerClear();
    }
    /// <summary>
    /// Silently does nothing when no active object has that name.
    /// </summary>
    protected void DirectionPointerSet(string targetName) {
        GameObject go = GameObject.Find(targetName);
        if (go != null) {
            mMgr.DirectionPointerSet(go.transform);
        }
    }
    protected void ShowHoldDeviceHelp(bool flag) {
        mMgr.ShowHoldDeviceHelp(flag);
    }
    protected void ShowThrottleHelp(bool flag) {
        mMgr.ShowThrottleHelp(flag);
    }
    protected void ShowPitchHelp(bool flag) {
        mMgr.ShowPitchHelp(flag);
    }
    protected void ShowLandingGearHelp(bool flag) {
        mMgr.ShowLandingGearHelp(flag);
    }
    protected void ShowRollHelp(bool flag) {
        mMgr.ShowRollHelp(flag);
    }
    protected void ShowWeaponSwitchHelp(bool flag) {
        mMgr.ShowWeaponSwitchHelp(flag);
    }
    protected void ShowSupplyDropHelp(bool flag) {
        mMgr.ShowSupplyDropHelp(flag);
    }
    protected void Show2XTimeHelp(bool flag) {
        mMgr.Show2XTimeHelp(flag);
    }
    protected void Show2XDisableHelp(bool flag) {
        mMgr.Show2XDisableHelp(flag);
    }
    protected void ShowSelectSupplyHelp(bool flag) {
        mMgr.ShowSelectSupplyHelp(flag);
    }
    protected void ShowFireWeaponHelp(bool flag) {
        mMgr.ShowFireWeaponHelp(flag);
    }
    protected void ShowDropBombHelp(bool flag) {
        mMgr.ShowDropBombHelp(flag);
    }
    protected void ShowLowerGearHelp(bool flag) {
        mMgr.ShowLowerGearHelp(flag);
    }
    protected void ShowReduceThrottleHelp(bool flag) {
        mMgr.ShowReduceThrottleHelp(flag);
    }
    protected void ShowReduceThrottle50Help(bool flag) {
        mMgr.ShowReduceThrottle50Help(flag);
    }
    protected void ShowBrakesHelp(bool flag) {
        mMgr.ShowBrakesHelp(flag);
    }
    protected void ShowHookHelp(bool flag) {
        mMgr.ShowHookHelp(flag);
    }
    protected void ShowCutThrottleHelp(bool flag) {
        mMgr.ShowCutThrottleHelp(flag);
    }
    protected void ShowLeadTargetHelp(bool flag) {
        mMgr.ShowLeadTargetHelp(flag);
    }
    protected void ShowSwitchCameraHelp(bool flag) {
        mMgr.ShowSwitchCameraHelp(flag);
    }
    protected void ShowUpgradeWeaponHelp(bool flag) {
        mMgr.ShowUpgradeWeaponHelp(flag);
    }
    protected void ShowFlapHelp(bool flag) {
        mMgr.ShowFlapHelp(flag);
    }
    protected void ShowViewHelp(bool flag) {
        mMgr.ShowViewHelp(flag);
    }
    protected void ShowRudderHelp(bool flag) {
        mMgr.ShowRudderHelp(flag);
    } 
    protected void ShowWaterLandingGearHelp(bool flag) {
        mMgr.ShowWaterLandingGearHelp(flag);
    } 
    protected void ShowSelectTorpedosHelp(bool flag) {
        mMgr.ShowSelectTorpedosHelp(flag);
    }   
    protected void ShowLaunchTorpedoHelp(bool flag) {
        mMgr.ShowLaunchTorpedoHelp(flag);
    }  
    protected void ShowViewTorpedoHelp(bool flag) {
        mMgr.ShowViewTorpedoHelp(flag);
    }
    protected void ShowSpeedToggle(bool flag) {
        mMgr.ActivateSpeedToggle(flag);
    }
    /// <summary>
    /// The clock helpers operate on the HUD's mHudClock. GetMissionElapsedTime reads that clock, so
    /// pausing it also freezes the times used for stars and results.
    /// </summary>
    protected void StartStopwatch() {
        mMgr.mHudClock.StartStopwatch();
    }
    protected void StartCountdownTimer(float time) {
        mMgr.mHudClock.StartCountdown(time);
    }
    protected int StopTimer() {
        return mMgr.mHudClock.Stop();
    }
    protected void ResetTimer() {
        mMgr.mHudClock.Reset();
    }
    protected void ResumeClock() {
        mMgr.mHudClock.Resume();
    }
    protected void PauseClock() {
        mMgr.mHudClock.Pause();
    }
    protected void ShowClock() {
        mMgr.mHudClock.Show();
    }
    protected void ShowScrambleHud() {
        mMgr.mHudScrambleDisplays.SetActive(true);
    }
    protected void HideClock() {
        mMgr.mHudClock.Hide();
    }
    protected float GetMissionElapsedTime() {
        return mMgr.mHudClock.GetTime();
    }
    protected void AddTime(float time) {
        mMgr.mHudClock.AddTime(time);
    }
    /// <summary>
    /// Uses StartCoroutine directly, so StopAllScripts does not cancel this delayed failure.
    /// WaitForSeconds counts scaled time.
    /// </summary>
    protected void WaitAndShotMenuFailed(float delay, MenuFail.FAIL_STATE reason) {
        StartCoroutine(_WaitAndShowMenuFailed(delay, reason));
    }
    IEnumerator _WaitAndShowMenuFailed(float delay, MenuFail.FAIL_STATE reason) {
        yield return new WaitForSeconds(delay);
        ActivateMenuFailed(reason);
    }
    protected void WaitAndShowScrambleResults(float delay) {
        StartCoroutine(_WaitAndShowScrambleResults(delay));
    }
    IEnumerator _WaitAndShowScrambleResults(float delay) {
        yield return new WaitForSeconds(delay);
        ActivateScrambleResults();
    }
    protected void WaitAndShowMenuResults(float delay) {
        StartCoroutine(_WaitAndShowMenuResults(delay));
    }
    IEnumerator _WaitAndShowMenuResults(float delay) {
        yield return new WaitForSeconds(delay);
        ActivateMenuResults();
    }
    /// <summary>
    /// Stars are indexed from 0, and the clock time is recorded with each award. MsgGotStar is sent
    /// even when no PlayerStat exists.
    /// </summary>
    protected void GotStar1() {
        if (mPlayerStat != null) {
            mPlayerStat.AwardStar(0, GetMissionElapsedTime());
        }
        MsgGotStar.Send(0);
    }
    protected void GotStar2() {
        if (mPlayerStat != null) {
            mPlayerStat.AwardStar(1, GetMissionElapsedTime());
        }
        MsgGotStar.Send(1);
    }
    protected void GotStar3() {
        if (mPlayerStat != null) {
            mPlayerStat.AwardStar(2, GetMissionElapsedTime());
        }
        MsgGotStar.Send(2);
    }
    protected void GotStar4() {
        if (mPlayerStat != null) {
            mPlayerStat.AwardStar(3, GetMissionElapsedTime());
        }
        MsgGotStar.Send(3);
    }
    protected void GotStar5() {
        if (mPlayerStat != null) {
            mPlayerStat.AwardStar(4, GetMissionElapsedTime());
        }
        MsgGotStar.Send(4);
    }

    protected void AwardDrops(int numDrops = 1) {
        mPlayerStat.AwardDrops(numDrops);
    }

    protected float GetThrottle() {
        return mGame.PlayerAircraft.GetThrottle();
    }
    /// <summary>
    /// Writes go through the input multiplexer, while GetThrottle reads from the aircraft.
    /// </summary>
    protected void SetThrottle(float percent) {
        mGame.GetAircraftInputMultiplexer().SetThrottle(percent);
    }
    protected void SetFlaps(bool state) {
        mGame.GetAircraftControllerScreen().SetFlaps(state);
    }
    protected float GetAirspeed() {
        return mGame.PlayerAircraft.Airspeed;
    }
    protected bool GetGearDown() {
        return mGame.PlayerAircraft.GetGearDown();
    }
    protected void EnablePlayerInput(bool flag) {
        mGame.EnablePlayerInput(flag);
    }
    protected void EnableAircraftPhysics() {
        mGame.PlayerAircraft.EnablePhysics();
    }
    protected void DisableAircraftPhysics() {
        mGame.PlayerAircraft.DisablePhysics();
    }
    protected float GetAgl() {
        return mGame.PlayerAircraft.Agl;
    }
    protected void SetFlightDeckWind(float speed) {
        mGame.PlayerAircraft.SetFlightDeckWind(speed);
    }

    /// <summary>
    /// The aircraft helpers dereference PlayerAircraft directly. Check this before calling them
    /// when the aircraft may not exist yet.
    /// </summary>
    protected bool PlayerAircraftCreated() {
        return mGame.PlayerAircraft != null;
    }

    /// <summary>
    /// Points the post-mission camera at the player aircraft, if that camera has a CamBase
    /// component.
    /// </summary>
    protected void ActivatePostMissionCam() {
        CameraHelper postMissionCam = CameraManager.instance.Activate("CamPostMission", CameraManager.Transition.IMMEDIATE);

        CamBase cb = postMissionCam.GetComponent<CamBase>();
        if (cb != null) {
            cb.SetTarget(mGame.PlayerAircraft.transform);
        }
    }

    /// <summary>
    /// The name-based checkpoint setters skip silently when the object or its Checkpoint component
    /// is missing. The Checkpoint overloads need a non-null argument.
    /// </summary>
    protected void SetCheckpointNormal(string name) {
        SetCheckpoint(name, Checkpoint.MODE.NORMAL);
    }
    protected void SetCheckpointNormal(Checkpoint c) {
        c.SetMode(Checkpoint.MODE.NORMAL);
    }
    protected void SetCheckpointCurrent(string name) {
        SetCheckpoint(name, Checkpoint.MODE.CURRENT);
    }
    protected void SetCheckpointCurrent(Checkpoint c) {
        c.SetMode(Checkpoint.MODE.CURRENT);
    }
    protected void SetCheckpointCurrent(GameObject g) {
        Checkpoint rc = g.GetComponent<Checkpoint>();
        if (rc == null) {
            return;
        }

        rc.SetMode(Checkpoint.MODE.CURRENT);
    }
    protected void SetCheckpointNormal(GameObject g) {
        Checkpoint rc = g.GetComponent<Checkpoint>();
        if (rc == null) {
            return;
        }

        rc.SetMode(Checkpoint.MODE.NORMAL);
    }
    protected void SetCheckpoint(string name, Checkpoint.MODE mode) {
        GameObject go = GameObject.Find(name);
        if (go == null) {
            return;
        }

        Checkpoint rc = go.GetComponent<Checkpoint>();
        if (rc == null) {
            return;
        }

        rc.SetMode(mode);
    }

    /// <summary>
    /// True when any touch is present (including one still held from an earlier frame), or when any
    /// key, the left mouse button or the right mouse button went down this frame.
    /// </summary>
    protected bool AnyTap() {
        if (Input.touchCount > 0) {
            return true;
        }

        if (Input.anyKeyDown) {
            return true;
        }
        

        if (Input.GetMouseButtonDown(0)) {
            return true;
        }
        if (Input.GetMouseButtonDown(1)) {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Result of ObjectInView, turned into HUD text by VisibilityMessage.
    /// </summary>
    protected enum VISIBILITY {
        VISIBLE,
        OFF_ANGLE,
        TOO_FAR,
        OBSCURED,
    }
    /// <summary>
    /// Counts down in game time and ends early on a tap. It always yields one more frame after the
    /// loop, so even a time of 0 waits a single frame.
    /// </summary>
    protected IEnumerator WaitForTapOrTime(float time) {
        float timeRemaining = time;
        while (timeRemaining > 0) {
            timeRemaining -= EvTime.deltaGameTime;

            if (AnyTap()) {
                break;
            }

            yield return null;
        }

        yield return null;
    }

    protected void SetActivateWeapon(PurchasablesInfo.CATEGORIES weaponType) {
        AircraftWeaponSystem w = mGame.PlayerAircraft.GetWeaponSystem();
        w.SetWeapon(weaponType);
    }
    protected PurchasablesInfo.CATEGORIES GetActivateWeaponType() {
        AircraftWeaponSystem w = mGame.PlayerAircraft.GetWeaponSystem();
        return w.GetActiveWeaponPackage().mCategory;
    }
    protected void CreateDrops(int quantity) {
        AircraftWeaponSystem w = mGame.PlayerAircraft.GetWeaponSystem();
        w.CreateDrops(mGame.PlayerAircraft.transform, quantity);
    }

    /// <summary>
    /// A fixed ending: 2 s after the message, the phase becomes POST, so phase-guarded handlers go
    /// quiet, and the elapsed time is saved. After 3 s more the HUD hides, and after 2 s more the
    /// beauty shot plays, input is cut, the aircraft is hidden and results show.
    /// </summary>
    protected IEnumerator StandardEndOfMissionSequence() {
        MissionMessage("Great job!");
        PauseClock();

        yield return new WaitForSeconds(2f);

        SetMissionPhase(PHASE.POST);

        mPlayerStat.mTimeInMission = GetMissionElapsedTime();

        // Airspeed below 10 selects the static post-mission camera, for example when the aircraft
        // is parked.
        if (GetAirspeed() < PRE_MISSION_DELAY) {
            ActivateCamera("CamPostMissionStatic");
        }
        else {
            ActivateCamera("CamPostMission");
        }

        SetTimeMultiplier(1);

        yield return new WaitForSeconds(3f);

        ShowGameplayHud(false);

        yield return new WaitForSeconds(2f);
        ActivateCamera("CamBeautyShot");
        EnablePlayerInput(false);

        DisableAircraft();

        ActivateMenuResults();
    }

    /// <summary>
    /// Immediate failure path, with no waits. It mirrors the end of the success sequence, then
    /// shows SHIPSDESTROYED.
    /// </summary>
    protected void ShipsDestroyedFail() {
        PauseClock();
        SetMissionPhase(PHASE.POST);
        SetTimeMultiplier(1);
        ActivateCamera("CamBeautyShot");
        EnablePlayerInput(false);
        DisableAircraft();
        ActivateMenuFailed(MenuFail.FAIL_STATE.SHIPSDESTROYED);
    }


    /// <summary>
    /// Compares squared distances, which avoids square roots without changing the order. On ties
    /// the earlier point wins.
    /// </summary>
    protected AircraftStartPoint FindNearestStartPoint() {
        AircraftStartPoint nearestSp;

        float nearDist = float.MaxValue;
        float dist;

        nearestSp = mStartPoints[0];

        foreach (AircraftStartPoint sp in mStartPoints) {
            dist = (sp.transform.position - mGame.PlayerAircraft.transform.position).sqrMagnitude;
            if (dist < nearDist) {
                nearestSp = sp;
                nearDist = dist;
            }
        }

        return nearestSp;
    }

    /// <summary>
    /// Casts a ray from the aircraft along its nose against the CamTarget layer only. Returns the
    /// first collider's object, or null when nothing is within range.
    /// </summary>
    protected GameObject FirstCamTargetInView(float range) {
        GameObject camTargetObj = null;

        Transform playerTransform = mGame.PlayerAircraft.transform;
        LayerMask mask = LayerMask.GetMask("CamTarget");
        RaycastHit hit;
        if (Physics.Raycast(playerTransform.position, playerTransform.forward, out hit, range, mask)) {
            camTargetObj = hit.collider.gameObject;
        }

        return camTargetObj;
    }

    /// <summary>
    /// VISIBLE falls through to the default success text.
    /// </summary>
    protected string VisibilityMessage(VISIBILITY v) {
        switch (v) {
            case VISIBILITY.OFF_ANGLE:
                return "Nothing To Photograph";
            case VISIBILITY.TOO_FAR:
                return "Too Far";
            case VISIBILITY.OBSCURED:
                return "Target Obscured";
            default:
                return "Target Photographed";
        }
    }

    /// <summary>
    /// Checks run in this order: angle, distance, then occlusion. A dot product of at least 0.8
    /// means within about 36.9 degrees of the nose. For example, a target 45 degrees off gives
    /// 0.707, which is OFF_ANGLE even at close range. A target at the player's exact position
    /// normalizes to a zero vector, giving dot 0, so it is also OFF_ANGLE.
    /// </summary>
    protected VISIBILITY ObjectInView(GameObject target, float range) {
        Transform playerTransform = mGame.PlayerAircraft.transform;

        Transform targetTransform = target.transform;

        float maxangle = 0.8f;

        Vector3 targetDir = targetTransform.position - playerTransform.position;
        targetDir.Normalize();
        float dot = Vector3.Dot(targetDir, playerTransform.forward);
        if (dot < maxangle) {
            Debug.Log("ObjectInView(" + target.name + "): off angle.)\n");
            return VISIBILITY.OFF_ANGLE;
        }

        if (Vector3.Distance(playerTransform.position, targetTransform.position) > range) {
            Debug.Log("ObjectInView(" + target.name + "): too far.)\n");
            return VISIBILITY.TOO_FAR;
        }

        RaycastHit rh;
        // Only terrain and water can obscure the target, and trigger colliders on those layers
        // count as hits.
        if (Physics.Linecast(playerTransform.position, targetTransform.position, out rh, mTerMask, QueryTriggerInteraction.Collide)) {
            Debug.Log("ObjectInView(" + target.name + "): obscured!)\n");
            return VISIBILITY.OBSCURED;
        }

        Debug.Log("ObjectInView(" + target.name + "): detected!)\n");
        return VISIBILITY.VISIBLE;
    }

    protected void PositionPlayer(AircraftStartPoint sp) {
        mGame.PositionAircraftAtStartpoint(mGame.PlayerAircraft, sp);
    }
    public AircraftStartPoint[] GetStartPoints() {
        return mStartPoints;
    }
    public AircraftStartPoint GetRandomStartPoint() {
        if (mStartPoints == null) {
            return null;
        }

        // The int overload of Random.Range excludes its maximum, so every index can be chosen.
        return mStartPoints[Random.Range(0, mStartPoints.Length)];
    }
    public PurchasablesInfo.ITEMS PlayerAircraftType() { 
        return (PurchasablesInfo.ITEMS)mGame.CurAircraftInfo.mUUID;
    }
    public bool AircraftHasHook() {
        return mGame.PlayerAircraft.mHasArrestorHook;
    }
    /// <summary>
    /// Sets ALWAYS_ON on the first TargetBase, PlayerZoneTrigger and IndicatorAdder found on the
    /// object or its children. Any of the three may be missing.
    /// </summary>
    public void TargetIndicatorOn(GameObject g) {
        if (g == null) {
            return;
        }

        TargetBase tb = g.GetComponentInChildren<TargetBase>();
        if (tb != null) {
            tb.SetIndicatorMode(TargetIndicator2.MODE.ALWAYS_ON);
        }

        PlayerZoneTrigger pzt = g.GetComponentInChildren<PlayerZoneTrigger>();
        if (pzt != null) {
            pzt.SetIndicatorMode(TargetIndicator2.MODE.ALWAYS_ON);
        }

        IndicatorAdder ia = g.GetComponentInChildren<IndicatorAdder>();
        if (ia != null) {
            ia.SetIndicatorMode(TargetIndicator2.MODE.ALWAYS_ON);
        }
    }
    /// <summary>
    /// Same search as TargetIndicatorOn, but sets ALWAYS_OFF.
    /// </summary>
    public void TargetIndicatorOff(GameObject g) {
        if (g == null) {
            return;
        }

        TargetBase tb = g.GetComponentInChildren<TargetBase>();
        if (tb != null) {
            tb.SetIndicatorMode(TargetIndicator2.MODE.ALWAYS_OFF);
        }

        PlayerZoneTrigger pzt = g.GetComponentInChildren<PlayerZoneTrigger>();
        if (pzt != null) {
            pzt.SetIndicatorMode(TargetIndicator2.MODE.ALWAYS_OFF);
        }

        IndicatorAdder ia = g.GetComponentInChildren<IndicatorAdder>();
        if (ia != null) {
            ia.SetIndicatorMode(TargetIndicator2.MODE.ALWAYS_OFF);
        }
    }
    public void TargetIndicatorAuto(GameObject g) {
        TargetBase tb = g.GetComponentInChildren<TargetBase>();
        if (tb != null) {
            tb.SetIndicatorMode(TargetIndicator2.MODE.AUTO);
        }

        PlayerZoneTrigger pzt = g.GetComponentInChildren<PlayerZoneTrigger>();
        if (pzt != null) {
            pzt.SetIndicatorMode(TargetIndicator2.MODE.AUTO);
        }

        IndicatorAdder ia = g.GetComponentInChildren<IndicatorAdder>();
        if (ia != null) {
            ia.SetIndicatorMode(TargetIndicator2.MODE.AUTO);
        }
    }
    protected enum PHASE {
        PRE,
        RUNNING,
        POST,
    }
    private enum STATE {
        UNINITIALIZED,
        RUNNING,
        PAUSED,
        COMPLETE,
    }
    /// <summary>
    /// Both flags move together, so disabling play-area tests also makes the aircraft ignore crash
    /// and damage messages.
    /// </summary>
    protected void EnablePlayAreaTests(bool flag) {
        mPlayAreaTestsEnabled = flag;
        mCanCrashAircraft = flag;
    }
    /// <summary>
    /// Physics is turned off first. By default the aircraft is also deactivated; pass false to
    /// freeze it in place but keep it visible.
    /// </summary>
    protected void DisableAircraft(bool hideAircraft = true) {
        DisableAircraftPhysics();
        mGame.PlayerAircraft.gameObject.SetActive(!hideAircraft);
    }
    /// <summary>
    /// Reverses DisableAircraft: the object is activated before physics is re-enabled.
    /// </summary>
    protected void EnableAircraft() {
        mGame.PlayerAircraft.gameObject.SetActive(true);
        EnableAircraftPhysics(); 
    }
    protected void LevelAircraft() {
        mGame.PlayerAircraft.LevelAircraft();
    }
    /// <summary>
    /// Deals more damage than hit points plus armor combined, tagged as SCRIPT. Objects without a
    /// DamageTaker are left untouched.
    /// </summary>
    protected void DestroyObject(GameObject go) {
        DamageTaker st = go.GetComponent<DamageTaker>();
        if (st != null) {
            st.DoDamage(st.mHitPoints + st.mArmor + 1f, null, null, ProjectileBase.TYPE.SCRIPT, true);
        }
    }

    /// <summary>
    /// Counts as landed only when the flag is set, throttle is at most 0.2 and airspeed at most
    /// 1.5. For example, throttle 0.1 with airspeed 2 returns false.
    /// </summary>
    protected bool LandedInZone(bool zoneFlag) {
        if (zoneFlag == false) {
            return false;
        }
        
        if (GetThrottle() > 0.2f) {
            return false;
        }

        if (GetAirspeed() > 1.5f) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Music starts by enabling an EvMusicPlayer on this same object, if one is present.
    /// </summary>
    protected void StartMissionMusic() {
        EvMusicPlayer emp = GetComponent<EvMusicPlayer>();
        if (emp != null) {
            emp.enabled = true;
        }
    }
}
