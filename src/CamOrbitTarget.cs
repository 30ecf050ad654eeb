using UnityEngine;

/// <summary>
/// Circles the target at a fixed radius and elevation, advancing mOrbitRate degrees per unit of
/// mTimeMode time.
/// </summary>
public class CamOrbitTarget : CamBase
{
	[Header("Orbit Target")]
	public float mOrbitRate;

	[Range(0, 360)]
	public float mInitAzimuth;				// degree azimuth
	[Range(0, 360)]
	public float mElevation;	// degree elevation
	public float mRadius;

	// current
	float mCurAzimuth;

	void Start()
	{
		Reset();
	}

	protected override void OnEnable()
	{
		Reset();

		base.OnEnable();
	}

	void Reset()
	{
		mCurAzimuth = mInitAzimuth;
	}

	[ExecuteInEditMode]
	void Update()
	{
		if(mTarget == null)
		{
			return;
		}

		mCurAzimuth += mOrbitRate * EvTime.DeltaTime(mTimeMode);

		// compute the current camera position on the orbit.
		Vector3 camOrbitVec;
		Vector3Extensions.SphericalToCartesian
		(
			out camOrbitVec,
			mRadius,
			mCurAzimuth * Mathf.Deg2Rad,
			mElevation * Mathf.Deg2Rad
		);


		// follow the target's current position.
		transform.position = mTarget.position;
		transform.position += camOrbitVec;
		transform.LookAt(mTarget.transform);
	}
}
