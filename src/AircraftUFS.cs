using UnityEngine;

public class AircraftUFS : AircraftBase
{
	void Start () {	
	}
	
	void Update () {
	}

	/// <summary>
	/// Applies input and world pose only. Flaps, velocities, onGround and mUseCruiseSpeed are not
	/// used here.
	/// </summary>
	public override void SetStateSnapshot( AircraftStateSnapshot s, bool onGround, bool mUseCruiseSpeed )
	{
		// Reset Aircraft State
		inputState.throttle = s.mThrottle;
		inputState.rudder   = s.mRudder;
		inputState.aileron  = s.mAileron;
		inputState.elevator = s.mElevator;
		inputState.gear     = s.mGear;
        inputState.primaryFireRequest = s.mPrimaryFireRequest;

		transform.position = new Vector3( s.mPosition.x, s.mPosition.y, s.mPosition.z );	// Hack because compiler stopped allowing simple conversion of Vector to Vector3!?
		transform.rotation = new Quaternion( s.mRotation.x, s.mRotation.y, s.mRotation.z, s.mRotation.w );
	}

	public AircraftStateSnapshot SaveStateSnapshot()
	{
		AircraftStateSnapshot		snapshot = new AircraftStateSnapshot();

		// Save Aircraft State
		snapshot.mThrottle = inputState.throttle;
		snapshot.mRudder   = inputState.rudder;
		snapshot.mAileron  = inputState.aileron;
		snapshot.mElevator = inputState.elevator;
		snapshot.mGear     = inputState.gear;
        snapshot.mPrimaryFireRequest = inputState.primaryFireRequest;

		// Stores local position and rotation, while SetStateSnapshot writes world ones. The two
		// match only when the aircraft has no parent.
		snapshot.mPosition.Set( transform.localPosition.x, transform.localPosition.y, transform.localPosition.z ) ;	// Hack because compiler stopped allowing simple conversion of Vector to Vector3!?
		snapshot.mRotation.Set( transform.localRotation.x, transform.localRotation.y, transform.localRotation.z, transform.localRotation.w );

		return snapshot;
	}	
}
