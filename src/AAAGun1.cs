/*
 * Drives an automated turret that finds the nearest tagged object inside its detection range,
 * swings toward it at limited yaw and pitch rates, and fires randomized bursts of projectiles
 * while the target is within firing range and inside its azimuth arc. Each frame Update advances a
 * state machine that runs initial, searching, range check, firing and cooling. The tracking states
 * refresh the target's position and velocity, compute an intercept lead, turn the aim point into
 * clamped azimuth and elevation targets, and slew the pivots toward them. A destroyed-object
 * message, a zero health factor or leaving detection range sends the gun back to searching, which
 * clears the target and recenters the gun.
 */
using UnityEngine;
using System.Collections.Generic;
using com.ootii.Messages;
using GameSparks.Core;
using eV;

//==========================================================================================
// Anti Aircraft Gun
//==========================================================================================

[DisallowMultipleComponent]
public class AAAGun1 : MonoBehaviour
{
    public enum MODE
    {
        TARGET_PLAYER,
        RANDOM,
        TARGET_OBJECT
    }
    public MODE mMode;

    public ProjectileBullet mBulletPrefab;

    [Header("Articulation")]
    public Transform mTurretPivot;
    public Transform mGunPivot;
    public Transform mAttach;
    public GameObject mMuzzleFlash;

    
    [Header("Target Detection")]
    public GameObject mTargetObject;
    public string mTargetTag;
    /// <summary>
    /// Distances are compared squared against this range. The squared copy is computed once in
    /// Start, so later changes to this value or to mFireRange only take effect after UpdatePrecalcs
    /// runs again.
    /// </summary>
    public float mDetectRange = 10000;
    public bool mDetect360;
    [Range(0, 5000)]
    public float mDetectCeiling;
    /// <summary>
    /// Seconds between target searches while searching. The first search after INITIAL waits a
    /// random part of this delay.
    /// </summary>
    public float mDetectDelay = 2.0f;

    [Header("Firing Logic")]
    public float mFireRange;
    /// <summary>
    /// When set, Update keeps varying mLeadFactor over time. When clear, mLeadFactor is set to 1
    /// every frame.
    /// </summary>
    public bool mWalkLeadFireInOnTarget = false;
    public float mLeadFactor = 1;
    /// <summary>
    /// Shots per burst are drawn inclusively from mMinBurst to mMaxBurst, so 3 and 5 give 3, 4 or 5
    /// shots.
    /// </summary>
    public int mMinBurst;
    public int mMaxBurst;
    /// <summary>
    /// The cooling pause in seconds after each burst is drawn from mMinPause to mMaxPause.
    /// </summary>
    public float mMinPause;
    public float mMaxPause;
    /// <summary>
    /// Seconds between shots within a burst.
    /// </summary>
    public float mFireDelay;
    public Vector3 mAimFudge;

    
    [Header("Range of Motion")]
    [Range(0,360)]
    public float mAzimuthRange;
    [MinMaxRange(-90, 90)]
    public FloatRange mElevationRange;
    /// <summary>
    /// Slew rates in degrees per second of game time.
    /// </summary>
    public float mAziRate;
    public float mElvRate;


    [Header("Current State")]
    [DisplayOnly]
    private float mAziCur = 0.0f;   // all values are in degrees
    [DisplayOnly]
    public float mElvCur = 0.0f;

    public STATE mDbgState;
    [DisplayOnly]
    public string mDbgTargetName;
    [DisplayOnly]
    public bool mDbgInFiringRange;
    [DisplayOnly]
    public float mDbgTgtAngle;

    private Quaternion mTurretRot;
    /// <summary>
    /// Gun orientation relative to the body, rebuilt on each slew. FireGun uses it for the bullet
    /// direction when no mAttach is set.
    /// </summary>
    private Quaternion mGunRot;
    private STATE mState;
    private float mRetargetTimer;
    private int mBurstSize = 0;
    /// <summary>
    /// Countdown shared by the states. Depending on mState it holds the search delay, the time to
    /// the next shot, or the cooling pause.
    /// </summary>
    private float mAiTimer = 0.0f;

