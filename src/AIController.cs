/*
 * Flies an aircraft with timed bang-bang control steps. Update counts mControlTimer down, and each
 * time it expires it runs one CalibrateRoll step until calibration finishes, then UpdateWaypoint
 * followed by UpdateControls. Every frame it writes the mCtl values into a private AircraftState,
 * and CopyState clamps them into inputState. Calibration measures roll, pitch and heading
 * overshoot. UpdateControls uses these as the edge between coarse and fine input, and
 * UpdateWaypoint uses the heading value as a turn dead band. DisruptAI stops the waypoint and
 * control steps and freezes aileron.
 */
using UnityEngine;

// Controls the aircraft every updateTime.  The results are fed into the aircraft's input state.  Before it follows the waypoints,
// the controller calibrates itself to the aircraft it is controlling by measuring how far roll and pitch overshoot.

// It is easiest to add this component to the aircraft game object in the scene, and then set the waypoint list.

public class AIController : MonoBehaviour
{
    public AircraftState		inputState;

    public	AircraftBase		aircraft;
    public	AircraftStartPoint	startPoint;

    public  float               updateTime;
    public  float               squareWptDist;

    [Range(0f, 1f)]
    public  float               stdInput;
    [Range(0f, 1f)]
    public  float               fineInput;
    [Range(0.5f, 1f)]
    public  float               stdThrottle;

    public GameObject           wptList;

    /// <summary>
    /// The test fields are more than display: Update fills pitch, roll, heading, altitude and speed
    /// every frame, and testHeading, testPitch and testSpeed feed calibration, steering and
    /// throttle.
    /// </summary>
    public float				testPitch;
    public float				testRoll;
    public float				testHeading;
    public float				testAltitude;
    public float				testSpeed;
    public float				testDeltaHeading;
    public float				testDeltaPitch;
    public float				testOvershoot;
    public float				testPitchOvershoot;
    public float				testHeadingOvershoot;

	/// <summary>
	/// Index of the current leg start; the target is mWpts[mCurWpt + 1], and -1 means there are too
	/// few waypoints to ever advance.
	/// </summary>
	private int							mCurWpt = -1;
    private Vector3                     mWpt = Vector3.zero;
    private float                       mPrevDistSqToWpt = -1;
    private float                       mCurDistSqToWpt = -1;
    private float                       mPrevHeading;
    private float                       mPrevAltitude;
    private float                       mPrevSpeed;

	private AircraftState				aiInputState;

	/// <summary>
	/// Filled by GetComponentsInChildren, which puts wptList's own transform at index 0, so real
	/// waypoints start at index 1.
	/// </summary>
	private Transform[]					mWpts;

    public float						mRollGoal;
    public float						mPitchGoal;
	private float						mCtlThrottle = 0.5f;
	private float						mCtlAileron;
	private float						mCtlElevator;
	private	float						mCtlRudder;
	private bool						mCtlFire;
	private bool						mCtlSecondary;

	private bool						mInterrupt;

	private	float						mControlTimer;

	/// <summary>
	/// While true, control steps run calibration instead of steering; mCalStage counts stages 0 to
	/// 5, and stage 5 clears this flag.
	/// </summary>
	private bool						mInCalibration = true;
	private bool						mWptTrigger;
    private int                         mCalStage;
    private float                       mStdOvershoot;
    private float                       mStdPitchOvershoot;
    private float                       mStdHeadingOvershoot;
    /// <summary>
    /// Holds the last overshoot reading so a stage can tell when roll or pitch has settled; 0 means
    /// no reading has been taken yet in the current stage.
    /// </summary>
    private float                       mPrevOvershoot;

	private float						mCalibrateTimer;

	void Start()
	{
		aiInputState = gameObject.AddComponent<AircraftState>();

		startPoint = gameObject.GetComponent<AircraftStartPoint>();

		if(aircraft!=null)
		{
			if(startPoint!=null)
			{
				aircraft.SetStateSnapshot(startPoint.mState,startPoint.mOnGround,startPoint.mUseAircraftCruiseSpeed);
			}

			aircraft.EnablePhysics();
			aircraft.EnableInput(true);

			aircraft.tag = "Drone";
		}

		mControlTimer = updateTime;

		mWpts = wptList.GetComponentsInChildren<Transform>(true);

		// Needs the parent plus at least one child; otherwise mCurWpt stays -1 and steering aims
		// at the world origin.
		if(mWpts.Length >= 2)
		{
			mCurWpt = 0;
			mWpt = mWpts[mCurWpt + 1].transform.position;
			Vector3 dist = mWpt - transform.position;
			// Both distances start equal so the passing test in UpdateWaypoint cannot fire before
			// a real reading.
			mPrevDistSqToWpt = dist.sqrMagnitude;
			mCurDistSqToWpt = dist.sqrMagnitude;
		}
		else
		{
			mCurWpt = -1;
			mWpt = Vector3.zero;
		}
    }

