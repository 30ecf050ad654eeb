using System;
using UnityEngine;
using DarkTonic.MasterAudio;
using eV.Audio;

public class DroneFlightModel : AircraftBase
{
	public float testVel = 0f;
	public float testAltitudeAGL = 0f;
	public float testAlpha = 0f;
	public bool testZone = false;
	public bool testArrestor = false;
	public bool testGear = true;
	public AudioClip testClip;
	public AudioClip mGearUpClip;
	public AudioClip mGearDownClip;
	public AudioClip mMach1Whine;
	public AudioClip mMach1End;

	private AudioSource mPitchTest;
	private Rigidbody mRb;
	public WheelCollider mFrontLeft;
	public WheelCollider mFrontRight;
	private Animator mAnimator;
	private int mGearHash;

	public float mAsdMaxAlt = 3289.0f;
	public float mAsdMass = 2548.0f;
	public float mAsdThrust = 18749.0f;

	public float mAsdAlphaIntercept = 0.3814f;
	public float mAsdAlphaSlope = 0.1016f;	// per degree

	public float mAsdAlphaCritical = 16.0f;
	public float mAsdGroundAlpha = 6.3f;	// maximum alpha decay for touchdown

	public float mAsdDrag0Coef = 0.082f;	// cx at 0.0 alpha
	public float mAsdDragGear = 0.15f;	// due to gear
	public float mAsdDragSqConst = 0.015f;		// multiply by cl**2 and add to cx0 for total

	public float mAsdWingArea = 23.6f;
    public float mAsdFlaps = 0.6f;
	public float mAsdLength = 8.84f;

	public float mAsdBrakeAGL = 1.8f;
	public float mAsdGroundAGL = 1.67f;

	public float mAsdRollTorque = 20000.0f;
	public float mAsdPitchTorque = 20000.0f;
	public float mAsdYawTorque = 50000.0f;

	public float mAsdMaxAlpha = 25.0f;	// maximum pre-stall angle of attack	
    public float mAsdWingAngle;	// angle of incidence
	public float mAsdCofMZOffset = 0.5f;	// adjust CofM for more realistic rotations, meters
	public float mAsdCofMYOffset;	// adjust CofM for more realistic rotations, meters

	public float mAsdFullBrakeTorque = 0.01f;
	public float mAsdHalfBrakeTorque = 0.02f;
	
	public float mAsdStallMinus5 = 50.0f;
	public bool mAsdWaterWheel;
	public float mAsdInitialSpeed;
    public float mAsdGroundTurnCoef = 0.2f;
	public float mAsdMaxCamYaw = 12.0f;
	

	// consts
	const float HALFAIRDENSITY = 0.60557f;	// kg/m^3, multiply by static pressure
	const float FULLAIRDENSITY = 1.21114f;	// kg/m^3, multiply by static pressure

	// attack considerations
	public float mAsdDestructVelocity = 20.0f;

	private Vector3 mVelocity;
	private Vector3 mAirFlowDir; // spelled out to avoid confusion
	private float mVelocityMag;
	private float mDynamicPressure;

	private Vector3 mSumOfForces = Vector3.zero;
	private Vector3 mSumOfTorques = Vector3.zero;

	private float mCurAngleOfAttack;
    private float mcLCritical;	// max lift as implemented
	private float mCurcL;	// total lift coefficient

	private float mYawEffect;	// for turns, etc

	private const int TER_MASK = 8;	// terrain
	private const int H2O_MASK = 4;	// water

	public float mAltFactor = 1.0f;

	private LayerMask mTerMask = 0;

	private bool mFlapState;
	private bool mInStall = false;
	private bool mInArrestorZone;

	// cosmetic stuff
	private bool mOnGround = true;

	private bool mGearDown = true;

	private bool mDamaged = false;
	
	private AIController mAic;