    /// <summary>
    /// Desired azimuth and elevation in degrees relative to the body, already clamped. SlewTurret
    /// moves the current angles toward them.
    /// </summary>
    private float mAziTarget = 0.0f;
    private float mElvTarget = 0.0f;

    private GameObject mCurTargetGo;
    /// <summary>
    /// Filled from the target's children in SetTarget. When no DamageTaker is found,
    /// CheckTargetDead never treats the target as dead.
    /// </summary>
    private DamageTaker mCurTargetDt;   // null if the target isn't alive
    private TargetBase mCurTargetTb;    // null if the target doesn't have target base

    public TGT_STATE mTgtState = TGT_STATE.NO_TGT;


    public enum STATE
    {
        INITIAL,        // re-set everything to starting conditions
        SEARCHING,      // evalulating closest tgt, not cur. tgt.
        CHECK_FIRE_RANGE, // waiting until target is in range or not
        FIRING,         // in burst
        COOLING         // pause between bursts
    }

    public enum TGT_STATE
    {
        TOO_FAR,
        BAD_AZIMUTH,
        IN_RANGE,
        NO_TGT
    }

    /// <summary>
    /// Aim point of the current target: the TargetBase targeting point when one exists, otherwise
    /// the target's transform position.
    /// </summary>
    public Vector3 mCurTargetPos;
    private Vector3 mCurTargetPosPrev;
    /// <summary>
    /// Finite-difference estimate in units per second, used by GetLead.
    /// </summary>
    public Vector3 mCurTargetVelocity;

    private float mDetectRangeSq = 0;
    private float mFireRangeSq = 0;

    private float mMaxLead = 1;
    private bool mHoldAim = false;
    private float mAimInTime = 0;
    private float mFixedLead = 0;

    /// <summary>
    /// Read from the bullet prefab in Start. Without a prefab it stays 0, which makes GetLead's a
    /// term non-negative, so no lead is applied.
    /// </summary>
    float mProjectileSpeed;

    private AudioSource mAudioSource;
    private int mFlashFrame = 0;

    /// <summary>
    /// When true, the gun's own velocity counts as zero. Otherwise it is measured each frame and
    /// passed to bullets spawned from mAttach.
    /// </summary>
    public bool mStatic = true;
    private Vector3 mPreviousPosition;
    private Vector3 mVelocity;

    //==========================================================================================
    //==========================================================================================
    private void Awake()
    {
        // Subscribes to destruction messages so a destroyed target ends tracking. OnDestroy
        // removes the same handler.
        MsgGoDestroyed.Add(HandleGoDestroyed);

        mAudioSource = GetComponent<AudioSource>();

        mAziCur = 0;
        mElvCur = 0;
        mState = STATE.INITIAL;

        // Clearing the target zeroes the aim angles and sets the debug name to none before any
        // state runs.
        SetTarget(null);

        if (mMuzzleFlash != null)
        {
            mMuzzleFlash.SetActive(false);
        }
    }

    //==========================================================================================
    //==========================================================================================
    private void Start ()
    {
        UpdatePrecalcs();
        mHoldAim = false;
        mAimInTime = 0;
        if (mBulletPrefab != null)
        {
            // pre-cache a bit of real performance hit
            mProjectileSpeed = mBulletPrefab.GetComponent< ProjectileBullet>().mMuzzleVelocity;
        }
        else
        {
            Debug.LogWarning("No bullet setup for AAA gun(" + name + ")");
        }

        mFixedLead = 0;
    }

    //==========================================================================================
    //==========================================================================================
    private void OnDestroy()
    {
        MsgGoDestroyed.Remove(HandleGoDestroyed);
    }