    private void Update()
    {
		mControlTimer -= Time.deltaTime;
		mCalibrateTimer += Time.deltaTime;

        // Calibration runs even when mInterrupt is set, because this branch does not test it.
        if (mInCalibration && mControlTimer < 0)
		{
			CalibrateRoll();
			mControlTimer = updateTime;
		}
		else if (!mInterrupt && mControlTimer < 0)
		{
			UpdateWaypoint();
			UpdateControls();
			mControlTimer = updateTime;
		}

		// Only aileron is frozen by mInterrupt; elevator, rudder and throttle are still written
		// from the mCtl values, and elevator has its sign inverted.
		if (!mInterrupt) aiInputState.aileron = MathfEx.SquareSigned(mCtlAileron);
		aiInputState.elevator = -MathfEx.SquareSigned(mCtlElevator);
		aiInputState.rudder = MathfEx.SquareSigned(mCtlRudder);
		aiInputState.throttle = mCtlThrottle;

        // Fire and weapon-cycle requests are raised once each, because the local flag is cleared
        // right after the request is set.
        if (mCtlFire)
		{
            aiInputState.primaryFireRequest = true;
            mCtlFire = false;
        }

        if (mCtlSecondary)
		{
            aiInputState.cycleWeaponRequest = true;
            mCtlSecondary = false;
        }

		CopyState();

		testPitch = aircraft.GetComponent<DroneFlightModel>().GetPitchInDegrees();
		// Angles above 180 are shifted into the -180 to 180 range, e.g. 350 becomes -10.
		if (testPitch > 180) testPitch -= 360;
		testRoll = aircraft.GetComponent<DroneFlightModel>().GetRollInDegrees();
		if (testRoll > 180) testRoll -= 360;
		testHeading = aircraft.GetComponent<DroneFlightModel>().GetHeadingInDegrees();
		testAltitude = aircraft.GetComponent<DroneFlightModel>().Agl;
		testSpeed = aircraft.GetComponent<DroneFlightModel>().Airspeed;
	}

	private void SetAileron(float v)
	{
		mCtlAileron = v;
	}

	private void SetElevator(float v)
	{
		mCtlElevator = v;
	}

	private void SetRudder(float v)
	{
		mCtlRudder = v;
	}

	private void SetThrottle(float v)
	{
		mCtlThrottle = v;
	}

    private void CopyState()
    {
        // Clamps throttle to 0..1 and aileron and elevator to -1..1 before handing them to
        // inputState.
        inputState.throttle = Mathf.Clamp01(aiInputState.throttle);
        inputState.aileron = Mathf.Clamp(aiInputState.aileron, -1, 1);
        inputState.elevator = Mathf.Clamp(aiInputState.elevator, -1, 1);
        inputState.primaryFireRequest = aiInputState.primaryFireRequest;
        inputState.cycleWeaponRequest = aiInputState.cycleWeaponRequest;
        inputState.altRequest = aiInputState.altRequest;
    }

	public void DisruptAI()
	{
		// Aileron gets a random value within ±0.23, elevator gets one between -0.15 and -0.05, and
		// throttle is set to 0.25.
		mCtlAileron = Random.Range(-0.23f, 0.23f);
		mCtlElevator = Random.Range(-0.05f,-0.15f);
		mCtlThrottle = 0.25f;
		aiInputState.throttle = mCtlThrottle;
		aiInputState.elevator = mCtlElevator;

		// The aileron written to the state is pushed 0.12 further from zero, e.g. 0.1 becomes 0.22
		// and -0.2 becomes -0.32, while mCtlAileron keeps the unpushed value.
		if (mCtlAileron >= 0.0f)
		{
			aiInputState.aileron = mCtlAileron + 0.12f;
		}
		else
		{
			aiInputState.aileron = mCtlAileron - 0.12f;
		}
		CopyState();
		// Once mInterrupt is set, Update stops overwriting aileron, so the pushed value stays.
		// Elevator and throttle written here are replaced on the next frame from mCtlElevator and
		// mCtlThrottle.
		mInterrupt = true;
	}

