/*
 * Orbits the camera around mTarget by rebuilding its pose from the starting position every frame
 * and then applying azimuth, elevation and zoom offsets. ManualOrbit, ManualTilt and Zoom set
 * those offsets from input and restart mOffViewTimer. That timer holds off an automatic orbit,
 * which then fades back in. Initialize runs on the first Start or enable, so mOrigPos is captured
 * before Update uses it.
 */
using UnityEngine;
using System;

public class CamHangarOrbit : CamBase
{
	public float mOrbitRate;
	public float mElevateRate;
	public float mTrackInRate;

	[Header("Limits")]
	public float mAziInit;
	/// <summary>
	/// Captured once by Initialize. Each Update starts from here, so the offsets never pile up on
	/// the transform itself.
	/// </summary>
	Vector3 mOrigPos;

	bool mInitialized;
	public bool mUseDeltaTime = true;
	public float mOffViewTime = 2.0f;
	public float mLerpBackTime = 2.0f;
	float mOffViewTimer;

	public float mElvInit = 45.0f;
	public float mElvMin = -15.0f;
	public float mElvMax = 45.0f;

	float mFollowRadiusFactor = 1.0f;
	public float mRadMin = 5.0f;
	public float mRadMax = 20.0f;
	public float mRadInit = 10.0f;

	float mOffsetAzimuth;
	float mOffsetElevation;
	float mOffsetZoom;

	static DateTime lastTime;

	void Start()
	{
		Initialize();
	}

	protected override void OnEnable()
	{
		Initialize();
		Reset();

		base.OnEnable();
	}

	void Initialize()
	{
		if (mInitialized)
		{
			return;
		}
		mInitialized = true;

		mOrigPos = transform.position;
	}

	void Reset()
	{
	}

	void Update()
	{
		// count down and auto-rotate.
		mOffViewTimer -= EvTime.deltaGameTime;
		if (mOffViewTimer <= 0)
		{
			mOffViewTimer = 0;
		}

		// move toward the target.
		Vector3 dir = mTarget.position - transform.position;
		dir.Normalize();
		dir *= mTrackInRate * EvTime.deltaGameTime;

		// Auto-orbit speed ramps in as the timer falls. With mLerpBackTime 2 and 1 second left, az
		// is half of mOrbitRate, and it reaches the full rate at 0.
		if (mOffViewTimer <= mLerpBackTime)
		{
			float dt;

			if(mUseDeltaTime)
			{
				dt = EvTime.deltaGameTime;
			}
			else
			{
				dt = (DateTime.Now.Subtract(lastTime)).Milliseconds * 0.001f;
			}

			// actively move the camera rotation.
			float az = Mathf.Lerp(mOrbitRate, 0, mOffViewTimer/mLerpBackTime);
			mOffsetAzimuth += az * dt;
			lastTime = DateTime.Now;
			if (mOffsetAzimuth >= 180)
			{
				mOffsetAzimuth -= 360;
			}
		}

		// rotate camera.
		transform.position = mOrigPos;
		transform.rotation = Quaternion.identity;
		// zoom to desired distance.
		transform.Translate((mTarget.position - transform.position).normalized * (mFollowRadiusFactor - mOffsetZoom), Space.World);
		transform.LookAt(mTarget);//InitialAzimuth based on the Camera's yaw in this state
		// Azimuth turns about world up first, and elevation then uses the camera's new right axis,
		// so the tilt always runs toward or away from the target.
		transform.RotateAround(mTarget.position, Vector3.up, mOffsetAzimuth);//azimuth from input
		transform.RotateAround(mTarget.position, transform.right, mOffsetElevation);//elevation from input
	}

	public void ManualOrbit(float x)
	{
		// Any nonzero input sets the timer to off-view plus lerp-back time. For example, 2 + 2 = 4
		// seconds: auto-orbit stays off for 2 seconds, then ramps in over the next 2.
		if (x != 0) mOffViewTimer = mOffViewTime + mLerpBackTime;

		// azimuth
		mOffsetAzimuth += x;
		// Keeps the azimuth within -180..180. For example, 170 plus 20 gives 190, which becomes
		// -170.
		if (mOffsetAzimuth >= 180)
		{
			mOffsetAzimuth -= 360;
		}
		if (mOffsetAzimuth <= -180)
		{
			mOffsetAzimuth += 360;
		}
	}

	public void ManualTilt(float y)
	{
		if (y!= 0) mOffViewTimer = mOffViewTime + mLerpBackTime;

		// elevate is inverse
		mOffsetElevation -= y;
		mOffsetElevation = Mathf.Clamp(mOffsetElevation, mElvMin, mElvMax);
	}

	public void Zoom(float factor)
	{
		if (factor != 0) mOffViewTimer = mOffViewTime + mLerpBackTime;

		// zoom
		mFollowRadiusFactor += factor * 10.0f;
		// Input is scaled by 10 before clamping, so a factor of 0.1 moves the radius by 1 within
		// mRadMin..mRadMax.
		mFollowRadiusFactor = Mathf.Clamp(mFollowRadiusFactor, mRadMin, mRadMax);
	}

	public void SetOffsetZoom(float offsetZoom)
	{
		mOffsetZoom = offsetZoom;
	}
}