    // Update is called once per frame
    //==========================================================================================
    private void Update()
    {
        UpdateState();

        if (mWalkLeadFireInOnTarget)
        {
            if (!mHoldAim)
            {
                // Without a hold, the factor drifts down by 0.1 per second and snaps back to
                // mMaxLead once it falls below 1.
                mLeadFactor -= 0.1f * EvTime.deltaGameTime;

                if (mLeadFactor < 1)
                {
                    mLeadFactor = mMaxLead;
                }
            }
            else
            {
                mAimInTime -= EvTime.deltaGameTime;

                // While holding, the factor swings ±0.1 around mFixedLead, taking one half-cycle
                // per second of mAimInTime. When the hold time runs out, the hold is released and
                // the factor is set to 1.05.
                mLeadFactor = mFixedLead + 0.1f * Mathf.Cos(mAimInTime * Mathf.PI);

                if (mAimInTime < 0)
                {
                    mHoldAim = false;
                    mLeadFactor = 1.05f;
                }
            }
        }
        else
        {
            mLeadFactor = 1;
        }

        // FireGun sets the counter to 3 inside UpdateState above, so it drops to 2 in the same
        // frame. The flash shows on the firing frame and the next one, and is hidden during the
        // third.
        if (mFlashFrame > 0)
        {
            mFlashFrame--;

            if(mFlashFrame <= 0)
            {
                mMuzzleFlash.SetActive(false);
            }
        }

        // manage AAA speed
        if (mStatic)
        {
            mVelocity = Vector3.zero;
        }
        else
        {
            // The gun's own speed in units per second. mPreviousPosition is updated after this
            // line, so each sample spans one frame.
            mVelocity = (transform.position - mPreviousPosition) / EvTime.deltaGameTime;
            mPreviousPosition = transform.position;
        }

    }

    //==========================================================================================
    //==========================================================================================
    private void UpdatePrecalcs()
    {
        mDetectRangeSq = mDetectRange * mDetectRange;
        mFireRangeSq = mFireRange * mFireRange;
    }

    //==========================================================================================
    //==========================================================================================
    private void UpdateTargetPosAndVelocity()
    {
        if (mCurTargetGo == null)
        {
            return;
        }

        mCurTargetPosPrev = mCurTargetPos;

        if(mCurTargetTb != null)
        {
            mCurTargetPos = mCurTargetTb.TargetingPoint;
        }
        else
        {
            mCurTargetPos = mCurTargetGo.transform.position;
        }

        // Velocity is the change in aim point divided by the game delta time. For example, a
        // 2-unit move over 0.02 s gives 100 units per second.
        mCurTargetVelocity = mCurTargetPos - mCurTargetPosPrev;
        mCurTargetVelocity /= EvTime.deltaGameTime;
        mCurTargetPosPrev = mCurTargetGo.transform.position;
    }

    //==========================================================================================
    //==========================================================================================
    private void TrackTarget()
    {
        if(mCurTargetGo == null)
        {
            return;
        }

        // Aims at the target position plus the fixed mAimFudge offset plus the intercept lead,
        // measured from the body's origin.
        Vector3 vec = mCurTargetPos + mAimFudge + GetLead() - transform.position;

        vec.Normalize();
        // Converted into the body's local space so the angles below are relative to its forward
        // axis.
        vec = transform.InverseTransformDirection(vec);

        // clamp elevation to gun pitch limits 
        float d = Mathf.Sqrt(vec.x * vec.x + vec.z * vec.z);
        // Elevation is the angle above the local horizontal plane; for example, direction (0,1,1)
        // gives 45°. It is then clamped to mElevationRange.
        mElvTarget = Mathf.Atan2(vec.y, d) * Mathf.Rad2Deg;
        mElvTarget = Mathf.Clamp(mElvTarget, mElevationRange.min, mElevationRange.max);

        // clip in the azimuth axis
        vec.y = 0;
        vec.Normalize();
        // With y removed, atan2(x, z) is the signed yaw from local forward, positive toward +x.
        // For example, (1,0,1) gives 45°, which mAzimuthRange 60 clamps to 30.
        mAziTarget = Mathf.Atan2(vec.x, vec.z) * Mathf.Rad2Deg;
        mAziTarget = Mathf.Clamp(mAziTarget, -mAzimuthRange * 0.5f, mAzimuthRange * 0.5f);
    }