    /// <summary>
    /// Runs one step of a six-stage state machine per control step at stdThrottle. In each stage,
    /// the axis not being measured is held within ±0.01 degrees using fineInput.
    /// </summary>
    private void CalibrateRoll()
    {
        mCtlThrottle = stdThrottle;
        // 1. Roll to left
        if (mCalStage == 0)
        {
            mRollGoal = -25.0f;
            mPitchGoal = 0.0f;
			float p = transform.eulerAngles.x;
			if (p > 180) p -= 360;
			if (p > mPitchGoal + 0.01f)
			{
				mCtlElevator = -fineInput;
			}
			else if (p < mPitchGoal - 0.01f)
			{
				mCtlElevator = fineInput;
			}
			float r = transform.eulerAngles.z;
			if (r > 180) r -= 360;
            float e = mRollGoal - r;
			// While roll is still above -25, full standard aileron is held. Once roll passes -25,
			// aileron is cut and e is the overshoot beyond -25.
			if (e < 0)
			{
				mCtlAileron = stdInput;
			}
			else
            {
				if (mPrevOvershoot == 0)
				{
					mPrevOvershoot = e;
					mCtlAileron = 0;
					mStdOvershoot = e;
					mPrevHeading = testHeading;
				}
				else
				{
					// After the first reading, each step compares the new overshoot with the last
					// one; when it grows by 0.2 degrees or less, the roll has settled. Example:
					// readings 3.0, 4.5 and 4.6 stop at 4.6 and keep 4.5 as mStdOvershoot.
					mPrevOvershoot = mStdOvershoot;
					mCtlAileron = 0;
					mStdOvershoot = e;

					if (mStdOvershoot <= (mPrevOvershoot + 0.2f))
					{
						mStdOvershoot = mPrevOvershoot;
						testOvershoot = mStdOvershoot;
						// The heading change since aileron was first cut becomes the dead band
						// UpdateWaypoint uses before it commands a turn.
						mStdHeadingOvershoot = testHeading - mPrevHeading;
						testHeadingOvershoot = mStdHeadingOvershoot;

						mCalibrateTimer = 0;
						mCalStage++;
					}
				}
			}
        }
        // 2. Roll to Right
        else if (mCalStage == 1)
        {
            mRollGoal = 0.0f;
            mPitchGoal = 0.0f;
            mCtlAileron = 0;
			float p = transform.eulerAngles.x;
			if (p > 180) p -= 360;
			if (p > mPitchGoal + 0.01f)
			{
				mCtlElevator = -fineInput;
			}
			else if (p < mPitchGoal - 0.01f)
			{
				mCtlElevator = fineInput;
			}
			float r = transform.eulerAngles.z;
			if (r > 180) r -= 360;

            float e = mRollGoal - r;

			// Rolls back with opposite aileron and cuts early, so the measured overshoot carries
			// the wings toward level; with an overshoot of 4.5, the cut comes once roll rises
			// above -4.5.
			if (e > mStdOvershoot)
			{
				mCtlAileron = -stdInput;
			}
			else
			{
				mCalStage++;
			}
        }
        // 3. Trim Roll
        else if (mCalStage == 2)
        {
            mRollGoal = 0.0f;
            mPitchGoal = 0.0f;
            mCtlAileron = 0;
			float p = transform.eulerAngles.x;
			if (p > 180) p -= 360;
			if (p > mPitchGoal + 0.01f)
			{
				mCtlElevator = -fineInput;
			}
			else if (p < mPitchGoal -0.01f)
			{
				mCtlElevator = fineInput;
			}
			float r = transform.eulerAngles.z;
			if (r > 180) r -= 360;

            float e = mRollGoal - r;

			// Fine trim until roll is within ±0.01 degrees; mPrevOvershoot is then reset so the
			// pitch stage starts with no reading.
			if (e > 0.01f)
			{
				mCtlAileron = -fineInput;
			}
			else if (e < -0.01f)
			{
				mCtlAileron = fineInput;
			}
			else
			{
                mPrevOvershoot = 0;
				mCalStage++;
            }
        }
        // 4.  Pitch down
        else if (mCalStage == 3)
        {
            mRollGoal = 0.0f;
            mPitchGoal = -20.0f;
            mCtlAileron = 0;
			float r = transform.eulerAngles.z;
			if (r > 180) r -= 360;
			float eb = mRollGoal - r;
			if (eb > mRollGoal + 0.01f)
			{
				mCtlAileron = -fineInput;
			}
			else if (eb < mRollGoal - 0.01f)
			{
				mCtlAileron = fineInput;
			}
			float p = transform.eulerAngles.x;
			if (p > 180) p -= 360;
			// Uses the same settle test as the roll stage, with a -20 degree goal on the transform
			// x angle, and yields mStdPitchOvershoot.
			float e = mPitchGoal - p;

			if (e < 0)
			{
				mCtlElevator = -stdInput;
			}
			else if (mPrevOvershoot == 0)
			{
				mPrevOvershoot = e;
				mCtlElevator = 0;
				mStdPitchOvershoot = e;
			}
            else
            {
                mPrevOvershoot = mStdPitchOvershoot;
                mCtlElevator = 0;
                mStdPitchOvershoot = e;

                if (mStdPitchOvershoot <= (mPrevOvershoot + 0.2f))
                {
                    mStdPitchOvershoot = mPrevOvershoot;
					testPitchOvershoot = mStdPitchOvershoot;
					mCalibrateTimer = 0;
					mCalStage++;
				}
			}
        }
        // 5.  Pitch up
        else if (mCalStage == 4)
        {
            mRollGoal = 0.0f;
            mPitchGoal = 0.0f;
            mCtlAileron = 0;
            float r = transform.eulerAngles.z;
            if (r > 180) r -= 360;
            float eb = mRollGoal - r;
            if (eb > mRollGoal + 0.01f)
            {
                mCtlAileron = -fineInput;
            }
            else if (eb < mRollGoal - 0.01f)
            {
                mCtlAileron = fineInput;
            }
            float p = transform.eulerAngles.x;
            if (p > 180) p -= 360;

            float e = mPitchGoal - p;
            // Drives pitch back toward 0 and stops once the error is within the measured pitch
            // overshoot.
            if (e > mStdPitchOvershoot)
            {
				mCtlElevator = stdInput;
			}
			else
			{
				mCalStage++;
			}
        }
        // 6.  Pitch Trim
        else if (mCalStage == 5)
        {
            mRollGoal = 0.0f;
            mPitchGoal = 0.0f;
            mCtlAileron = 0;
            float p = transform.eulerAngles.x;
            if (p > 180) p -= 360;
            if (p > mPitchGoal + 0.01f)
            {
                mCtlElevator = -fineInput;
            }
            else if (p < mPitchGoal - 0.01f)
            {
                mCtlElevator = fineInput;
            }
            float r = transform.eulerAngles.z;
            if (r > 180) r -= 360;

            float e = mRollGoal - r;

            // Only the roll error ends calibration here; pitch keeps getting fine corrections but
            // is not tested.
            if (e > mRollGoal + 0.01f)
            {
                mCtlAileron = -fineInput;
            }
            else if (e < mRollGoal - 0.01f)
            {
                mCtlAileron = fineInput;
            }
            else
            {
                mPrevOvershoot = 0;
                mCalStage++;
				mInCalibration = false;
			}
		}
	}

