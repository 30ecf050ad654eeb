/*
 * Each frame turns every listed control surface away from its rest rotation, which is captured in
 * Start. The turn is its maximum deflection times the matching value in the AircraftState on the
 * same object, eased in through RotateSurface.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;

public class AircraftArticulator : MonoBehaviour
{
	[SerializeField]
	ControlSurfaceE[] mSurfaces;
	AircraftState mState;
	public ControlSurfaceE mTrimSurface;

	[SerializeField]
	float mSmoothing = 20;

	private void Start()
	{
		mState = GetComponent<AircraftState>();

		foreach (var s in mSurfaces)
		{
			s.mNativeRot = s.mTransform.localRotation;

			// When several surfaces are rudders, the last one in the array becomes mTrimSurface.
			if (s.mType == ControlSurfaceE.Type.RUDDER)
			{
				mTrimSurface = s;
			}
		}
	}

	void Update ()
	{
		foreach (var s in mSurfaces)
		{
			// Surfaces of type RUDDERVATORNEG or RUDDERVATORPOS match no case and are not moved.
			switch (s.mType)
			{
				case ControlSurfaceE.Type.AILERON:
					{
						Quaternion Q = Quaternion.Euler(s.mMaxDeflection * mState.aileron * 1.0f, 0, 0);
						RotateSurface(s, Q);
					}
					break;
				case ControlSurfaceE.Type.ELEVATOR:
					{
						Quaternion Q = Quaternion.Euler(s.mMaxDeflection * mState.elevator * 1.0f, 0, 0);
						RotateSurface(s, Q);
					}
					break;
				case ControlSurfaceE.Type.RUDDER:
					{
						// Rudder adds the surface trim before clamping to ±1, e.g. trim 0.3 with
						// rudder 0.9 gives 1.0.
						float rudder = s.mTrim + mState.rudder;
						rudder = Mathf.Clamp(rudder, -1.0f, 1.0f);
						Quaternion Q = Quaternion.Euler(0, s.mMaxDeflection * rudder, 0);
						RotateSurface(s, Q);
					}
					break;
				case ControlSurfaceE.Type.AIRBRAKE:
					{
						Quaternion Q = Quaternion.Euler(s.mMaxDeflection * mState.airbrake * 1.0f, 0, 0);
						RotateSurface(s, Q);
					}
					break;
				case ControlSurfaceE.Type.FLAPS:
					{
						Quaternion Q = Quaternion.Euler(s.mMaxDeflection * mState.flaps * 1.0f, 0, 0);
						RotateSurface(s, Q);
					}
					break;
				case ControlSurfaceE.Type.DIVEFLAPSUP:
					{
						Quaternion Q = Quaternion.Euler(s.mMaxDeflection * mState.flaps * 1.0f, 0, 0);
						RotateSurface(s, Q);
					}
					break;
				case ControlSurfaceE.Type.DIVEFLAPSDN:
					{
						// Dive flaps down deflect opposite to dive flaps up for the same flaps
						// value.
						Quaternion Q = Quaternion.Euler(s.mMaxDeflection * -1.0f * mState.flaps, 0, 0);
						RotateSurface(s, Q);
					}
					break;
			}
		}
	}

    void RotateSurface(ControlSurfaceE surface, Quaternion rotation)
    {
		Quaternion Q = surface.mNativeRot * rotation;
		// Slerp covers a fraction mSmoothing × deltaGameTime of the remaining angle each frame,
		// e.g. 20 × 0.016 = 0.32; Slerp clamps the fraction, so 1 or more snaps straight to the
		// goal.
		surface.mTransform.localRotation = Quaternion.Slerp(surface.mTransform.localRotation, Q, mSmoothing*EvTime.deltaGameTime);
	}
}
