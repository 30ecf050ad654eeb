/*
 * Turns on-screen button and gesture state into per-frame calls on an AircraftInputMultiplexer.
 * Setters store button flags, and Update forwards them each frame. Throttle, gear, hook and direct
 * rudder skip that storage and go straight to the multiplexer. Stick input comes in through the
 * two static fields, so any gesture handler can write them without holding a reference to this
 * component. Since the multiplexer adds rudder, aileron and elevator values into its totals, these
 * calls must happen every frame before its LateUpdate clears them.
 */
using UnityEngine;

public class AircraftControllerScreen : MonoBehaviour 
{
	public static float gStick1X;
	public static float gStick1Y;

	public AircraftInputMultiplexer	inputMultiplexer;

	float mThrottleSetting;
	bool mFirePrimary;
	bool mRudderLeft, mRudderRight;
	float mWheelBrake;
	float mFlaps;

	Vector2 mStick1Raw;
	Vector2 mStick1Adjusted;
	
	void Update () 
	{
		if ( mFirePrimary )
		{
			inputMultiplexer.FirePrimary();
		}

		// If both rudder buttons are held, or neither, no rudder call is made, so the two cancel
		// out and give zero deflection.
		if ( mRudderLeft && !mRudderRight )
		{
			inputMultiplexer.SetRudder( -1 );
		}
		else if ( mRudderRight && !mRudderLeft )
		{
			inputMultiplexer.SetRudder( +1 );
		}

		inputMultiplexer.SetWheelBrakes( mWheelBrake );
		inputMultiplexer.SetFlaps( mFlaps );
		
		// Copy in gesture input...
		mStick1Raw.x = gStick1X;
		mStick1Raw.y = gStick1Y;

		// Both axes are scaled by one factor taken from the stick's deflection length, so the
		// stick keeps its direction and only the strength of the input changes.
		float attenuationFactor = MathfEx.SquareSigned(mStick1Raw.magnitude);
		
		mStick1Adjusted.Normalize();
		mStick1Adjusted.x = mStick1Raw.x * attenuationFactor;
		mStick1Adjusted.y = mStick1Raw.y * attenuationFactor;
		
		inputMultiplexer.SetAileron( mStick1Adjusted.x );
		inputMultiplexer.SetElevator( mStick1Adjusted.y);
	}

	/// <summary>
	/// Throttle is left as it was, because SetThrottle pushes straight to the multiplexer and this
	/// component does not store it for replay.
	/// </summary>
	public void Reset()
	{
		mFirePrimary = false;
		mRudderLeft = false;
		mRudderRight = false;
		mFlaps = 0;
		mWheelBrake = 0;
	}

	public void SetThrottle( float value )
	{
		mThrottleSetting = value;
		inputMultiplexer.SetThrottle( mThrottleSetting );
	}

	public void SetFirePrimary( bool flag )
	{
		mFirePrimary = flag;
	}

	public void SetGear( bool flag )
	{
		inputMultiplexer.Gear = flag;
	}

	public void SetWheelBrakes( float val ) {
		mWheelBrake = val;
	}

	/// <summary>
	/// Maps a button press onto the analogue brake: pressed gives 1 (full brake), released gives 0.
	/// </summary>
	public void SetWheelBrakes( bool val ) {
		if ( val ) {
			mWheelBrake = 1;
		}
		else {
			mWheelBrake = 0;
		}
	}

	public void SetFlaps( bool flag )
	{
		if ( flag ) {
			mFlaps = 1;
		} else {
			mFlaps = 0;
		}
	}

	public void SetHook( bool flag )
	{
		inputMultiplexer.Hook = flag;
	}

	public void SetRudder( float r )
	{
		inputMultiplexer.SetRudder( r );
	}

	public void SetRudderLeft( bool flag )
	{
		mRudderLeft = flag;
	}

	public void SetRudderRight( bool flag )
	{
		mRudderRight = flag;
	}
}
