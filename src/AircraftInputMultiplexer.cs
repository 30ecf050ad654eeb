using UnityEngine;

/// <summary>
/// Gathers input from any number of sources within a frame and writes it to the AircraftState in
/// LateUpdate. Most setters add to a running value so sources combine. The totals are clamped only
/// when copied out, then cleared.
/// </summary>
public class AircraftInputMultiplexer : MonoBehaviour
{
	public float mAutoCoordinateFact = 0.15f;
	public bool mAutoCoordinate = false;
	public bool mCutThrottleOnBrake = true;

	float 	mThrottleRel;
	float 	mThrottle;
	float 	mRudder;
	float 	mAileron;
	float 	mElevator;
	float 	mFlaps;
	float 	mAirbrake;
	float 	mWheelBrakes;
	bool 	mGear;
	bool 	mHook;
	bool 	mIgnition;

	bool 	mPrimaryFireRequest;
	bool 	mCycleWeaponRequest;
	bool 	mAltRequest;

	AircraftState 	mState;

    public bool Hook {
        get {
            return mHook;
        }
        set {
            mHook = value;
        }
    }

    public bool Gear {
        get {
            return mGear;
        }
        set {
            mGear = value;
		}
    }

	public float Flaps {
		get {
			return mFlaps;
		}
        set {
			mFlaps = value;
		}
	}
	
	/// <summary>
	/// With no state assigned, Reset is skipped too, so input keeps adding up from frame to frame.
	/// </summary>
	void LateUpdate()
	{
		if ( mState == null ) {
			return;
		}

		CopyToAircraftState(); 
		
		// Clears the per-frame sums, so sources must send input again next frame. Absolute
		// throttle, gear and hook are kept.
		Reset();
	}

	public void SetFlaps( float val )
	{
		mFlaps += val;
	}

	public void SetAirbrake( float val )
	{
		mAirbrake += val;
	}

	public void IncThrottle( float val )
	{
		mThrottleRel += val;
	}

	public void DecThrottle( float val )
	{
		mThrottleRel -= val;
	}

	/// <summary>
	/// Absolute throttle, kept between frames. IncThrottle and DecThrottle add an offset that lasts
	/// only for the current frame.
	/// </summary>
	public void SetThrottle( float val ) {
		mThrottle = Mathf.Clamp01( val );
	}

	public float GetThrottle()
	{
		return mThrottle;
	}

	public void SetRudder( float val )
	{
		mRudder += val;
	}

	public void SetAileron( float val )
	{
		mAileron += val;
	}

	public void SetElevator( float val )
	{
		mElevator += val;
	}

	public void SetWheelBrakes( float val )
	{
		mWheelBrakes += val;
	}

	public AircraftState GetState()
	{
		return mState;
	}

	/// <summary>
	/// Loads the current values from the new state, so input carries on from where the aircraft
	/// already is.
	/// </summary>
	public void SetState( AircraftState state )
	{
		mState = state;
		CopyFromState(); 
	}

	public void FirePrimary() {
		mPrimaryFireRequest = true;
	}

	public void CycleWeapon() {
		mCycleWeaponRequest = true;
	}

	/// <summary>
	/// Toggles rather than sets, so two calls in the same frame cancel out.
	/// </summary>
	public void FireAlt() {
		mAltRequest = !mAltRequest;
	}

	/// <summary>
	/// If the state component is disabled nothing is written, but LateUpdate still clears this
	/// frame's input, so that input is lost.
	/// </summary>
	void CopyToAircraftState()
	{
		// Copy this data to the AircraftState
		//
		if ( !mState.enabled ) {
			return;
		}

		// Aileron is clamped before coordination is added, so the added rudder is at most
		// mAutoCoordinateFact (0.15 by default).
		mAileron = Mathf.Clamp( mAileron, -1.0f, 1.0f );
		
		if ( mAutoCoordinate )
		{
			mRudder += mAutoCoordinateFact * mAileron;
		}

		// If we're on the ground and the user has the brakes on, cut the throttle.
		// This stops the flight model experiencing a big difference in angle of attack
		// speed on the ground (to the surface, max speed).  It makes the aircraft feel
		// better when the wheel brakes are used - particularly in Daily challenges.
		if ( mCutThrottleOnBrake && mWheelBrakes > 0.1f )
		{
			// The brake value is the sum from all sources. Above 0.1 it zeroes the stored absolute
			// throttle as well, not just this frame's output.
			mThrottle = 0;
			mThrottleRel = 0;
		}
		
		// Clamp Throttle
		//
		mState.throttle = Mathf.Clamp01( mThrottle + mThrottleRel );
		mState.aileron = Mathf.Clamp( mAileron, -1.0f, 1.0f );
		mState.elevator = Mathf.Clamp( mElevator, -1.0f, 1.0f );
		mState.rudder = Mathf.Clamp( mRudder, -1.0f, 1.0f );
		mState.wheelBrakes = Mathf.Clamp01( mWheelBrakes );

		// fireRequests we leave as is
		mState.primaryFireRequest = mPrimaryFireRequest;
		mState.cycleWeaponRequest = mCycleWeaponRequest;
		mState.altRequest = mAltRequest;

		mState.flaps = Mathf.Clamp01( mFlaps );
		mState.airbrake = Mathf.Clamp01( mAirbrake );
		mState.gear = mGear;
		mState.hook = mHook;

		// Writing the clamped sum back makes a relative adjustment permanent. For example, 0.9
		// plus 0.2 leaves an absolute throttle of 1.0 for later frames.
		mThrottle = mState.throttle;
	}

	public void CopyFromState()
	{
		//
		// Copy Aircraft state to Input multiplexer.
		// Ignore throttle setting.  only a relative adjustment
		//
		// If we're doing autocoordination then undo it - The output state from an autocoordinated aircraft
		// will only contain rudder (not aileron), setting that to a mutliplexer that still has autocoordination
		// enabled will give the wrong result as it'll calulcate back to aileron 
		if ( mAutoCoordinate ) {
			mAileron = mState.rudder / mAutoCoordinateFact;
		} else {
			mRudder = mState.rudder;
		}

		// Any pending relative adjustment is dropped.
		mThrottleRel = 0.0f;
		mThrottle = mState.throttle;

		mAileron = mState.aileron;
		mElevator = mState.elevator;
		
		mWheelBrakes = mState.wheelBrakes;

		// fireRequests we leave as is
		mPrimaryFireRequest = mState.primaryFireRequest;
		mCycleWeaponRequest = mState.cycleWeaponRequest;
		mAltRequest = mState.altRequest;

		mFlaps = mState.flaps;
		mAirbrake = mState.airbrake;
		mGear = mState.gear;
		mHook = mState.hook;
	}

	void Reset()
	{
		mThrottleRel = 0.0f;
		mRudder = 0.0f;
		mAileron = 0.0f;
		mElevator = 0.0f;
		mWheelBrakes = 0.0f;
		mFlaps = 0.0f;
		mAirbrake = 0.0f;

		mPrimaryFireRequest = false;
		mCycleWeaponRequest = false;
		mAltRequest = false;
	}
}