    //==========================================================================================
    //==========================================================================================
    private void SlewTurret()
    {
        // MoveTowards limits each step to rate times delta time and never overshoots the target.
        // For example, 30°/s at 0.1 s moves 3° per frame.
        mAziCur = Mathf.MoveTowards(mAziCur, mAziTarget, mAziRate * EvTime.deltaGameTime);
        mElvCur = Mathf.MoveTowards(mElvCur, mElvTarget, mElvRate * EvTime.deltaGameTime);

        // Elevation is negated because a positive rotation about Unity's X axis tips the forward
        // direction downward.
        mGunRot = Quaternion.Euler(-mElvCur, mAziCur, 0);

        if (mTurretPivot)
        {
            // Yaw goes on the turret pivot and pitch on the gun pivot, so the gun pitches inside
            // the turret's yawed frame.
            mTurretPivot.localRotation = Quaternion.Euler(0, mAziCur, 0);
            mGunPivot.localRotation = Quaternion.Euler(-mElvCur, 0, 0);
        }
    }

    //==========================================================================================
    //==========================================================================================
    private void UpdateState()
    {
        switch (mState)
        {
        case STATE.INITIAL:
            mState = STATE.SEARCHING;
            // Each gun gets a random first search time between 0 and mDetectDelay.
            mAiTimer = UnityEngine.Random.Range(0, mDetectDelay);
            SetTarget(null);

            break;

        case STATE.SEARCHING:
            // After SetTarget(null) the aim targets are 0, so slewing while searching returns the
            // gun to center.
            SlewTurret();

            mAiTimer -= EvTime.deltaGameTime;
            if (mAiTimer < 0)
            {
                mAiTimer = mDetectDelay;

                GameObject newTarget = FindClosestPotentialTarget();

                if (newTarget != null)
                {
                    mState = STATE.CHECK_FIRE_RANGE;
                    SetTarget(newTarget);
                }
            }
            break;


        case STATE.CHECK_FIRE_RANGE:
            UpdateTargetPosAndVelocity();   // velocity used for both fire range checking and firing
            TrackTarget();
            SlewTurret();

            // outside detect range - start over
            if( !PosInDetectRange(mCurTargetPos))
            {
                SetStateSearching();
                mState = STATE.SEARCHING;
                // SetStateSearching set the full detect delay, and this line replaces it with 5
                // seconds before the next search.
                mAiTimer = 5;
            }
            // else in detect range but not in fire range - still tracking
            else if (PosInFiringRange(mCurTargetPos))
            {
                mState = STATE.FIRING;
                // Random.Range with ints excludes the maximum, hence the +1. Setting the timer to
                // 0 fires the first shot on the next frame.
                mBurstSize = UnityEngine.Random.Range(mMinBurst, mMaxBurst + 1);
                mAiTimer = 0;
            }


            // This check runs after the transitions above, so a dead target overrides whatever
            // state this frame chose.
            CheckTargetDead();
            break;

        case STATE.FIRING:
            UpdateTargetPosAndVelocity();
            TrackTarget();
            SlewTurret();

            mAiTimer -= EvTime.deltaGameTime;
            if (mAiTimer <= 0)
            {
                FireGun();
                mBurstSize--;

                if (mBurstSize <= 0)
                {
                    mState = STATE.COOLING;

                    mAiTimer = UnityEngine.Random.Range(mMinPause, mMaxPause);
                }
                else
                {
                    // Adding instead of assigning carries the overshoot forward. For example, a
                    // timer of -0.03 with a 0.1 s delay becomes 0.07, which keeps shot spacing
                    // tied to mFireDelay rather than to frame length.
                    mAiTimer += mFireDelay;
                }
            }

            CheckTargetDead();
            break;

        case STATE.COOLING:
            UpdateTargetPosAndVelocity();
            TrackTarget();
            SlewTurret();

            mAiTimer -= EvTime.deltaGameTime;
            if( mAiTimer <= 0)
            {
                // Going back to the range check re-tests distance and azimuth before the next
                // burst starts.
                mState = STATE.CHECK_FIRE_RANGE;
            }

            CheckTargetDead();
            break;
        }
    }