	private Vector3 mLastPosition;
	private Quaternion mLastRotation;
	private Vector3 mLastVelocity;
	private Vector3 mLastAngularVelocity;
	private bool mLastFlapState;
	private bool mLastGearDown;
	private bool mLastInStall;
	private bool mLastOnGround;
	private float mLastAirFactor;
	private float mLastThrottle;

	private float mAlphaFraction;
	private bool mSnapshot;

	// Physics
	private const float RECORD_ALT = 6000.0f;	// just a guess
	
	bool mInputEnabled = true;

	
	/// <summary>
	/// Metres to feet: 10 m gives 32.8 ft. The value only changes when the ground raycast hits.
	/// </summary>
	public override float Agl 
	{ 
		get 
		{ 
			return testAltitudeAGL * 3.28084f; 
		} 
	}
	
	/// <summary>
	/// m/s to knots: 50 m/s gives about 97.2 kn.
	/// </summary>
	public override float Airspeed 
	{ 
		get 
		{ 
			return mVelocityMag * 1.94384f; // in knots
		} 
	}

	/// <summary>
	/// Order matters. The pre-calcs set the velocity, dynamic pressure, angle of attack, stall flag
	/// and ground state that both sums read.
	/// </summary>
	private void NewFlightModel()
	{
		MakePreCalcs();
		SumInternalForces();
		SumInternalTorques();
	}

	private void MakePreCalcs()
	{
		// velocity is in world space, obviously
		mVelocity = mRb.velocity;
		mVelocityMag = mRb.velocity.magnitude;
	
		testVel = mRb.velocity.magnitude;
		
		mAirFlowDir = - (1.0f * mVelocity.normalized);
		// q = 0.5·rho·v², with HALFAIRDENSITY being half of FULLAIRDENSITY. For example, 40 m/s
		// gives 0.60557·1600 ≈ 969 Pa.
		mDynamicPressure = HALFAIRDENSITY * mVelocityMag * mVelocityMag; // always positive

		// calculate angle of attack
		Vector3 inverseDirection = transform.InverseTransformDirection( mVelocity );
		Vector2 inverseNormal = new Vector2(inverseDirection.x, inverseDirection.z );
		// Below 7.05 m/s there is no sideslip yaw torque, and the direction of a near-zero
		// velocity is never used.
		if ( mVelocityMag < 7.05f )
		{
			mYawEffect = 0.0f;
		}
		else
		{
			// Sideslip in radians. The divisor is never smaller than |x|, so the result stays
			// within ±45° (pure sideways motion gives 45°).
			mYawEffect = Mathf.Atan2(inverseNormal.x, inverseNormal.magnitude);
		}

		// Alpha is positive when the local velocity points below the nose (negative local y). The
		// wing incidence is added afterwards.
		Vector2 airFlow = new Vector2(inverseNormal.magnitude, -inverseDirection.y);
		airFlow.Normalize();
		mCurAngleOfAttack = Mathf.Atan2(airFlow.y, airFlow.x);
		mCurAngleOfAttack *= Mathf.Rad2Deg;
		mCurAngleOfAttack += mAsdWingAngle;

		testAlpha = mCurAngleOfAttack;
		
		// Taken before clamping, so it can exceed 1. Only the unstalled elevator scaling uses it.
		mAlphaFraction = (mCurAngleOfAttack / mAsdAlphaCritical);
		if (mAlphaFraction < 0.0) mAlphaFraction *= -1;

		// check & clamp for critical aoa
		if ( mCurAngleOfAttack > mAsdAlphaCritical || mCurAngleOfAttack < -mAsdAlphaCritical )
		{
			// clamp to veritical, if required
			if (mCurAngleOfAttack > mAsdMaxAlpha) mCurAngleOfAttack = mAsdMaxAlpha;
			if (mCurAngleOfAttack < -mAsdMaxAlpha) mCurAngleOfAttack = -mAsdMaxAlpha;
			// Stall starts beyond ±critical alpha, but alpha is only clamped at ±mAsdMaxAlpha (16
			// and 25 by default).
			mInStall = true;
		}
		else
		{
			mInStall = false;
		}

		// YAW calc
		// FFWD to our AOA

		Vector3 forward = transform.forward;
		forward.y = 0.0f; // just work in the X,Z plane (ie. flat wing)

		if (forward.sqrMagnitude > 0.0f)
		{
			forward.Normalize();
		}
		else
		{
			// G-locked?  No, in an non-tumble?
		}
		

		CalculateAltitude();
	}