    /// <summary>
    /// Either advances to the next waypoint or sets mRollGoal and mPitchGoal toward the current
    /// one; on a step that advances, the goals keep their previous values.
    /// </summary>
    private void UpdateWaypoint()
    {
		Vector3 dist = mWpt - transform.position;

		Vector3 xzDist = dist;
		xzDist.y = 0;
		// The trigger latches once the horizontal distance falls inside squareWptDist, which is
		// compared as a squared value.
		if (xzDist.sqrMagnitude < squareWptDist)
		{
			mWptTrigger = true;
		}

		mPrevDistSqToWpt = mCurDistSqToWpt;
		mCurDistSqToWpt = dist.sqrMagnitude;

		// After the trigger, the waypoint counts as passed once the squared 3D distance grows by
		// more than 1 between two steps.
		if ((mWptTrigger) && mCurWpt >= 0 && mCurDistSqToWpt > (mPrevDistSqToWpt + 1))
		{
			mCurWpt++;
			// Wraps so the targets cycle through indices 1 to Length-1; with a parent and three
			// children, mCurWpt runs 0, 1, 2 and then back to 0.
			if (mCurWpt > (mWpts.Length - 2)) mCurWpt = 0;
			mWpt = mWpts[mCurWpt + 1].transform.position;
			mWptTrigger = false;
		}
		else
		{
			float y = dist.y;
			dist.y = 0;
			mRollGoal = 0;
			mPitchGoal = 0;

			float Hdg = testHeading;
			if (Hdg > 180) Hdg -= 360;
			float Hdes = Quaternion.LookRotation(dist).eulerAngles.y;
			if (Hdes > 180) Hdes -= 360;
			// Both headings are in the -180 to 180 range, and the difference is wrapped into that
			// range too, e.g. 170 minus -170 gives 340, which becomes -20.
			testDeltaHeading = Hdes - Hdg;

			if (testDeltaHeading < -180)
				testDeltaHeading += 360;

			if (testDeltaHeading > 180)
				testDeltaHeading -= 360;

			// Banks 25 degrees only when the heading error exceeds the calibrated heading
			// overshoot; with an overshoot of 6, an error of -10 gives +25 and an error of -4
			// gives 0.
			if (testDeltaHeading > -180 && testDeltaHeading < -mStdHeadingOvershoot)
			{
				mRollGoal = +25;
			}
			else if (testDeltaHeading < 180 && testDeltaHeading > +mStdHeadingOvershoot)
			{
				mRollGoal = -25;
			}

			dist.y = y;
			// Height differences beyond 200 units get a fixed 20-degree goal of the opposite sign
			// instead of a computed angle.
			if (dist.y > 200.0f)
			{
				mPitchGoal = -20;
			}
			else if (dist.y < -200.0f)
			{
				mPitchGoal = 20;
			}
			else
			{
				// Folding the horizontal offset into z and zeroing x leaves only the height and
				// forward offset, so LookRotation gives a pure pitch angle.
				dist.z = new Vector2(dist.x, dist.z).magnitude;
				dist.x = 0.0f;

				float Pd = Quaternion.LookRotation(dist).eulerAngles.x;
				if (Pd > 180) Pd -= 360;

				float Pt = testPitch;
				if (Pt > 180) Pt -= 360;
				testDeltaPitch = Pd - Pt;

				if (testDeltaPitch < -180)
					testDeltaPitch += 360;

				if (testDeltaPitch > 180)
					testDeltaPitch -= 360;

				// Differences of 2 degrees or less leave mPitchGoal at 0. Larger ones set the goal
				// to the difference itself, clamped to ±20, e.g. desired -10 against current -3
				// gives -7.
				if (testDeltaPitch > -180 && testDeltaPitch < -2)
				{
					mPitchGoal = testDeltaPitch;
				}
				else if (testDeltaPitch < 180 && testDeltaPitch > 2)
				{
					mPitchGoal = testDeltaPitch;
				}

				if (mPitchGoal > 20) mPitchGoal = 20;
				if (mPitchGoal < -20) mPitchGoal = -20;
			}
		}
    }
    