    //==========================================================================================
    //==========================================================================================
    private void SetStateSearching()
    {
        // Also used by message handling and death checks. It resets the search timer to the full
        // delay and clears the target.
        mState = STATE.SEARCHING;
        mAiTimer = mDetectDelay;
        SetTarget(null);
    }

    //==========================================================================================
    //==========================================================================================
    private void FireGun()
    {
        if(mAttach != null)
        {
            // With an attach point, bullets spawn at its position and rotation and receive the
            // gun's own velocity, which is zero when mStatic is set.
            ProjectileBullet.Spawn(mBulletPrefab, mAttach.transform, mAttach.transform.position, mAttach.transform.rotation, mVelocity);
        }
        else
        {
            // Otherwise the direction comes from the body rotation combined with the slewed gun
            // angles. The random roll about forward leaves the flight direction unchanged.
            Quaternion rot = transform.rotation * mGunRot;
            Quaternion roll = Quaternion.AngleAxis(UnityEngine.Random.Range(0.0f, 360.0f), Vector3.forward);
            rot = rot * roll;
            ProjectileBullet.Spawn(mBulletPrefab, transform, transform.position, rot, Vector3.zero);
        }


        if (mAudioSource != null)
        {
            mAudioSource.Play();
        }

        if(mMuzzleFlash != null)
        {
            mMuzzleFlash.SetActive(true);
            mFlashFrame = 3;
        }
    }

    //==========================================================================================
    //==========================================================================================
    public void HandleGoDestroyed(com.ootii.Messages.IMessage msg)
    {
        MsgGoDestroyed data = (MsgGoDestroyed)msg.Data;

        // Matches against mTargetObject and the tag-found current target.
        if (data.mGameObject == mTargetObject || (mCurTargetGo != null && data.mGameObject == mCurTargetGo))
        {
            // A match with mTargetObject resets the gun even when that object is not the current
            // target.
            SetStateSearching();
        }
    }

    //==========================================================================================
    //==========================================================================================
    private bool PosInFiringRange(Vector3 pos)
    {
        return PosInRange(pos, mFireRangeSq);
    }

    //==========================================================================================
    //==========================================================================================
    private bool PosInDetectRange(Vector3 pos)
    {
        return PosInRange(pos, mDetectRangeSq);
    }

    //==========================================================================================
    //==========================================================================================
    private bool PosInRange(Vector3 pos, float rangeSq)
    {
        // Measures distance to the current target position and compares it squared against the
        // given squared range.
        float distSq = transform.DistanceToSqr(mCurTargetPos);

        distSq = transform.DistanceToSqr(mCurTargetPos);

        // Each outcome also writes mTgtState, so that field shows the result of the most recent
        // check.
        if (distSq > rangeSq)
        {
            mTgtState = TGT_STATE.TOO_FAR;
            return false;
        }

        float angle;

        Vector2 my, tgt, diff, fVec;

        my.x = transform.position.x;
        my.y = transform.position.z;

        tgt.x = pos.x;
        tgt.y = pos.z;

        // Bearing is compared on the XZ plane only, so height has no effect. A target directly
        // overhead gives a zero vector and an angle of 90°.
        diff = tgt - my;
        diff.Normalize();

        // my vec
        fVec.x = transform.forward.x;
        fVec.y = transform.forward.z;
        fVec.Normalize();

        // Acos of the dot product gives 0 to 180° whichever side the target is on. A target 30°
        // left or 30° right both give 30, which passes when mAzimuthRange is at least 60.
        angle = Mathf.Acos(Vector2.Dot(fVec, diff));
        angle *= Mathf.Rad2Deg;

        angle = Mathf.Abs(angle);

        mDbgTgtAngle = angle;

        if (angle > mAzimuthRange * 0.5f)
        {
            mTgtState = TGT_STATE.BAD_AZIMUTH;
            return false;
        }

        mTgtState = TGT_STATE.IN_RANGE;
        return true;
    }

