/*
 * Serializable description of one control surface: its transform, maximum deflection, trim and
 * type, plus the rest rotation that AircraftArticulator fills in.
 */
using UnityEngine;
using System;

[Serializable]
public class ControlSurfaceE
{
	public enum Type
	{
		AILERON = 0,
		ELEVATOR = 1,
		RUDDER = 2,
		DIVEFLAPSUP = 3,
		DIVEFLAPSDN = 4,
		AIRBRAKE = 5,
		FLAPS = 6,
		RUDDERVATORNEG = 7,
		RUDDERVATORPOS = 8,
	}

	public Transform mTransform;
	public float mMaxDeflection;
	public float mTrim;
	public Type mType;
	[HideInInspector]
	public Quaternion mNativeRot;
}
