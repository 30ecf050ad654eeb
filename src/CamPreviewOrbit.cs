/*
 * Orbits a preview camera around mTarget, rebuilding its pose each frame from the pose captured on
 * the first Start or enable. Update first runs UpdateTimers. It then runs SeekTargets, which
 * advances the auto-orbit, glides the look point after a target change and eases the zoom offset.
 * Last, it places the camera. The input methods and SetTarget pause the auto-orbit through
 * mOffViewTimer.
 */
using UnityEngine;

public class CamPreviewOrbit : CamBase
{
	public float mOrbitRate;
	public float mElevateRate;
	public float mTrackInRate;

	Vector3 mOrigPos;
	Quaternion mOrigRot;

	bool mInitialized;
	public float mOffViewTime = 2.0f;
	public float mLerpBackTime = 2.0f;
	float mOffViewTimer;

	[Header("Limits")]
	public float mMinElv = -15.0f;
	public float mMaxElv = 45.0f;

	float mFollowRadiusFactor = 1.0f;
	public float mMinZoom = -7.0f;
	public float mMaxZoom = 2.0f;
	float mOffsetAzimuth;
	float mOffsetElevation;
	float mOffsetZoomTgt;
	float mOffsetZoomCur;
	float mOffsetZoomTime = 1.0f;
	float mOffsetZoomTimer;

	Vector3 mSeekTargetPos;
	Vector3 mLastTargetPos;
	float mChangedTargetTime = 0.75f;
	float mChangedTargetTimer;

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
		mOrigRot = transform.rotation;
	}

	void Reset()
	{
		// Enabling snaps the camera back to the captured starting pose.
		transform.position = mOrigPos;
		transform.rotation = mOrigRot;
	}

	public void Update()
	{
		UpdateTimers();
		SeekTargets();

		// move back to origin point
		transform.position = mOrigPos;
		transform.rotation = Quaternion.identity;
		// zoom to desired distance
		transform.Translate((mSeekTargetPos - mOrigPos).normalized * (mFollowRadiusFactor - mOffsetZoomCur), Space.World);
		// base rotation
		transform.LookAt(mSeekTargetPos);//InitialAzimuth based on the Camera's yaw in this state
		transform.RotateAround(mSeekTargetPos, Vector3.up, mOffsetAzimuth);//azimuth from input
		transform.RotateAround(mSeekTargetPos, transform.right, mOffsetElevation);//elevation from input
	}

	void SeekTargets()
	{
		if (mTarget == null)
		{
			return;
		}

		if (mOffViewTimer <= mLerpBackTime)
		{
			float az = Mathf.Lerp(mOrbitRate, 0, mOffViewTimer / mLerpBackTime);
			mOffsetAzimuth += az * EvTime.deltaGameTime;
			if (mOffsetAzimuth >= 180)
			{
				mOffsetAzimuth -= 360;
			}
		}

		// target moving.
		if (mChangedTargetTimer > 0.0f)
		{
			// After SetTarget, the look point glides from the old target to the new one over
			// mChangedTargetTime. With 0.375 of 0.75 seconds left, it sits halfway.
			mSeekTargetPos = Vector3.Lerp(mLastTargetPos, mTarget.position, 1.0f - mChangedTargetTimer / mChangedTargetTime);
		}
		else
		{
			mSeekTargetPos = mTarget.position;
		}

		// base zoom distance
		if (mOffsetZoomTimer > 0.0f)
		{
			mOffsetZoomTimer -= EvTime.deltaGameTime;
			// Each step lerps from the current value rather than a fixed start. Once the timer
			// drops below zero, the factor exceeds 1 and Lerp clamps it, so the offset lands on
			// mOffsetZoomTgt.
			mOffsetZoomCur = Mathf.Lerp(mOffsetZoomCur, mOffsetZoomTgt, 1.0f - mOffsetZoomTimer / mOffsetZoomTime);
		}
	}

	void UpdateTimers()
	{
		// count down and auto-rotate.
		mChangedTargetTimer -= EvTime.deltaGameTime;
		if (mChangedTargetTimer < 0)
		{
			mChangedTargetTimer = 0;
		}

		mOffViewTimer -= EvTime.deltaGameTime;
		if (mOffViewTimer < 0)
		{
			mOffViewTimer = 0;
		}
	}

	public override void SetTarget(Transform target)
	{
		// The old look point is saved before the target changes, so the glide starts where the
		// camera was aiming.
		mLastTargetPos = mSeekTargetPos;

		base.SetTarget(target);

		mOffViewTimer = mOffViewTime + mLerpBackTime;
		mChangedTargetTimer = mChangedTargetTime;
	}

	public void ManualOrbit(float x)
	{
		if (x != 0) mOffViewTimer = mOffViewTime + mLerpBackTime;

		// azimuth
		mOffsetAzimuth += x;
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
		mOffsetElevation = Mathf.Clamp(mOffsetElevation, mMinElv, mMaxElv);
	}

	public void Zoom(float factor)
	{
		if (factor != 0) mOffViewTimer = mOffViewTime + mLerpBackTime;

		// zoom
		mFollowRadiusFactor += factor * 10.0f;
		// The default extents of -7..2 allow negative factors, which move the camera away from the
		// look point. A factor of 0.1 shifts it by 1.
		mFollowRadiusFactor = Mathf.Clamp(mFollowRadiusFactor, mMinZoom, mMaxZoom);
	}

	public void SetOffsetZoom(float offsetZoom)
	{
		mOffsetZoomTgt = offsetZoom;
		mOffsetZoomTimer = mOffsetZoomTime;
	}

	public void OverrideZoomExtents(float minZoom, float maxZoom)
	{
		// The new extents apply on the next Zoom call. The current factor is not reclamped here.
		mMinZoom = minZoom;
		mMaxZoom = maxZoom;
	}
}