    //==========================================================================================
    //==========================================================================================
    private GameObject FindClosestPotentialTarget()
    {
        GameObject[] tgts;
        GameObject ret = null;

        tgts = GameObject.FindGameObjectsWithTag(mTargetTag);

        if (tgts == null)
        {
            return null;
        }

        float dist;

        // The best distance starts at the squared detect range, so only objects strictly inside
        // that range can be chosen.
        float sqDist = mDetectRangeSq;

        foreach (GameObject go in tgts)
        {
            dist = go.transform.DistanceToSqr(transform);

            // Keeps the nearest candidate whose health is above zero or that has no DamageTaker.
            // On a tie, the earlier object is kept.
            if (dist < sqDist && IsPotentialTargetAlive(go))
            {
                sqDist = dist;
                ret = go;
            }
        }

        return ret;
    }


    //==========================================================================================
    //==========================================================================================
    public void SetTarget(GameObject t)
    {
        // Public way to set or clear the target. Components are looked up once here and reused by
        // the per-frame checks.
        mCurTargetGo = t;

        if (mCurTargetGo == null)
        {
            mCurTargetDt = null;
            mCurTargetTb = null;
            mCurTargetPosPrev = Vector3.zero;
            // Zeroed aim angles make SlewTurret bring the gun back to its rest orientation while
            // searching.
            mAziTarget = 0;
            mElvTarget = 0;

            mDbgTargetName = "none";
        }
        else
        {
            mCurTargetDt = mCurTargetGo.GetComponentInChildren<DamageTaker>();
            mCurTargetTb = mCurTargetGo.GetComponentInChildren<TargetBase>();
            mCurTargetPosPrev = mCurTargetGo.transform.position;

            mDbgTargetName = mCurTargetGo.name;

        }
    }

    //==========================================================================================
    //==========================================================================================
    private void CheckTargetDead()
    {
        // Targets without a DamageTaker are never considered dead here.
        if (mCurTargetDt != null && mCurTargetDt.GetHealthFactor() <= 0)
        {
            SetStateSearching();
        }
    }

    //==========================================================================================
    //==========================================================================================
    private bool IsPotentialTargetAlive(GameObject go)
    {
        Debug.Log("Testing: " + go.name);
        // The children are searched here, as in SetTarget.
        DamageTaker dt = go.GetComponentInChildren<DamageTaker>();

        // Objects without a DamageTaker count as alive.
        if (dt == null)
        {
            return true;
        }

        if (dt.GetHealthFactor() > 0)
        {
            return true;
        }

        return false;
    }

    //==========================================================================================
    //==========================================================================================
    private Vector3 GetLead()
    {
        // Solves |p + v·t| = s·t for the intercept time t, where p is the target offset, v its
        // velocity and s the muzzle speed. Squaring gives (v·v − s²)t² + 2(p·v)t + p·p = 0.
        Vector3 v = mCurTargetVelocity;

        // Position starts at attachment
        Vector3 p;
        if(mAttach != null)
        {
            p = mCurTargetPos - mAttach.position;
        }
        else
        {
            p = mCurTargetPos - base.transform.position;
        }

        float a = v.sqrMagnitude - mProjectileSpeed * mProjectileSpeed; // lookahead: projectile speed changes will alter errors a lot
        float b = 2 * Vector3.Dot(p, v);
        float c = p.sqrMagnitude;

        // When the target is as fast as or faster than the bullet there is no guaranteed
        // intercept, so no lead is applied.
        if (a >= 0)
        {
            return Vector3.zero;
        }

        // With a below zero and c at least zero, b² − 4ac is never negative, and the two roots
        // have opposite signs or one of them is zero.
        float deter = Mathf.Sqrt(b * b - 4 * a * c);
        float r1 = (-b + deter) / (2 * a);
        float r2 = (-b - deter) / (2 * a);

        // r1 is never positive here, so a negative r1 selects r2. Example: p=(0,0,100),
        // v=(10,0,0), s=50 gives a=−2400, b=0, c=10000 and roots ±2.041, so tm=2.041. The lead is
        // then (20.4,0,0), and the intercept point is 102.06 units away, which is 2.041 s of
        // flight.
        float tm = (r1 < 0) ? r2 : r1;

        return v * tm;
    }
}