	private void SumInternalForces()
	{
		// assemble all of for components of force in this gameframe
		Vector3 sumOfForces = Vector3.zero;

		// engine stuffs - always endo
		sumOfForces += inputState.throttle * mAsdThrust * transform.forward;

		// Sets a tiny wheel motor torque at standstill with more than 10% throttle. It is reset to
		// zero once ground speed reaches 0.03 m/s.
		if (mOnGround && mVelocityMag < 0.03f && inputState.throttle > 0.10f )
		{
			mFrontLeft.motorTorque = 0.001f;
			mFrontRight.motorTorque = 0.001f;
		}

		if (mOnGround && mVelocityMag >= 0.03f )
		{
			mFrontLeft.motorTorque = 0.00f;
			mFrontRight.motorTorque = 0.00f;
		}

		// Here is the new lift (and thrust) code for 6/2011
		float cL;					// local cLift during this frame of simulation (w/ alpha and decay applied)
		float cX;					// local cDrag as well
		// In stall state lift is limited, with drop proportional to curAlpha
		// In stall state lift is limited to decay due to excess AOA

		// no real good reason to be exp here, but clamp to -0.1 to 0.1 for alpha greater than critical
		// at -40 -0.1 at 40 + 0.1
		if ( mInStall )
		{
			// Past critical alpha, lift fades toward 0.1 over 21 degrees. With defaults, cLcrit is
			// 2.007; at the 25° clamp, t = 9/21, giving cL ≈ 1.19.
			if ( mCurAngleOfAttack > mAsdAlphaCritical )
				cL = Mathf.Lerp( mcLCritical, 0.1f, (mCurAngleOfAttack - mAsdAlphaCritical) / 21.0f );
			else if ( mCurAngleOfAttack < -mAsdAlphaCritical )
				cL = Mathf.Lerp( -mcLCritical, -0.1f, -(mCurAngleOfAttack + mAsdAlphaCritical) / 21.0f );
			else
				cL = -0.1f;

			// While stalled, induced drag uses the critical lift coefficient and has no gear term.
			cX = mAsdDrag0Coef + mAsdDragSqConst * (mcLCritical * mcLCritical);
		}
		else
		{
			// Linear lift curve. For example, 5° gives 0.3814 + 0.508 = 0.889. A negative cL is
			// still applied below as a downward force.
			cL = (mAsdAlphaIntercept + (mAsdAlphaSlope * mCurAngleOfAttack));

			if ( cL >= 0.0f )	// cLift should not be negative!
			{
				mCurcL = cL;
			}
			else
			{
				mCurcL *= -1;
			}

			if (mCurcL > mcLCritical) mCurcL = mcLCritical;
			// Lowered gear adds 0.15 to zero-lift drag. With cL 0.889, cX is 0.244 with gear down
			// and 0.094 with gear up.
			if ( !mGearDown )
				cX = mAsdDrag0Coef + mAsdDragSqConst * (cL * cL); 
			else
				cX = mAsdDrag0Coef + mAsdDragGear + mAsdDragSqConst * (cL * cL); 
		}

		// lift & drag
		float forceCalcRule = (mDynamicPressure * mAsdWingArea);

        // always some lift, in all states
		sumOfForces += (forceCalcRule * cL) * transform.up;
        // Drag points along mAirFlowDir, opposite the velocity. Lift is applied along the body up
        // axis, not perpendicular to the airflow.
        sumOfForces += (forceCalcRule * cX) * mAirFlowDir;
			
		// gravity, of course
		sumOfForces += mAsdMass * -9.8f * Vector3.up;


		// remember results
		mSumOfForces = sumOfForces;

	}

