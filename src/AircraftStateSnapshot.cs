/*
 * A serializable record of an aircraft's pose, rigidbody velocities and part of its input state.
 * Start points store it in the scene, and aircraft apply it when spawned.
 */
using UnityEngine;

[System.Serializable]
public class AircraftStateSnapshot
{
	// Position and Orientation of Aircraft
	//
	public Vector3		mPosition;
	public Quaternion	mRotation;

	// Used for initial velocity of rigidbody
	//
	public Vector3		mVelocity;
	/// <summary>
	/// Angular velocity is stored as is. Rigidbody angular velocity is measured in radians per
	/// second.
	/// </summary>
	public Vector3		mAngularVelocity;

	// Input State
	//
	[Range(0,1)]public float	mThrottle;
	[Range(-1,1)]public float	mRudder;
	[Range(-1,1)]public float	mAileron;
	[Range(-1,1)]public float	mElevator;
	[Range(0,1)] public float	mFlaps;
	public bool		mGear;
    public bool     mPrimaryFireRequest;
	
	public AircraftStateSnapshot()
	{

	}

	public AircraftStateSnapshot( Vector3 position, Quaternion rotation, Vector3 velocity, Vector3 angularVelocity, AircraftState inputState )
	{
		mPosition = position;
		mRotation = rotation;
		mVelocity = velocity;
		mAngularVelocity = angularVelocity;

		SetInputState( inputState );
	}

	/// <summary>
	/// Only throttle, rudder, aileron, elevator, flaps, gear and primary fire are kept. Wheel
	/// brakes, airbrake, hook, ignition and the other requests are dropped.
	/// </summary>
	public void SetInputState( AircraftState ais )
	{
		mThrottle = ais.throttle;
		mRudder = ais.rudder;
		mAileron = ais.aileron;
		mElevator = ais.elevator;
		mFlaps = ais.flaps;
		mGear = ais.gear;
        mPrimaryFireRequest = ais.primaryFireRequest;
	}
}
