/*
 * Orbits the camera around mTarget at a set radius and elevation. The azimuth turns at a rate that
 * eases up from zero after each enable, because Reset restores the initial angles and radius.
 */
using UnityEngine;

public class CamOrbitTarget2 : CamBase
{
	[Header("Orbit2")]

	[Range(0, 360)]
	public float mAzimuthInit;				// degree azimuth
	[Range(0, 360)]
	public float mElevationInit;	// degree elevation
	[Range(0, 100)]
	public float mRadiusInit;

	[MinMaxRange(-22.5f,90.0f)]
	public FloatRange mElevationRange;

	[MinMaxRange(0.0f, 100.0f)]
	public FloatRange mRadiusRange;

	[Range(0, 360)]
	public float mOrbitRate;

	// current
	float mOrbitRateCur;
	float mOrbitRateVel;
	float mRadiusCur;
	float mAzimuthCur;
	float mElevationCur;

	protected override void OnEnable()
	{
		Reset();

		base.OnEnable();
	}

	void Reset()
	{
		mAzimuthCur = mAzimuthInit;
		mElevationCur = mElevationInit;
		mRadiusCur = mRadiusInit;
		mOrbitRateCur = 0;
		mOrbitRateVel = 0;
	}

	[ExecuteInEditMode]
	void Update()
	{
		Vector3 offset;
		float dt = EvTime.DeltaTime(mTimeMode);

		if (mTarget == null)
		{
			return;
		}

		// SmoothDamp with a 0.5 second smooth time spins the orbit up gradually instead of jumping
		// to mOrbitRate. mOrbitRateVel carries the damping velocity between frames.
		mOrbitRateCur = Mathf.SmoothDamp(mOrbitRateCur, mOrbitRate, ref mOrbitRateVel, 0.5f, float.PositiveInfinity, dt);

		// Azimuth grows without wrapping.
		mAzimuthCur += mOrbitRateCur * dt;

		Vector3Extensions.SphericalToCartesian
		(
			out offset,
			mRadiusCur,
			mAzimuthCur * Mathf.Deg2Rad,
			mElevationCur * Mathf.Deg2Rad
		);


		// follow the target's current position.
		transform.position = mTarget.transform.position + offset;
		transform.LookAt(mTarget.transform);
	}
}