	private void SumInternalTorques()
	{
		// FOR NOW< WE WILL APPLY ZERO TORQUE AT DISTANCE, IGNORING VISCOUS DRAG FORCES
		Vector3 sumOfTorques = Vector3.zero;		// torque about the centroid in worldspace (degr per Sec, or rad)

		float elevatorScale = 1.0f; // immitates elevator authority loss in stall
		float groundScale = 0.0f;  // immitates a boost while rolling along the ground

		if (!mInStall)
		{
			// Scale is 1 − 0.4·f². Unstalled, f ≤ 1, so the scale stays at or above 0.6; for
			// example, 8° of 16° gives 0.9. When stalled the scale stays at 1.
			elevatorScale = 1.0f - (0.4f * mAlphaFraction * mAlphaFraction); // remove some of the elevator authority
			if (elevatorScale < 0.4f) 
				elevatorScale = 0.4f;
		}
		
		// At or below brake AGL, or in the arrestor zone, elevator and aileron torque are cut to
		// zero. A nose-up boost and ground steering replace them.
		if ( testAltitudeAGL <= mAsdBrakeAGL || mInArrestorZone )
		{
			// For example, 5 m/s gives 0.5.
			groundScale = (mVelocityMag / 10.0f );	// 10.0 m/s == full authority
			if ( groundScale > 1.0f ) groundScale = 1.0f;

			float elevatorBoost = 0.0f;
			// Uses the unclamped alpha, not the value clamped above.
			float myAlpha = testAlpha;	// lets AI fake AOA on the ground too

			if ( myAlpha > mAsdGroundAlpha && mOnGround )
			{
				if (myAlpha > mAsdAlphaCritical) myAlpha = mAsdAlphaCritical;

				// Zero at the ground alpha, full at critical alpha. For example, 11.15° with
				// defaults gives 0.5·groundScale.
				elevatorBoost = groundScale * ((myAlpha - mAsdGroundAlpha) / (mAsdAlphaCritical - mAsdGroundAlpha));	// L/R scale accordingly

				sumOfTorques += (1.0f) * elevatorBoost * mAsdPitchTorque * transform.right;
			}

			elevatorScale = 0.0f;
		}

		// pitch
		sumOfTorques += ((-inputState.elevator * mAsdPitchTorque) * elevatorScale) * transform.right;	// adjust for AOA and VEL
		
		// roll
		sumOfTorques += (-inputState.aileron * mAsdRollTorque * elevatorScale) * transform.forward;	// same (for testing)

		// yaw'
		sumOfTorques += (mYawEffect * mAsdYawTorque) * transform.up;

		// add torque due to rudder... (test)
		articulator.mTrimSurface.mTrim = mYawEffect * (-10.0f);

		// aileron when on ground support rudder function when no mouse
		if (testAltitudeAGL <= mAsdBrakeAGL || mInArrestorZone)
		{

			float yam = inputState.aileron;
			float pm = inputState.elevator;
			
			Vector3 upVector = new Vector3( 0.0f, 1.0f, 0.0f );

			// On the ground the trim surface follows the aileron input, overriding the
			// sideslip-based value set just above.
			articulator.mTrimSurface.mTrim = inputState.aileron;
			
			// Ground steering works only while elevator is below 0.2, with a ±0.2 aileron
			// deadband. The torque is a fixed 0.2·50000 = 10000 about world up, whatever the
			// speed.
			if ( pm < 0.2f)	// cause the A/C to turn
			{
				if ( yam < -0.2f)
				{
					sumOfTorques += (-mAsdGroundTurnCoef * mAsdYawTorque) * upVector; // turn left, no pilot contribution
				}
				else if ( yam > 0.2f )
				{
					sumOfTorques += (mAsdGroundTurnCoef * mAsdYawTorque) * upVector;	// turn right, no pilot contribution
				}
				
			}
		}

		mSumOfTorques = sumOfTorques;
	}

