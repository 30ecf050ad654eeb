/*
 * Simulates a fixed-wing aircraft on a Unity Rigidbody. Each physics step, MakePreCalcs works out
 * airspeed, angle of attack, stall state, pitch, roll and height above ground. SumInternalForces
 * and SumInternalTorques then turn those values and the shared inputState into thrust, lift, drag,
 * gravity and control torques, which FixedUpdate applies. Update handles gear, flaps, hook, dive
 * flaps, warning sounds, contrails, wheel contact and the water-drag timer. Trigger and collision
 * callbacks set the carrier and water zone flags and choose between crash, skid-stop or no
 * response, and each of the Initiate methods runs only while the crash state is still NONE.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;
using eV.Audio;

public class MFGFlightModel : AircraftBase
{
    /// <summary>
    /// Exactly half of FULLAIRDENSITY, so below mAsdMaxAlt the dynamic pressure 0.5·rho·v² takes a
    /// single multiply.
    /// </summary>
    const float HALFAIRDENSITY = 0.60557f;
    const float FULLAIRDENSITY = 1.21114f;
    /// <summary>
    /// Roughly 57.2958; converts the radian pitch and roll values to degrees.
    /// </summary>
    const float RAD2DEG = 360f / (Mathf.PI * 2f);
    /// <summary>
    /// Height above ground, taken from the downward raycast, above which the record-altitude
    /// message is sent.
    /// </summary>
    const float RECORD_ALT = 6000f;
    /// <summary>
    /// Gear will not retract or extend while testAltitudeAGL is below this height.
    /// </summary>
    const float GEAR_ANIM_AGL = 4f;

    /// <summary>
    /// testAltitudeAGL is in metres and is converted here to feet; Airspeed converts mVelocityMag
    /// from m/s to knots, so any flight-deck wind included in it is included here too.
    /// </summary>
    public override float Agl { get { return testAltitudeAGL * 3.28084f; } }
    public override float Airspeed { get { return mVelocityMag * 1.94384f; } }
    public override bool OnGround { get { return mOnGround; } }
    public override bool InCarrierAirspace { get { return mInCarrierAirspace; } }
    public override bool WheelsOnGround { get { return mWheelsOnGround; } }
    public override bool HookDown { get { return mArrestorExtended; } }

    public override Vector3 GetPosition()
    {
        return mRb.position;
    }

    public override Vector3 GetVelocity()
    {
        return mRb.velocity;
    }

    public override Vector3 GetCCIP()
    {
        // Runs 12 ballistic steps of 2 s each (iterations 0 through 11), so it looks up to 24 s
        // ahead.
        return GetImpactPoint(2f, 11);
    }

    public override float GetPitchInDegrees()
    {
        return mCurPitch * RAD2DEG;
    }

    #region FlightModel
    /// <summary>
    /// The order matters: MakePreCalcs fills in the velocity, altitude and stall values that
    /// ApplyBrakes and both summing methods read in the same step.
    /// </summary>
    private void FlightModel()
    {
        MakePreCalcs();
        ApplyBrakes();

        //sum via fixupdate
        SumInternalForces();
        SumInternalTorques();
    }
    #endregion

    #region DebugInspectorVars
    [Header("Debugging")]
    public float mTestVel;
    /// <summary>
    /// Although grouped with the debug fields, this is the live raycast height in metres that the
    /// ground, brake, gear and stall logic all read.
    /// </summary>
    public float testAltitudeAGL;
    public float testAlpha;
    public float testWheel;
    public float testMaxWheel;
    public float testMinWheel;
    [DisplayOnly]
    public float testRoll;
    /// <summary>
    /// Gain applied to the squared sideslip angle in RollBasedElevatorHelper; the result,
    /// rollElvValue, is added to the elevator input in SumInternalTorques.
    /// </summary>
    public float rollElvFact;
    [DisplayOnly]
    public float rollElvValue;
    #endregion

    #region Flight Model
    [Header("Flight Model")]
    public float mAsdMaxAlt = 5000f;
    public float mAsdMass = 4073f;
    public float mAsdThrust = 24890f;
    public float mAsdAlphaSlope = 0.11f;
    /// <summary>
    /// Angle of attack in degrees at which the aircraft enters the stall branch and lift reaches
    /// mcLCritical.
    /// </summary>
    public float mAsdAlphaCritical = 10.0f;
    /// <summary>
    /// While below mAsdBrakeAGL or in the arrestor zone, the angle of attack is capped at this
    /// value.
    /// </summary>
    public float mAsdGroundAlpha = 6.3f;
    public float mAsdDrag0Coef = 0.015f;
    public float mAsdDragGear = 0.1f;
    public float mAsdDragInvThrottle = 0.1f;
    public float mAsdDragWater = 0.5f;
    public float mAsdDragSqConst = 0.015f;
    public float mAsdWingArea = 29.17f;
    public float mAsdFlaps = 0.6f;
    public float mAsdLength = 9.99f;
    /// <summary>
    /// Height below which differential braking and ground steering act and pilot pitch and roll
    /// torque is cancelled; it also sets the lift-off height at 2.5 times this value.
    /// </summary>
    public float mAsdBrakeAGL = 1.8f;
    public float mAsdGroundAGL = 1.8f;
    public float mAsdRollTorque = 48000f;
    public float mAsdPitchTorque = 30000f;
    public float mAsdYawTorque = 48000f;
    /// <summary>
    /// Hard limit on the magnitude of the angle of attack, applied only once it is past critical.
    /// </summary>
    public float mAsdMaxAlpha = 25f;

    public float mAsdCofMZOffset = -1f;

    public float mAsdFullBrakeTorque = 0.01f;
    public float mAsdHalfBrakeTorque = 0.02f;

    public float mAsdStallMinus5 = 50f;
    public float mAsdGroundTurnCoef = 0.2f;

    public float mAsdMaxCamYaw = 15f;

    /// <summary>
    /// A collision whose closing speed along the contact normal is greater than this counts as a
    /// crash.
    /// </summary>
    public float mAsdDestructVelocity = 20f;

    public int mAsdMaxArmorHP = 100;

    [Range(0f, 1f)]
    public float mActiveZone = 0.05f;
    [Range(0.5f, 10f)]
    public float mAngDragFact = 2f;
    #endregion
    #region Cached References & Required Object
    #endregion
    #region Cached Constants
    /// <summary>
    /// Both sums are rebuilt from zero on every physics step and applied once in FixedUpdate.
    /// </summary>
    Vector3 mSumOfForces = Vector3.zero;
    Vector3 mSumOfTorques = Vector3.zero;
    /// <summary>
    /// mTerMask includes water and serves the altitude raycast and the impact prediction.
    /// mTerOnlyMask covers terrain only and is used for the gear check on aircraft with
    /// mAsdWaterWheel set.
    /// </summary>
    LayerMask mTerMask = new LayerMask();
    LayerMask mTerOnlyMask = new LayerMask();
    #endregion

    #region Audio Elements
    [Header("Audio")]
    public AudioClip testClip;
    public AudioClip mGearUpClip;
    public AudioClip mGearDownClip;
    public AudioClip mMach1Whine;
    public AudioClip mMach1End;
    public AudioClip mTireSqueal;
    public AudioClip mFailGear;
    public AudioClip mClipFlapsUp;
    public AudioClip mClipFlapsDown;
    private AudioSource mPitchTest;
    #endregion

    Rigidbody mRb;
    /// <summary>
    /// ApplyBrakes and SumInternalForces use the two front wheels without a null check, while
    /// mCenter is optional everywhere.
    /// </summary>
    public WheelCollider mFrontLeft;
    public WheelCollider mFrontRight;
    public WheelCollider mCenter;
    bool mOnGround = true;
    /// <summary>
    /// Ramps between 0 and 1 at 0.2 per second, rising on the ground and falling in the air; it
    /// weights how much flight-deck wind is added to airspeed.
    /// </summary>
    float mAirFactor = 1f;
    [BoxGroup("Debug", true, false, 0)]
    [DisplayAsString]
    bool mGearDown = true;
    public GameObject mTestBomb;
    Animator mAnimator;
    int mGearHash;

    /// <summary>
    /// Lift coefficient at zero angle of attack. It is the base of the linear lift curve and of
    /// mcLCritical.
    /// </summary>
    public float mAsdAlphaIntercept;
    /// <summary>
    /// Added in degrees to the measured angle of attack.
    /// </summary>
    public float mAsdWingAngle;
    /// <summary>
    /// Extra height added to mAsdBrakeAGL only for the ground zone used in SumInternalTorques.
    /// </summary>
    public float mAsdBrakeOffset;
    public float mAsdRudderTorque;
    public float mAsdCofMYOffset;

    /// <summary>
    /// Only assigned in the low-altitude branch of MakePreCalcs; above mAsdMaxAlt the last assigned
    /// value keeps being used.
    /// </summary>
    float mAirDensity;

    [DisplayOnly]
    Vector3 mVelocity;
    [DisplayOnly]
    Vector3 mVelocityLocal;
    Vector3 mAirFlowDir;

    /// <summary>
    /// True speed plus flight-deck wind weighted by mAirFactor; it feeds dynamic pressure, the yaw
    /// and ground thresholds, and the Airspeed property.
    /// </summary>
    float mVelocityMag;
    float mDynamicPressure;

    /// <summary>
    /// Both values are in radians, taken from the horizontal forward and right vectors in
    /// MakePreCalcs.
    /// </summary>
    float mCurPitch;
    float mCurRoll;
    float mCurAngleOfAttack;
    /// <summary>
    /// Lift coefficient at the critical angle, computed once in Start and used as the peak of the
    /// stall lift blend and in stall drag.
    /// </summary>
    float mcLCritical;
    float mCurcL;
    float mMachNumber;

    public float mAsdFlightDeckWind = 0f;
    float mDiveFlaps = 0;

    [ShowInInspector]
    float mYawEffect;

    [BoxGroup("Debug", true, false, 0)]
    [DisplayAsString]
    bool mFlapState;
    bool mInStall;
    float mInStallTimer;

    [BoxGroup("Debug", true, false, 0)]
    [DisplayAsString]
    bool mArrestorExtended;
    [BoxGroup("Debug", true, false, 0)]
    [DisplayAsString]
    bool mInArrestorZone;
    [BoxGroup("Debug", true, false, 0)]
    [DisplayAsString]
    bool mInWaterZone;
    bool mRecordAlt;
    [BoxGroup("Debug", true, false, 0)]
    [DisplayAsString]
    [ShowInInspector]
    bool mWheelsOnGround;

    [BoxGroup("Debug", true, false, 0)]
    [DisplayAsString]
    [ShowInInspector]
    bool mInCarrierAirspace;

    //strictly graphical
    public float mCamYaw;
    public float mCamPitch;

    /// <summary>
    /// A value of -1 means no warning is pending; a non-negative value counts down to the next
    /// stall warning sound.
    /// </summary>
    float mWarnTimer = -1f;
    float mWhineTimer = 0f;

    public float mAltFactor;
    /// <summary>
    /// Mach sound state: -1 lets the whine play, 1 means the end clip is pending, and 0 means the
    /// end clip has played and the whine stays off until speed drops below Mach 0.95.
    /// </summary>
    int mMach1Reset = -1;

    /// <summary>
    /// Absolute angle of attack over the critical angle, taken before the ground and stall clamps;
    /// it drives the torque scaling, stall warning and contrails.
    /// </summary>
    float mAlphaFraction;

    public float mDihedralEffect;
    public float mPitchStabilityEffect;

    /// <summary>
    /// Set by SetStateSnapshot so that Start does not overwrite the restored velocity.
    /// </summary>
    bool mSnapshot;

    /// <summary>
    /// Counts down from 2 seconds after lift-off so that camera yaw blends in gradually.
    /// </summary>
    float mTransitionTimer = 2f;

    /// <summary>
    /// Aircraft that can rest on water: water contact does not force a skid stop, and gear may
    /// retract at any height over water.
    /// </summary>
    public bool mAsdWaterWheel;

    [Header("References")]
    public TrailController mTrailController;




    public bool mAsdIsDiveBomber;

    /// <summary>
    /// Its mDetectTrigger flag is switched on above 20 m and off at or below it in
    /// CalculateAltitude.
    /// </summary>
    private eV.InterActMaterial mIAM;

    public GameObject mEfxCrashPrefab;

    /// <summary>
    /// While true, FixedUpdate skips all force and torque work.
    /// </summary>
    bool mDisablePhysics;

    [Header("Angular Drag")]
    public bool mAngDragEnable;
    public Vector3 mAngDragCoeff;
    [DisplayOnly]
    public Vector3 mAngDragCur;

    bool mInputEnabled = true;
    public float mAsdInitialSpeed;

    /// <summary>
    /// Velocities saved by DisablePhysics and restored by EnablePhysics.
    /// </summary>
    Vector3 mSleepVel = Vector3.zero;
    Vector3 mSleepAngVel = Vector3.zero;
    DamageTaker mDamageTaker;

    [BoxGroup("Debug", true, false, 0)]
    [DisplayAsString]
    bool mWaterDragActive;

    bool mFrontLeftGrounded;
    bool mFrontRightrounded;

    [BoxGroup("Debug", true, false, 0)]
    [DisplayAsString]
    WheelState mFrontLeftState;
    [BoxGroup("Debug", true, false, 0)]
    [DisplayAsString]
    WheelState mFrontRightState;
    [BoxGroup("Debug", true, false, 0)]
    [DisplayAsString]
    WheelState mCenterState;
    Vector3 mImpactPos = Vector3.zero;

    /// <summary>
    /// Water drag stays active until this timer, reloaded with mWaterDragTime on water contact,
    /// runs out.
    /// </summary>
    float mWaterDragTimer = 0f;
    float mWaterDragTime = 3f;

    AircraftInputMultiplexer mInputMultiplexer;

    void Awake()
    {
        mRb = GetComponent<Rigidbody>();
        mDamageTaker = GetComponent<DamageTaker>();

        // Layer names must match the project's layers, or the masks leave those surfaces out.
        mTerMask = LayerMask.GetMask("Terrain", "Water");
        mTerOnlyMask = LayerMask.GetMask("Terrain");


        mAnimator = GetComponentInChildren<Animator>();
        mGearHash = Animator.StringToHash("GearDown");

        // The hook release in SumInternalForces goes through this scene-wide object, so one must
        // exist whenever the hook can engage.
        mInputMultiplexer = FindObjectOfType<AircraftInputMultiplexer>();


        mIAM = GetComponent<eV.InterActMaterial>();
    }


    void Start()
    {
        EnableInput(true);

        Vector3 zero = Vector3.zero;

        if (mRb)
        {
            // Extra solver iterations and a high angular velocity limit allow fast rotation and
            // steady wheel contact at this mass.
            mRb.solverIterations = 30;
            mRb.maxAngularVelocity = 180f;
            mRb.mass = mAsdMass;
            // The centre of mass is reset first, so the offsets that follow are applied to the
            // default and not added to an earlier custom value.
            mRb.ResetCenterOfMass();
            mRb.centerOfMass = new Vector3(0f, mAsdCofMYOffset, mAsdCofMZOffset);

            // When a snapshot has already been applied, its velocity is kept.
            if (!mSnapshot)
            {
                if (mAsdInitialSpeed <= 0.02f)
                {
                    // A tiny push along the flattened nose, at most 0.1 m/s. Its squared magnitude
                    // stays under 1, so MakePreCalcs adds no deck wind to it.
                    Vector3 dd = mRb.transform.forward;
                    dd.y = 0f;
                    dd *= 0.1f;
                    mRb.velocity = dd;
                    mRb.angularVelocity = zero;
                }
                else
                {
                    mRb.velocity = mAsdInitialSpeed * transform.forward;
                    mRb.angularVelocity = zero;
                }
            }
        }

        // Lift at the critical angle on the linear curve. For example, with an intercept of 0, a
        // slope of 0.11 and a critical angle of 10, it is 1.1.
        mcLCritical = mAsdAlphaIntercept + mAsdAlphaSlope * mAsdAlphaCritical;
        mWarnTimer = -1f;

        if (mAnimator)
        {
            // Plays the gear clip directly so the model matches mGearDown at once instead of
            // animating into it.
            mAnimator.SetBool(mGearHash, mGearDown);

            if (mGearDown)
            {
                mAnimator.Play("Wheels_Down");
            }
            else
            {
                mAnimator.Play("Wheels_Up");
            }
        }

        mMach1Reset = -1;

        mCrashState = CrashState.NONE;
        mInCarrierAirspace = false;

        // With fixed gear, mGearDown stays true, so gear drag always applies and gear-up belly
        // landings never trigger.
        if (!mRetractableGear)
        {
            mGearDown = true;
        }
    }

    /// <summary>
    /// Syncs the gear animation again whenever the component is re-enabled.
    /// </summary>
    void OnEnable()
    {
        if (mAnimator != null)
        {
            mAnimator.SetBool(mGearHash, mGearDown);

            if (mGearDown)
            {
                mAnimator.Play("Wheels_Down");
            }
            else
            {
                mAnimator.Play("Wheels_Up");
            }
        }
    }

    void MakePreCalcs()
    {
        mVelocity = mRb.velocity;

        if (mRb.velocity.sqrMagnitude > 1f)
        {
            // Deck wind is only added once the body moves faster than 1 m/s, and it fades through
            // mAirFactor after leaving the ground.
            mVelocityMag = mRb.velocity.magnitude + mAsdFlightDeckWind * mAirFactor;
        }
        else
        {
            mVelocityMag = mRb.velocity.magnitude;
        }

        mTestVel = mRb.velocity.magnitude;
        // Mach number uses true speed over 340.29 m/s and leaves out the deck wind.
        mMachNumber = mTestVel / 340.29f;
        // Points opposite the motion. It is a zero vector when the body is still, which leaves
        // drag at zero.
        mAirFlowDir = -1f * mVelocity.normalized;

        if (transform.position.y > mAsdMaxAlt)
        {
            // Example: with mAsdMaxAlt at 5000, a height of 5300 gives dif 0.5 and mAltFactor 0.5,
            // and at 5600 or above the factor is 0.
            float dif = (transform.position.y - mAsdMaxAlt) / 600;
            dif = Mathf.Clamp(dif, 0f, 1f);
            mAltFactor = 1f - dif;
            mDynamicPressure = (0.5f * mAirDensity) * mVelocityMag * mVelocityMag;
        }
        else
        {
            mAirDensity = FULLAIRDENSITY;
            mAltFactor = 1f;
            mDynamicPressure = HALFAIRDENSITY * mVelocityMag * mVelocityMag;
        }

        mVelocityLocal = transform.InverseTransformDirection(mVelocity);
        Vector2 localXZ = new Vector2(mVelocityLocal.x, mVelocityLocal.z);

        // Below 7.05 m/s, sideslip is ignored so that slow taxiing produces no weathervane torque.
        if (mVelocityMag < 7.05f)
        {
            mYawEffect = 0f;
        }
        else
        {
            // The sideslip angle. For example, local x 10 and z 100 gives about 0.099 radians.
            mYawEffect = Mathf.Atan2(localXZ.x, localXZ.magnitude);
        }

        mCamPitch = 0f;

        // Angle of attack from the local vertical against horizontal flow. For example, a local y
        // of -5 at 100 m/s forward gives atan2(5, 100), about 2.86 degrees, before the wing angle
        // is added.
        Vector2 yZ = new Vector2(localXZ.magnitude, -mVelocityLocal.y);
        yZ.Normalize();

        mCurAngleOfAttack = Mathf.Atan2(yZ.y, yZ.x);
        mCurAngleOfAttack *= RAD2DEG;
        mCurAngleOfAttack += mAsdWingAngle;

        testAlpha = mCurAngleOfAttack;

        mAlphaFraction = mCurAngleOfAttack / mAsdAlphaCritical;

        if (mAlphaFraction < 0f)
        {
            mAlphaFraction *= -1;
        }

        // testAltitudeAGL and mOnGround still hold the previous step's values here, because
        // CalculateAltitude only runs at the end of this method.
        if (testAltitudeAGL < mAsdBrakeAGL || mInArrestorZone)
        {
            if (mCurAngleOfAttack > mAsdGroundAlpha)
            {
                mCurAngleOfAttack = mAsdGroundAlpha;
            }
        }

        // Past the critical angle, the angle is clamped to ±mAsdMaxAlpha and the stall flag is
        // set. The stall message is sent on every airborne step while the stall lasts.
        if (mCurAngleOfAttack > mAsdAlphaCritical || mCurAngleOfAttack < -mAsdAlphaCritical)
        {
            if (mCurAngleOfAttack > mAsdMaxAlpha)
            {
                mCurAngleOfAttack = mAsdMaxAlpha;
            }

            if (mCurAngleOfAttack < -mAsdMaxAlpha)
            {
                mCurAngleOfAttack = -mAsdMaxAlpha;
            }

            mInStall = true;

            if (!mOnGround)
            {
                MsgPlyrInStall.Send(gameObject);
            }
        }
        else
        {
            // Recovery is only reported when an airborne stall ends at or below mAsdMaxAlt above
            // ground.
            if (mInStall && !mOnGround && testAltitudeAGL <= mAsdMaxAlt)
            {
                MsgPlyrRcvrStall.Send(gameObject);
            }

            mInStall = false;
        }

        Vector3 flatFwd = transform.forward;
        float flatY = flatFwd.y;
        flatFwd.y = 0f;

        if (flatFwd.sqrMagnitude > 0f)
        {
            flatFwd.Normalize();
            Vector3 pitchVector = transform.InverseTransformDirection(flatFwd);
            // The flattened forward vector in local space gives pitch. Nose 30 degrees above the
            // horizon gives local y -0.5 and z 0.866, so about -0.524 radians; the sign is
            // reversed when the nose is below the horizon.
            mCurPitch = Mathf.Atan2(pitchVector.y, pitchVector.z);

            // Up crossed with the horizontal forward gives the horizontal right vector; its local
            // angle is the bank, 0 when level.
            Vector3 planeRight = Vector3.Cross(Vector3.up, flatFwd);
            Vector3 rollVector = transform.InverseTransformDirection(planeRight);
            mCurRoll = Mathf.Atan2(rollVector.y, rollVector.x);
        }
        else
        {
            // Pointing straight up or down leaves no horizontal heading, so pitch is set to ±π and
            // the roll is picked at random.
            if (flatY >= 0f)
            {
                mCurPitch = Mathf.PI;
            }
            else
            {
                mCurPitch = -Mathf.PI;
            }

            mCurRoll = Random.Range(-Mathf.PI, Mathf.PI);
        }

        testRoll = mCurRoll * RAD2DEG;

        if (mOnGround)
        {
            mCamYaw = 0;
            mTransitionTimer = 2f;
        }
        else if (mTransitionTimer > 0f)
        {
            // Example: with one second left on the timer, camera yaw is half the sideslip angle.
            mCamYaw = mYawEffect * ((2f - mTransitionTimer) / 2f);
        }
        else
        {
            mCamYaw = mYawEffect;
        }

        CalculateAltitude();

        bRoll = mCurRoll;
        bPitch = mCurPitch;
    }

    void SumInternalForces()
    {
        mSumOfForces = Vector3.zero;

        //sum throttle
        mSumOfForces += inputState.throttle * mAsdThrust * mAltFactor * transform.forward;

        // A tiny motor torque is set when parked with throttle above 0.1, and it is cleared once
        // speed reaches 0.03 m/s.
        if (mOnGround && mVelocityMag < 0.03f && inputState.throttle > 0.1f)
        {
            mFrontLeft.motorTorque = 0.001f;
            mFrontRight.motorTorque = 0.001f;
            if (mCenter != null)
            {
                mCenter.motorTorque = 0.001f;
            }
        }


        if (mOnGround && mVelocityMag >= 0.03f)
        {
            mFrontLeft.motorTorque = 0f;
            mFrontRight.motorTorque = 0f;
            if (mCenter != null)
            {
                mCenter.motorTorque = 0f;
            }
        }

        // After a crash, while wheels touch the ground, angular drag climbs by 0.15 per second
        // within 0.2 to 10 to stop the spin.
        if(mCrashState != CrashState.NONE && mWheelsOnGround)
        {
            mRb.angularDrag += 0.15f * EvTime.deltaGameTime;
            mRb.angularDrag = Mathf.Clamp(mRb.angularDrag, 0.2f, 10f);
        }

        if (mArrestorExtended && mInArrestorZone)
        {
            // Braking force of 1.4 times mAsdThrust opposite the nose, more than the thrust term
            // for any throttle below 1.4.
            mSumOfForces+= -1.4f * mAsdThrust * transform.forward;

            // Below 1 m/s the hook request is cleared and the aircraft is stopped dead.
            if (mRb.velocity.magnitude <= 1.0f)
            {
                mInputMultiplexer.Hook = false;
                mRb.velocity = Vector3.zero;
            }
        }
        //sum drag forces
        //complex way
        float cL, cD;

        if (mInStall)
        {
            //plane falls off, forward momentum lost, camera tracked to incidence angle lerp
            if (mCurAngleOfAttack > mAsdAlphaCritical)
            {
                // Lift drops linearly from mcLCritical to 0.1 over 21 degrees past critical. With
                // a critical angle of 10, an angle of 20.5 gives t 0.5, so cL is about 0.6 when
                // mcLCritical is 1.1.
                cL = Mathf.Lerp(mcLCritical, 0.1f, (mCurAngleOfAttack - mAsdAlphaCritical) / 21.0f);
            }
            else
            {
                cL = 0.1f;
            }


            // On the negative side this overwrites the 0.1 set above with the mirrored blend.
            if (mCurAngleOfAttack < -mAsdAlphaCritical)
            {
                cL = Mathf.Lerp(-mcLCritical, -0.1f, -(mCurAngleOfAttack + mAsdAlphaCritical) / 21.0f);
            }
            else if (mCurAngleOfAttack <= mAsdAlphaCritical)
            {
                cL = -0.1f;
            }

            // Stall drag is fixed at the drag of critical lift and ignores flaps, gear and
            // airbrake.
            cD = mAsdDrag0Coef + mAsdDragSqConst * mcLCritical * mcLCritical;
        }
        else
        {
            // Linear lift curve plus flap lift, with flaps input scaled by mAsdFlaps.
            cL = mAsdAlphaIntercept + mAsdAlphaSlope * mCurAngleOfAttack + mAsdFlaps * inputState.flaps;

            if (cL >= 0f)
            {
                mCurcL = cL;
            }
            else
            {
                mCurcL *= -1.0f;
            }

            if (mCurcL > mcLCritical)
            {
                mCurcL = mcLCritical;
            }

            // Drag polar. For example, cL 0.5 gives 0.015 + 0.015·0.25 = 0.01875 before the flap,
            // airbrake, gear or throttle-off and water terms are added.
            cD = mAsdDrag0Coef + mAsdDragSqConst * (cL * cL);
            cD += mAsdFlaps * 0.5f * inputState.flaps;
            cD += 1.0f * inputState.airbrake;

            if (mGearDown)
            {
                cD += mAsdDragGear;
            }
            else
            {
                cD += mAsdDragInvThrottle * (1f - inputState.throttle);
            }

            if (mWaterDragActive)
            {
                cD += mAsdDragWater;
            }
        }

        //lift and drag
        //
        //L = QSCl
        //D = QSCd

        float temp = mDynamicPressure * mAsdWingArea;

        // Lift fades with mAltFactor on top of q, while drag uses q alone.
        mSumOfForces += temp * mAltFactor * cL * transform.up; //lift
        mSumOfForces += temp * cD * mAirFlowDir; //drag

        //apply gravity

        mSumOfForces += mAsdMass * -9.8f * Vector3.up;
    }

    void SumInternalTorques()
    {
        //torques are stable relative to airspeed in level flight up to some point
        float alphaScalar = 1f;
        float groundScalar = 0f;

        mSumOfTorques.Set(0f, 0f, 0f);

        if (!mInStall)
        {
            // Control authority falls with angle of attack. A fraction of 0.5 gives 0.9 and 1
            // gives 0.6, with a floor of 0.4. In a stall it stays at 1.
            alphaScalar = 1f - 0.4f * mAlphaFraction * mAlphaFraction;

            if (alphaScalar < 0.4f)
            {
                alphaScalar = 0.4f;
            }
        }

        if (testAltitudeAGL <= mAsdBrakeAGL + mAsdBrakeOffset || mInArrestorZone)
        {
            //use this to 'squish' out the pitching forces
            groundScalar = mVelocityMag / 10f;

            if (groundScalar > 1f)
            {
                groundScalar = 1f;
            }

            float sLevel = 0;
            float testPitch = testAlpha;
            // testAlpha is the angle before the ground cap, so this measures how far the nose is
            // held above the ground angle while on the ground.
            if (testPitch > mAsdGroundAlpha && mOnGround)
            {
                //flying the plane into the ground
                if (testPitch > mAsdAlphaCritical)
                {
                    testPitch = mAsdAlphaCritical;
                }

                // Example: with a ground angle of 6.3, a critical angle of 10 and an angle of
                // 8.15, sLevel is 0.5 times groundScalar. The torque about +right lowers the nose
                // under Unity's left-handed rotation.
                sLevel = groundScalar * ((testPitch - mAsdGroundAlpha) / (mAsdAlphaCritical - mAsdGroundAlpha));
                mSumOfTorques += (1f * sLevel * mAsdPitchTorque) * transform.right;
            }

            // Pilot pitch and roll torque is cancelled entirely in the ground zone.
            alphaScalar = 0f;
        }


        mSumOfTorques += -(inputState.elevator + rollElvValue) * mAsdPitchTorque * alphaScalar * transform.right;
        mSumOfTorques += -inputState.aileron * mAsdRollTorque * alphaScalar * transform.forward;
        // Sideslip to the right yaws the nose toward the relative wind, which steadies the
        // heading.
        mSumOfTorques += mYawEffect * mAsdYawTorque * transform.up;  //stability tuning

        //apply rudder torque
        mSumOfTorques += inputState.rudder * mAsdRudderTorque * transform.up;  //yaw control

        mSumOfTorques += mVelocityLocal.x * mDihedralEffect * transform.forward;  //dihedral effect - rolling forces for body roll into sideslip
        mSumOfTorques += mCurAngleOfAttack * mPitchStabilityEffect * transform.right; //pitch stability (only used enough to help stall characteristics)

        // On water, aileron yaws the aircraft about world up at a quarter of yaw torque, and
        // ground steering is skipped.
        if (mInWaterZone)
        {
            mSumOfTorques += mAsdYawTorque * Vector3.up * inputState.aileron * 0.25f;
        }
        else if (testAltitudeAGL <= mAsdBrakeAGL || mInArrestorZone)
        {
            float dAil = inputState.aileron;
            float dEle = inputState.elevator;

            // Any elevator input below 0.2, negative included, allows a fixed-size ground turn
            // once the aileron passes ±0.2.
            if (dEle < .2f)
            {
                if (dAil < -0.2f)
                {
                    mSumOfTorques += -mAsdGroundTurnCoef * mAsdYawTorque * Vector3.up;
                }
                else if (dAil > 0.2f)
                {
                    mSumOfTorques += mAsdGroundTurnCoef * mAsdYawTorque * Vector3.up;
                }
            }
        }
        
        // Only the torques are divided by mTimeScale; forces are not.
        mSumOfTorques *= 1f / mTimeScale;
    }

    void CalculateAltitude()
    {
        RaycastHit hit;

        // If the raycast hits nothing, testAltitudeAGL keeps its last value.
        if (Physics.Raycast(transform.position, Vector3.down, out hit, Mathf.Infinity, mTerMask))
        {
            testAltitudeAGL = hit.distance;
        }

        // Hysteresis: lift-off needs 2.5 times mAsdBrakeAGL (4.5 m at 1.8), while landing needs
        // mAsdGroundAGL or less.
        if (mOnGround && testAltitudeAGL > mAsdBrakeAGL * 2.5f)
        {
            mOnGround = false;
        }
        else if (!mOnGround)
        {
            if (testAltitudeAGL <= mAsdGroundAGL)
            {
                mOnGround = true;
            }

            // Record and max-altitude messages repeat every airborne step above their heights. The
            // recovery message fires once, on return to mAsdMaxAlt or lower.
            if (testAltitudeAGL > RECORD_ALT)
            {
                MsgPlayerRecordAlt.Send(gameObject);
                mRecordAlt = true;
            }
            else if (testAltitudeAGL > mAsdMaxAlt && !mRecordAlt)
            {
                MsgPlayerMaxAlt.Send(gameObject);
            }
            else if (mRecordAlt && testAltitudeAGL <= mAsdMaxAlt)
            {
                MsgPlayerRecordRecoverAlt.Send(gameObject);
                mRecordAlt = false;
            }
        }

        // The arrestor zone always counts as ground, whatever the height.
        if (mInArrestorZone)
        {
            mOnGround = true;
        }

        if (mIAM != null)
        {
            if (mIAM.mDetectTrigger)
            {
                if (testAltitudeAGL <= 20f)
                {
                    mIAM.mDetectTrigger = false;
                }
            }
            else
            {
                if (testAltitudeAGL > 20f)
                {
                    mIAM.mDetectTrigger = true;
                }
            }
        }
    }

    void ApplyBrakes()
    {
        float dAil = inputState.aileron;

        // Both main wheels, and the centre wheel if present, start with the same brake torque
        // scaled by the wheel-brake input.
        mFrontLeft.brakeTorque = mAsdFullBrakeTorque * inputState.wheelBrakes;
        mFrontRight.brakeTorque = mFrontLeft.brakeTorque;

        if (mCenter != null)
        {
            mCenter.brakeTorque = mFrontLeft.brakeTorque;
        }

        // Near the ground, aileron past ±0.2 brakes only the wheel on that side and frees the
        // others. For example, an aileron of -0.6 gives the left wheel 0.02·0.6 = 0.012.
        if (testAltitudeAGL <= mAsdBrakeAGL || mInArrestorZone)
        {
            if (dAil < -0.2f)
            {
                mFrontRight.brakeTorque = 0f;
                mFrontLeft.brakeTorque = -mAsdHalfBrakeTorque * dAil;

                if (mCenter != null)
                {
                    mCenter.brakeTorque = 0f;
                }
            }
            else if (dAil > 0.2f)
            {
                mFrontRight.brakeTorque = mAsdHalfBrakeTorque * dAil;
                mFrontLeft.brakeTorque = 0f;

                if (mCenter != null)
                {
                    mCenter.brakeTorque = 0f;
                }
            }
        }
    }

    public void DamageReport(float pct)
    {
        MsgPlayerDamaged.Send(transform.gameObject, pct);

        // Only a first drop to zero or less while not already crashing starts the shoot-down.
        if (mCrashState == CrashState.NONE && pct <= 0f)
        {
            InitiateShotDown();
        }
    }

    public void OnDamage(DamageTaker.DamageInfo di)
    {
        MsgPlayerDamaged.Send(gameObject, di.pct);

        if (mCrashState == CrashState.NONE && di.pct <= 0f)
        {
            InitiateShotDown();
        }
    }

    public override void SetStateSnapshot(AircraftStateSnapshot s, bool onGround, bool mUseCruiseSpeed)
    {
        // The snapshot gives the spawn point's pose, so the ground-spawn child's local offset and
        // rotation are reversed to place the body itself.
        if (onGround && mGroundSpawnOffset != null)
        {
            transform.position = new Vector3(s.mPosition.x, s.mPosition.y, s.mPosition.z);
            transform.rotation = new Quaternion(s.mRotation.x, s.mRotation.y, s.mRotation.z, s.mRotation.w);

            transform.Translate(-mGroundSpawnOffset.localPosition);
            Vector3 tempRot = mGroundSpawnOffset.localRotation.eulerAngles;
            transform.Rotate(-tempRot);
        }
        else
        {
            transform.position = new Vector3(s.mPosition.x, s.mPosition.y, s.mPosition.z);
            transform.rotation = new Quaternion(s.mRotation.x, s.mRotation.y, s.mRotation.z, s.mRotation.w);
        }



        if (mRb)
        {
            if (mUseCruiseSpeed)
            {
                // Cruise mode replaces the stored velocity with cruise speed along the restored
                // nose.
                mRb.velocity = transform.rotation * Vector3.forward * mCruiseVelocity;
            }
            else
            {
                mRb.velocity = s.mVelocity;
            }

            mRb.angularVelocity = s.mAngularVelocity;
        }

        mOnGround = onGround;
        mAirFactor = 1;
        inputState.throttle = s.mThrottle;
        mInStall = false;

        // Stops Start from overwriting the velocity if Start has not run yet.
        mSnapshot = true;

        // Runs after the pose and mOnGround are set, so that the gear call below checks the new
        // height above ground.
        MakePreCalcs();
        SetGearState(s.mGear, false);
    }

    public override void SetFlightDeckWind(float speed)
    {
        mAsdFlightDeckWind = speed;
    }

    public override void EnableInput(bool flag)
    {
        mInputEnabled = flag;
        inputState.enabled = flag;
    }

    public float GetHeadingInDegrees()
    {
        return this.transform.eulerAngles.y;
    }

    public override float GetRollInDegrees()
    {
        return mCurRoll * RAD2DEG;
    }

    public override void EnablePhysics()
    {
        mRb.isKinematic = false;

        // Restores the velocities saved by DisablePhysics. Otherwise the current velocity is only
        // recorded.
        if (mDisablePhysics)
        {
            mRb.velocity = mSleepVel;
            mRb.angularVelocity = mSleepAngVel;
        }
        else
        {
            mSleepVel = mRb.velocity;
        }

        mDisablePhysics = false;

        mRb.WakeUp();
    }

    public override void DisablePhysics()
    {
        // The velocities are saved before the body turns kinematic, so EnablePhysics can bring
        // them back.
        mSleepVel = mRb.velocity;
        mSleepAngVel = mRb.angularVelocity;

        mRb.isKinematic = true;

        mRb.Sleep();

        mDisablePhysics = true;
    }

    public override void LevelAircraft()
    {
        Vector3 flatForward = transform.forward;
        flatForward.y = 0f;

        // Removes pitch and roll while keeping the heading, then points the existing speed along
        // the levelled nose.
        transform.rotation = Quaternion.LookRotation(flatForward.normalized, Vector3.up);

        mRb.angularVelocity = Vector3.zero;
        mRb.velocity = flatForward.normalized * mRb.velocity.magnitude;
    }
    public override void SetEngineData(float v)
    {
        mAsdThrust = v;
    }

    public override void SetArmorData(float v)
    {
        mAsdMaxArmorHP = (int)v;

        // Current and total hit points become the base points plus armour, and the old total is
        // kept as the base.
        mDamageTaker.mHitPointsCur = mDamageTaker.mHitPoints + mAsdMaxArmorHP;
        mDamageTaker.mHitPointsBase = mDamageTaker.mHitPoints;
        mDamageTaker.mHitPoints = mDamageTaker.mHitPointsCur;
    }

    public Vector3 GetCalculatedImpactPoint()
    {
        return mImpactPos;
    }








    private void UpdateGearState()
    {
        if (!mRetractableGear)
        {
            return;
        }

        // Only acts when the requested gear differs from the actual state. If an animation is
        // refused near the ground, this retries every frame.
        if (inputState.gear == mGearDown)
        {
            return;
        }

        SetGearState(inputState.gear, true);
    }
    private void SetGearState(bool flag, bool playSound)
    {
        // The request is stored before animating, so a refused change leaves request and actual
        // state different until UpdateGearState retries.
        inputState.gear = flag;
        if (inputState.gear)
        {
            AnimateGearDown(playSound);
        }
        else
        {
            AnimateGearUp(playSound);
        }
    }

    private void UpdateFlapState()
    {
        // Flap input above 0.5 counts as flaps down for the sound cue.
        bool state = (inputState.flaps > 0.5f);

        if (mFlapState != state)
        {
            mFlapState = state;
            if (mFlapState)
            {
                EvUiAudioManager.Instance.PlayClip(mClipFlapsDown);
            }
            else
            {
                EvUiAudioManager.Instance.PlayClip(mClipFlapsUp);
            }
        }
    }

    public void UpdateHookState()
    {
        // The hook follows the input directly, and it reuses the gear clips for its sounds.
        if (mArrestorExtended != inputState.hook)
        {
            mArrestorExtended = inputState.hook;

            if (mArrestorExtended)
            {
                EvUiAudioManager.Instance.PlayClip(mGearDownClip);
            }
            else
            {
                EvUiAudioManager.Instance.PlayClip(mGearUpClip);
            }
        }
    }

    bool IsTooCloseToGround()
    {
        return testAltitudeAGL < GEAR_ANIM_AGL;
    }

    private void AnimateGearUp(bool useSound = true)
    {
        if (!mRetractableGear) { return; }

         // Ordinary gear will not retract below GEAR_ANIM_AGL. Water-wheel aircraft only check
         // terrain, so they can retract over water, or when no terrain lies below.
         if(!mAsdWaterWheel)
        {
            if (IsTooCloseToGround())
            {
                return;
            }
        }
        else
        {
            //do a raycast and figure out if its land and too close to the landw
            RaycastHit hit;

            if (Physics.Raycast(transform.position, Vector3.down, out hit, Mathf.Infinity, mTerOnlyMask))
            {
                if (hit.distance < GEAR_ANIM_AGL)
                {
                    return;
                }
            }
        }

        // The sound plays only when the gear was actually down.
        if (mGearUpClip != null && useSound && mGearDown)
        {
            EvUiAudioManager.Instance.PlayClip(mGearUpClip);
        }

        mGearDown = false;

        if (mAnimator)
        {
            mAnimator.SetBool(mGearHash, mGearDown);
        }

        // The wheel colliders are switched off with the gear up, so ground contact then falls to
        // the hull colliders.
        if (mFrontLeft)
        {
            mFrontLeft.gameObject.SetActive(false);
        }

        if (mFrontRight)
        {
            mFrontRight.gameObject.SetActive(false);
        }

        if (mCenter)
        {
            mCenter.gameObject.SetActive(false);
        }
    }

    private void AnimateGearDown(bool useSound = true)
    {
        if (!mRetractableGear) { return; }

        if (!mAsdWaterWheel)
        {
            //dont animate the gear too close to the ground, avoid spinny bug case
            if (IsTooCloseToGround()) { return; }
        }

        if (mGearDownClip != null && useSound && !mGearDown)
        {
            EvUiAudioManager.Instance.PlayClip(mGearDownClip);
        }

        mGearDown = true;

        if (mAnimator)
        {
            mAnimator.SetBool(mGearHash, mGearDown);
        }

        // Velocity is saved and restored around the reactivation of the wheel colliders, so
        // enabling them does not change the body's motion.
        Vector3 savevel = mRb.velocity;
        Vector3 saveang = mRb.angularVelocity;

        if (mFrontLeft)
        {
            mFrontLeft.gameObject.SetActive(true);
        }

        if (mFrontRight)
        {
            mFrontRight.gameObject.SetActive(true);
        }

        if (mCenter)
        {
            mCenter.gameObject.SetActive(true);
        }

        mRb.velocity = savevel;
        mRb.angularVelocity = saveang;
    }

    private void UpdateStallWarning(float deltaTime)
    {
        //test of combo siren and stall sounds
        if (mWarnTimer >= 0)
        {
            mWarnTimer -= deltaTime;

            if (mWarnTimer < 0 && !mOnGround)
            {
                EvUiAudioManager.Instance.PlayClip(testClip);
            }
        }
        else
        {
            if (mAlphaFraction >= 0.7f)
            {
                float clamp = mAlphaFraction;

                if (clamp > 1f)
                {
                    clamp = 1f;
                }

                // The warning interval shrinks as the angle rises: a fraction of 0.7 gives about
                // 1.0 s and 1 or more gives 0.2 s.
                mWarnTimer = ((-2.66f * clamp) + 2.86f);
            }
        }
    }

    private void UpdateMachWhine(float deltaTime)
    {
        // Dropping below Mach 0.95 arms the whine and the end clip again.
        if (mMachNumber < 0.95f)
        {
            mMach1Reset = -1;
            return;
        }
        else if (mMachNumber > 1f)
        {
            if (mPitchTest != null)
            {
                mPitchTest.volume = 0f;
            }

            if (mMach1End != null)
            {
                // On first passing Mach 1, with an end clip assigned, the state moves to 1 and
                // this frame returns early.
                if (mMach1Reset == -1)
                {
                    mMach1Reset = 1;
                    return;
                }
            }
        }

        // Volume rises from 0.5 at Mach 0.95 to 1 at Mach 1.
        float vol = 10f * mMachNumber - 9.0f;
        vol = Mathf.Clamp(vol, 0f, 1f);

        mWhineTimer -= deltaTime;

        // Every 3 seconds, either the whine restarts or the end clip and Mach 1 message play once,
        // which moves the state to 0.
        if (mWhineTimer <= 0f)
        {
            if (!mOnGround && mMach1Whine != null && mMach1Reset == -1)
            {
                mPitchTest = EvUiAudioManager.Instance._PlayClip(mMach1Whine, vol);
            }
            else if (!mOnGround && mMach1End != null && mMach1Reset == 1)
            {
                EvUiAudioManager.Instance.PlayClip(mMach1End);
                MsgPlayerMach1.Send(gameObject);

                mMach1Reset = 0;
            }

            mWhineTimer = 3.0f;
        }

        if (mPitchTest != null)
        {
            mPitchTest.volume = vol;
        }
    }

    void FixedUpdate()
    {
        //physics stuff
        if (mDisablePhysics) { return; }
        
        FlightModel();

        // Forces and torques are added once per step after FlightModel, and the angular damping is
        // added directly after them.
        mRb.AddForce(mSumOfForces);
        mRb.AddTorque(mSumOfTorques);

        AngularDrag();
    }

    void Update()
    {
        UpdateGearState();
        UpdateDiveFlaps();
        UpdateFlapState();
        UpdateHookState();

        //cal all variables used for flight and graphical displays

        if (!mOnGround)
        {
            //stalling stuff
            UpdateStallWarning(EvTime.deltaGameTime);
            UpdateMachWhine(EvTime.deltaGameTime);
        }

        if (mTransitionTimer > 0f)
        {
            mTransitionTimer -= EvTime.deltaGameTime;
        }

        if (mOnGround)
        {
            // Ramps at 0.2 per second; it takes 5 seconds to go fully either way.
            mAirFactor += 0.2f * EvTime.deltaGameTime;
            if (mAirFactor > 1f)
            {
                mAirFactor = 1f;
            }
        }
        else
        {
            mAirFactor -= 0.2f * EvTime.deltaGameTime;
            if (mAirFactor < 0f)
            {
                mAirFactor = 0f;
            }
        }

        if (mInStall)
        {
            mInStallTimer += EvTime.deltaGameTime;
            // After 4 seconds in stall, the deep-stall message repeats every frame until the stall
            // ends.
            if (mInStallTimer > 4f)
            {
                MsgMiscTask.Send(gameObject);
                Debug.Log("Deep stall!!/n");
            }
        }
        else
        {
            mInStallTimer = 0f;
        }

        UpdateContrails();
        UpdateLandingGearStatus();
        UpdateWaterDrag();
    }

    void UpdateDiveFlaps()
    {
        if(mIm == null) { return; }

        if (!mAsdIsDiveBomber) { return; }

        // Drops by 0.01 each frame, so the flaps retract when the dive conditions stop holding.
        if (mDiveFlaps > 0.01f)
        {
            mDiveFlaps -= 0.01f;
        }

        //lerp to full flaps over some time when within a pitch range above ~90 degrees
        //raise the flaps and dec pitch as needed
        float void_ground_speed = 103f;

        //if we are pitched above ~45 with some velocity
        if (mCurPitch > .78f || mCurPitch < -.78f)
        {
            if (mTestVel > void_ground_speed)
            {
                mDiveFlaps = (mTestVel - void_ground_speed) / 32f;
                mDiveFlaps = Mathf.Clamp01(mDiveFlaps);
            }
        }

        // The same value drives both flaps and airbrake, so it feeds the lift and drag terms
        // through inputState.
        mIm.SetFlaps(mDiveFlaps);
        mIm.SetAirbrake(mDiveFlaps);
    }

    void OnTriggerEnter(Collider other)
    {
        HandleTriggerCrash(other.gameObject);

        // The tags set the carrier arrestor, carrier airspace and water flags that the altitude,
        // force and torque code reads.
        if (other.transform.tag == "CarrierZone")
        {
            mInArrestorZone = true;
        }
        else if (other.transform.tag == "CarrierAirspace")
        {
            mInCarrierAirspace = true;
        }
        else if (other.transform.tag == "WaterZone")
        {
            mInWaterZone = true;
        }
    }

    void HandleTriggerCrash(GameObject go)
    {
        if (mCrashState != CrashState.NONE)
        {
            return;
        }

        // Terrain and water are left to OnCollisionEnter. Other objects only crash the aircraft if
        // they carry an InterActMaterial with detection on and no DamageDoer.
        if (GameLogic.LayerTerrainOrWater(go))
        {
            //crash stuff handled in oncollision
            return;
        }

        eV.InterActMaterial iam = go.GetComponent<eV.InterActMaterial>();
        if (iam == null) { return; }

        if (!iam.mDetectTrigger) { return; }

        DamageDoer dd = go.GetComponent<DamageDoer>();
        if (dd != null)
        {
            //do nothing for enemies
            return;
        }

        InitiateCrash(go);
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "CarrierZone")
        {
            mInArrestorZone = false;
        }

        if (other.transform.tag == "WaterZone")
        {
            mInWaterZone = false;
        }
        else if (other.transform.tag == "CarrierAirspace")
        {
            mInCarrierAirspace = false;
        }
    }

    void OnCollisionEnter(Collision clsn)
    {
        if (mCrashState != CrashState.NONE) { return; }

        ProjectileBomb pb = clsn.gameObject.GetComponent<ProjectileBomb>();

        if(pb != null)
        {
            return;
        }

        // Only the first contact point's normal is used to measure impact speed.
        bool destructiv = Vector3.Dot(clsn.relativeVelocity, clsn.contacts[0].normal) > mAsdDestructVelocity;

        bool upsideDown = (transform.up.y < 0);
        // Counts as nose-down once the vertical part of the up vector falls below 0.87266463.
        bool nooseDown = Vector3.Dot(transform.up, Vector3.up) < 0.87266463f;
        // Layer 4 is Unity's built-in Water layer; touching it reloads the water-drag timer.
        bool onWater = (clsn.gameObject.layer == 4);

        if (onWater)
        {
            mWaterDragTimer = mWaterDragTime;
        }

        // Checks run in priority order: hard impact, inverted, tilted, water, then gear-up. A
        // gentle upright contact with gear down does nothing.
        if (destructiv)
        {
            InitiateCrash(clsn.gameObject);
        }
        else if (upsideDown)
        {
            //gear doesnt matter
            InitiateCrash(clsn.gameObject);
        }
        else if (nooseDown)
        {
            //gear doesnt matter
            InitiateSkidStop(clsn.gameObject);
        }
        else if (onWater && mAsdWaterWheel) 
        {
             //do nothing
             return;
        }
        else if(onWater)
        {
            InitiateSkidStop(clsn.gameObject);
        }
        else
        {
            if (!mGearDown)
            {
                InitiateSkidStop(clsn.gameObject);
            }
        }
    }

    private void OnCollisionStay(Collision clsn)
    {
        if (clsn.gameObject.layer == 4)
        {
            // Sitting on water with throttle under 0.3 keeps the water-drag timer full.
            if (inputState.throttle < 0.3f)
            {
                mWaterDragTimer = mWaterDragTime;
            }
        }
    }

    Vector3 CalcTorqueDampening()
    {
        Vector3 damp = new Vector3(0f, 0f, 0f);

        return damp;
    }

    Vector3 GetImpactPoint(float delTime, int numIters)
    {
        RaycastHit hit;
        int iters = 0;
        Vector3 hitPoint = Vector3.zero;
        Vector3 futurePos = mRb.position;
        Vector3 prevPos = mRb.position;
        //drag based on current speed to add to force application
        Vector3 futureVel = mRb.velocity * 0.98f;

        while (iters <= numIters)
        {
            futurePos.x += (futureVel.x * delTime);
            // Each step uses the constant-acceleration displacement v·t − ½·g·t², with g 9.8.
            futurePos.y += (futureVel.y * delTime) - (4.9f * delTime * delTime);
            futurePos.z += (futureVel.z * delTime);

            futureVel.y += -(9.8f * delTime);

            iters++;

            // Line-casting each step's segment catches ground crossed between samples. On a hit
            // the point is also kept for GetCalculatedImpactPoint; with no hit, zero is returned.
            if (Physics.Linecast(prevPos, futurePos, out hit, mTerMask))
            {
                hitPoint = hit.point;

                mImpactPos = hitPoint;

                return hit.point;
            }

            prevPos = futurePos;
        }

        return hitPoint;
    }

    void UpdateContrails()
    {
        if (mTrailController == null)
        {
            return;
        }

        if (mCrashState != CrashState.NONE)
        {
            mTrailController.Alpha = 0f;
            return;
        }

        // Contrails appear at 36 m/s or more with a fraction of at least 0.56. For example, a
        // fraction of 0.56 gives 0.45 and a fraction of 1 gives 1.0.
        if (mVelocityMag >= 36f && mAlphaFraction >= 0.56f)
        {
            mTrailController.Alpha = (mAlphaFraction - 0.2f) * 1.25f;
        }
        else
        {
            mTrailController.Alpha = 0f;
        }
    }

    void DrawDebug()
    {
        //forward vector
        Vector3 pStart = mRb.transform.position + mRb.centerOfMass;
        Vector3 pEnd = mRb.velocity;
        pEnd.Normalize();

        pEnd.Scale(new Vector3(20f, 20f, 20f));
        pEnd = pEnd + pStart;

        Debug.DrawLine(pStart, pEnd, new Color(1f, 0f, 0f, 1f));
    }

    void AngularDrag()
    {
        if (!mAngDragEnable){ return; }

        Vector3 lvel = transform.InverseTransformDirection(mRb.angularVelocity);
        mAngDragCur.Set(0f, 0f, 0f);

        // Each axis is damped only while its stick input is inside the dead zone, so the damping
        // never fights the pilot.
        if (Mathf.Abs(inputState.aileron) < mActiveZone)
        {
            mAngDragCur.z = -mAngDragFact * mAsdRollTorque * MathfEx.SquareSigned(lvel.z);
        }

        if (Mathf.Abs(inputState.elevator) < mActiveZone)
        {
            mAngDragCur.x = -mAngDragFact * mAsdPitchTorque * 4f * MathfEx.SquareSigned(lvel.x);
        }

        mRb.AddRelativeTorque(mAngDragCur);
    }

    void RollBasedElevatorHelper()
    {
        // Grows with the square of the sideslip angle, so it keeps the same sign whichever way the
        // aircraft slips.
        rollElvValue = mYawEffect * mYawEffect * rollElvFact;
    }

    public override float GetCurHitPoints()
    {
        return mDamageTaker.GetCurHitPoints();
    }

    public override float GetBaseHitPoints()
    {
        return mDamageTaker.GetBaseHitPoints();
    }

    public override float GetTotalHitPoints()
    {
        return mDamageTaker.GetTotalHitPoints();
    }

    public override string GetXZLocText()
    {
        string xVal = transform.position.x.ToString("F0");
        string zVal = transform.position.z.ToString("F0");
        return xVal + ":" + zVal;
    }

    public void InitiateCrash(GameObject other)
    {
        if (mCrashState != CrashState.NONE)
        {
            return;
        }

        // All Initiate methods return early unless the crash state is NONE, so only the first
        // event takes effect.
        Debug.Log("Player crashed!!/n");

        mCrashState = CrashState.CRASH;

        MsgPlayerCrashed.Send(this.gameObject, other);

        if (mDamageTaker.mHitPointsCur > 0f)
        {
            mDamageTaker.DoDamagePct(null, 2f);
        }

        EnableInput(false);
        // Input is disabled, but the force and torque sums still read inputState, so these random
        // values make the wreck tumble. Negative elevator pushes the nose down.
        inputState.Reset();
        inputState.aileron = Random.Range(-1.0f, 1.0f);
        inputState.elevator = Random.Range(-1.0f, -0.5f);
        inputState.rudder = Random.Range(-0.2f, 0.2f);

        if (mEfxCrashPrefab != null)
        {
            Instantiate(mEfxCrashPrefab, transform.position, Quaternion.identity);
        }

        // The body is forced non-kinematic with gravity and new drag values, which also overrides
        // any earlier DisablePhysics.
        mRb.isKinematic = false;
        mRb.useGravity = true;
        mRb.angularDrag = 0.2f;
        mRb.drag = 0.5f;
    }

    public void InitiateOOBShootDown(GameObject other)
    {
        if (mCrashState != CrashState.NONE)
        {
            return;
        }

        Debug.Log("Player downed for out of bounds!!/n");

        mCrashState = CrashState.CRASH;

        if (mDamageTaker.mHitPointsCur > 0f)
        {
            mDamageTaker.DoDamagePct(null, 2f);
        }

        EnableInput(false);
        inputState.Reset();
        inputState.aileron = Random.Range(-1.0f, 1.0f);
        inputState.elevator = 0.0f;
        inputState.rudder = Random.Range(-0.2f, 0.2f);

        MsgPlayerCrashed.Send(this.gameObject, other);

        if (mEfxCrashPrefab != null)
        {
            Instantiate(mEfxCrashPrefab, transform.position, Quaternion.identity);
        }

        mRb.isKinematic = false;
        mRb.useGravity = true;
        mRb.angularDrag = 0.5f;
        mRb.drag = 0.1f;
    }

    public void InitiateSkidStop(GameObject other)
    {
        if (mCrashState != CrashState.NONE)
        {
            return;
        }

        Debug.Log("Player belly Land!!/n");

        // A belly landing does no damage, spawns no effect, and leaves the rudder at its reset
        // value.
        mCrashState = CrashState.BELLYLAND;

        EnableInput(false);
        inputState.Reset();
        inputState.aileron = Random.Range(-1.0f, 1.0f);
        inputState.elevator = Random.Range(-1.0f, -0.5f);

        MsgPlayerCrashed.Send(this.gameObject, other);

        mRb.isKinematic = false;
        mRb.useGravity = true;
        mRb.angularDrag = 0.2f;
        mRb.drag = 0.2f;
    }

    public void InitiateShotDown()
    {
        if (mCrashState != CrashState.NONE)
        {
            return;
        }

        Debug.Log("Player shot down!!/n");

        mCrashState = CrashState.SHOTDOWN;

        EnableInput(false);
        inputState.Reset();
        inputState.aileron = Random.Range(-1.0f, 1.0f);
        inputState.elevator = 0.0f;
        inputState.rudder = Random.Range(-0.2f, 0.2f);

        mRb.isKinematic = false;
        mRb.useGravity = true;
        mRb.angularDrag = 0.5f;
        mRb.drag = 0.1f;
    }

    public void UpdateLandingGearStatus()
    {
        UpdateWheelColliderStatus(mFrontLeft, ref mFrontLeftState);
        UpdateWheelColliderStatus(mFrontRight, ref mFrontRightState);
        UpdateWheelColliderStatus(mCenter, ref mCenterState);

        // The wheels count as on the ground if any wheel touches non-water ground.
        mWheelsOnGround = mFrontRightState == WheelState.LAND || mFrontLeftState == WheelState.LAND || mCenterState == WheelState.LAND;
    }

    void UpdateWheelColliderStatus(WheelCollider wheel, ref WheelState state)
    {
        // A missing wheel keeps its previous state, which starts as INITIAL.
        if (wheel == null)
        {
            return;
        }

        WheelHit hit;

        if (wheel.GetGroundHit(out hit))
        {
            if (hit.collider.gameObject.layer == 4)
            {
                state = WheelState.WATER;
            }
            else
            {
                // The squeal is skipped on the very first contact after spawn. After that it plays
                // on every check with speed over 20 m/s and wheel force over 60000.
                if (state != WheelState.INITIAL)
                {
                    if (mRb.velocity.magnitude > 20f && hit.force > 60000f)
                    {
                        EvUiAudioManager.Instance.PlayClip(mTireSqueal);
                    }
                }

                state = WheelState.LAND;
            }
        }
        else
        {
            state = WheelState.NONE;
        }
    }

    private void UpdateWaterDrag()
    {
        if (mWaterDragTimer > 0f)
        {
            mWaterDragTimer -= EvTime.deltaGameTime;

            // Turns false on the update in which the timer first drops below zero; after that the
            // timer stays negative and this block no longer runs.
            mWaterDragActive = ((mWaterDragTimer >= 0f));
        }
    }

    public override void SelfDestruct()
    {
        StartCoroutine(WaitAndSelfDestruct());
    }

    private System.Collections.IEnumerator WaitAndSelfDestruct()
    {
        // Waits 4 seconds before the out-of-bounds shoot-down, with no other object involved.
        yield return new WaitForSeconds(4f);

        InitiateOOBShootDown(null);
    }

    private enum WheelState
    {
        /// <summary>
        /// INITIAL is the default value of the state fields, so first touchdown can be told apart
        /// from later ones.
        /// </summary>
        INITIAL = 0,
        NONE = 1,
        LAND = 2,
        WATER = 3,
    }

}