	private void UpdateControls()
    {
		// Throttle is set by speed band: 0.25 above 160, full below 100, and stdThrottle in
		// between.
		if (testSpeed > 160)
		{
			mCtlThrottle = 0.25f;
		}
		else if(testSpeed < 100)
		{
			mCtlThrottle = 1.0f;
		}
		else
		{
			mCtlThrottle = stdThrottle;
		}

		float r = transform.eulerAngles.z;
		if (r > 180) r -= 360;

		float dr = mRollGoal - r;

		// Errors beyond the calibrated overshoot get stdInput, and smaller ones above 0.01 degrees
		// get fineInput. Within ±0.01 the aileron keeps its previous value. Example: goal -25,
		// roll -10 and overshoot 4.5 give dr -15 and aileron +stdInput.
		if (dr > mStdOvershoot)
		{
			mCtlAileron = -stdInput;
		}
		else if (dr < -mStdOvershoot)
		{
			mCtlAileron = stdInput;
		}
		else if (dr > 0.01f)
		{
			mCtlAileron = -fineInput;
		}
		else if (dr < -0.01)
		{
			mCtlAileron = fineInput;
		}

		float p = transform.eulerAngles.x;
		if (p > 180) p -= 360;

		float dp = mPitchGoal - p;

		// Elevator uses the same two bands with mStdPitchOvershoot, with signs opposite to the
		// aileron rule.
		if (dp > mStdPitchOvershoot)
		{
			mCtlElevator = stdInput;
		}
		else if (dp < -mStdPitchOvershoot)
		{
			mCtlElevator = -stdInput;
		}
		else if (dp > 0.01f)
		{
			mCtlElevator = fineInput;
		}
		else if (dp < -0.01)
		{
			mCtlElevator = -fineInput;
		}
    }
}