	/// <summary>
	/// Hysteresis: the aircraft leaves the ground above 1.8 m and returns at or below 1.67 m. If
	/// the raycast misses, the previous altitude is kept.
	/// </summary>
	private void CalculateAltitude()
	{	
		RaycastHit downHit;
		Vector3 rayDirection = new Vector3( 0.0f, -1.0f, 0.0f );

		if ( Physics.Raycast( transform.position, rayDirection, out downHit, Mathf.Infinity, mTerMask))
		{
			testAltitudeAGL = downHit.distance;
		}

		if (mOnGround == true && testAltitudeAGL > mAsdBrakeAGL)
		{
			mOnGround = false;
		}
		else if (mOnGround == false && testAltitudeAGL <= mAsdGroundAGL)
		{
			mOnGround = true;
		}

		// if it happens to be in the arrestor zone, we are most definitely on the ground!
		if (mInArrestorZone == true)
		{
			mOnGround = true;
		}
	}

	/// <summary>
	/// Only the first report with pct ≤ 0 marks the drone as damaged and disrupts the AI. Every
	/// later call returns at once.
	/// </summary>
	public void DamageReport( float pct )
	{
		if(mDamaged == true)
			return;

		if(pct <= 0.0f)
		{
			mDamaged = true;
			// The AI controller will know if its controlling this DroneFlightModel
			if(mAic != null)
				mAic.DisruptAI();
		}
	}

	private void ExecuteTimeJump()
	{
		// velocity in m/s in world space
		Vector3 pos = this.transform.position + 0.02f * mRb.velocity;
			
		this.transform.position = pos;
	}

	/// <summary>
	/// On the ground the snapshot position marks the nose wheel. The spawn offset's local position
	/// and rotation are undone so that point lands on it.
	/// </summary>
	public override void SetStateSnapshot( AircraftStateSnapshot s, bool onGround, bool mUseCruiseSpeed )
	{
		// first transform us strategically
		if ( onGround && mGroundSpawnOffset != null )
		{
			// set the nose wheel to the starting location
			transform.position = new Vector3( s.mPosition.x, s.mPosition.y, s.mPosition.z );
		    transform.rotation = new Quaternion( s.mRotation.x, s.mRotation.y, s.mRotation.z, s.mRotation.w );

			transform.Translate( -mGroundSpawnOffset.localPosition );
		
			Vector3 vec = mGroundSpawnOffset.localRotation.eulerAngles;
			transform.Rotate( -vec );
		}
		else
		{
			transform.position = new Vector3( s.mPosition.x, s.mPosition.y, s.mPosition.z );
		    transform.rotation = new Quaternion( s.mRotation.x, s.mRotation.y, s.mRotation.z, s.mRotation.w );
		}
		
		// forcing movement with physics & solver		
		var rb = GetComponent<Rigidbody>();
		if ( (bool)rb )
		{
			float speed = s.mVelocity.magnitude;	// to prevent 3 pt. landing at high speed
			// A near-zero speed becomes a creep of 0.1 times the flattened forward vector (not
			// normalised), so a level nose gives 0.1 m/s.
			if (speed < 0.02f)
			{
				Vector3 forward = transform.forward;
				forward.y = 0.0f;
				forward *= 0.1f;
				rb.velocity = forward;
			}
			else
			{
				rb.velocity = s.mVelocity;
			}
			rb.angularVelocity = s.mAngularVelocity;
		}

		mOnGround = onGround;
		inputState.throttle = s.mThrottle;
		mFlapState = false;
		mInStall = false;
		// Stops Start from overwriting the velocity, provided this method runs before Start.
		mSnapshot = true;	// we've loaded a snapshot, don't load velocity on init

		// update teh multiplexer.
		AircraftInputMultiplexer m = this.GetComponentInChildren<AircraftInputMultiplexer>();
		if ( m != null )
		{
			m.Gear = s.mGear;
			m.SetThrottle( s.mThrottle );
		}
		
		mGearDown = s.mGear;
	    inputState.gear = mGearDown;

		// ARTICULATE WHEELS
		if ( mGearDown == true )
		{
			// Restores gear pose with no gear sound.
			AnimateGearDown( false );
		}
		else
		{
			AnimateGearUp( false );
		}
	}

	public override void EnableInput( bool flag )
	{
		mInputEnabled = flag;
	}

	public float GetHeadingInDegrees()
	{
		return transform.eulerAngles.y;
	}

	public override float GetRollInDegrees()
	{
		return transform.eulerAngles.z;
	}

	public override float GetPitchInDegrees()
	{
		return transform.eulerAngles.x;
	}

	public override void EnablePhysics()
	{
		mRb.isKinematic = false;
	}

	public override void DisablePhysics()
	{
		mRb.isKinematic = true;
	}

	/// <summary>
	/// Restores the state captured by SaveAircraftState. With the water wheel set and gear up, the
	/// wheels are left active.
	/// </summary>
	private void RestartFromSave()
	{
		transform.position = new Vector3(mLastPosition.x, mLastPosition.y, mLastPosition.z);
		transform.rotation = new Quaternion(mLastRotation.x, mLastRotation.y, mLastRotation.z, mLastRotation.w);
		
		mRb.velocity = mLastVelocity;
		mRb.angularVelocity = mLastAngularVelocity;

		mFlapState = mLastFlapState;
		mGearDown = mLastGearDown;
		mInStall = mLastInStall;
		mOnGround = mLastOnGround;
		inputState.throttle = mLastThrottle;
		
		#region Animations
		inputState.gear = mGearDown;

		mGearHash = Animator.StringToHash( "GearDown" );
		mAnimator.SetBool( mGearHash, mGearDown );	//Answer to status changed

		if (mGearDown == true)
		{
			mAnimator.Play("Wheels_Down");
			if(mFrontLeft)
			{
				mFrontLeft.gameObject.SetActive(true);
			}
			if(mFrontRight)
			{
				mFrontRight.gameObject.SetActive(true);
			}
		}
		else
		{
			mAnimator.Play("Wheels_Up");
			if(mAsdWaterWheel)
				return;
			
			if (mFrontLeft)
			{
				mFrontLeft.gameObject.SetActive(false);
			}
			if(mFrontRight)
			{
				mFrontRight.gameObject.SetActive(false);
			}
		}
		#endregion
	}

	private void SaveAircraftState()
	{
		mLastPosition = transform.position;
		mLastRotation = transform.rotation;
		mLastVelocity = mRb.velocity;
		mLastAngularVelocity = mRb.angularVelocity;
		mLastFlapState = mFlapState;
		mLastGearDown = mGearDown;
		mLastInStall = mInStall;
		mLastOnGround = mOnGround;
		mLastThrottle = inputState.throttle;
	}

	private void AnimateGear()
	{
		if ( !inputState.gear )
		{
			AnimateGearUp();
		}
		else
		{
			AnimateGearDown();
		}
	}

	private void AnimateGearUp( bool useSound = true )
	{
		// Sound plays only on an actual down-to-up change.
		if ( mGearUpClip != null && useSound == true && mGearDown == true )
		{
			EvUiAudioManager.Instance.PlayClip(mGearUpClip, 1.0f);
		}

		mGearDown = false;

		if ( mAnimator )
		{
			mAnimator.SetBool( mGearHash, mGearDown );	//Answer to status changed
		}

		// skip moving wheels if amphibian option present
		if(mAsdWaterWheel)
			return;

		// FORCED, HACKED WHEELARTICULATED DEACTIVATE
		if ( mFrontLeft )
		{
			mFrontLeft.gameObject.SetActive(false);
		}

		if ( mFrontRight )
		{
			mFrontRight.gameObject.SetActive(false);
		}
	}

	private void AnimateGearDown( bool useSound = true )
	{
		if ( mGearDownClip != null && useSound == true  && mGearDown == false)
		{
			EvUiAudioManager.Instance.PlayClip(mGearDownClip, 1.0f);
		}
		
		mGearDown = true;
		
		if ( mAnimator )
		{
			mAnimator.SetBool( mGearHash, mGearDown );	//Answer to status changed
		}
		

		// FORCED, HACKED WHEELARTICULATED ACTIVATE
		if ( mFrontLeft )
		{
			mFrontLeft.gameObject.SetActive(true);
		}

		if ( mFrontRight )
		{
			mFrontRight.gameObject.SetActive(true);
		}
	}

	public Rigidbody GetRigidbody()
	{
		return mRb;
	}

	private void Awake()
	{
		mRb = GetComponent<Rigidbody>();
		
		mAic = GetComponent<AIController>();
	}
	
	private void Start()
	{
		EnableInput(true);
		
		Vector3 zeroX = Vector3.zero;
		
		// Layers 8 and 4 give mask value 256 | 16 = 272.
		mTerMask = ( 1 << TER_MASK ) | ( 1 << H2O_MASK );	// get all terrain & water probes!
		
		if ( mRb )
		{
			mRb.solverIterations = 30;
			mRb.maxAngularVelocity = 180.0f;	// max 180 deg per second rotary X !

			mRb.mass = mAsdMass;		// using solar plane as fixed wing template
			mRb.ResetCenterOfMass();
			// The auto-computed centre is discarded. The centre of mass is set in local space, for
			// example 0.5 m forward by default.
			mRb.centerOfMass = new Vector3( 0.0f, mAsdCofMYOffset, mAsdCofMZOffset );
			if ( ! mSnapshot) 
			{
				if (mAsdInitialSpeed <= 0.02f)
				{
					Vector3 forward = mRb.transform.forward;
					forward.y = 0.0f;
					forward *= 0.1f;
					mRb.velocity = forward;
					mRb.angularVelocity = zeroX;


				}
				else
				{
					mRb.velocity = mAsdInitialSpeed * transform.forward;
				}
				mRb.angularVelocity = zeroX;
			}
		}


		// With defaults this is 0.3814 + 0.1016·16 = 2.007. It must be set before the first Update
		// reads it.
		mcLCritical = mAsdAlphaIntercept + (mAsdAlphaSlope * mAsdAlphaCritical);
		SaveAircraftState();

		mAnimator = GetComponentInChildren<Animator>();
		if ( mAnimator )
		{
			mGearHash = Animator.StringToHash( "GearDown" );
			mAnimator.SetBool( mGearHash, mGearDown );	//Answer to status changed

			// enter normal state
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


	/// <summary>
	/// Forces and torques are rebuilt from the current rigidbody state each frame. Gear animates
	/// only when the requested state differs from the current one.
	/// </summary>
	private void Update()
	{
		NewFlightModel();

		// resolve physics at the last minute
		mRb.AddForce( mSumOfForces );
		mRb.AddTorque( mSumOfTorques );

		if ( inputState.gear != mGearDown )
			AnimateGear();

		// test
		testGear = mGearDown;
	}

	void OnCollisionEnter(Collision other)
	{
		// Impact speed is measured along the first contact normal only.
		float relativeVelocity = Vector3.Dot(other.relativeVelocity, other.contacts[0].normal);
		
		if ( relativeVelocity > mAsdDestructVelocity )
		{
			Debug.Log( "Drone crashed!!/n" );
		}
	}

}
