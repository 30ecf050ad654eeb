/*
 * Keeps the camera on the line from the target through a point fixed to the pivot, mDistance
 * beyond that point and aimed at the target, so the pivot frames the shot. Activate resets the
 * field of view and starts a delay, after which a spring eases it toward mFovZoom.
 */
using UnityEngine;
using System;

public class CamLookAtThrough : CamBase
{
	[Header("Look At Through")]
	public Transform mPivot;
	[Tooltip("If supplied, the first GameObject with this tag will be used as the view pivot.")]
	public string mPivotTag;
	public Vector3 mPivotOffset;
	public float mDistance;
	[Tooltip("Make pivotOffset.y world relative.  Good for horizon-stable cameras.")]
	public bool mWorldOffsetY;

	public void SetPivot(Transform t)
	{
		mPivot = t;
	}

	[Header("Zoom")]
	public float mZoomDelay;
	public float mFovInitial;
	public float mFovZoom;
	public float mZoomRate;

	Vector3 mTargetPos;

	float mZoomDelayTimer;
	FLTSPRING mFov = new FLTSPRING();

	void LateUpdate()
	{
		if (mPivot == null)
		{
			return;
		}

		if (mTarget != null)
		{
			// With no target, the last known position is kept and the camera goes on aiming there.
			mTargetPos = mTarget.position;
		}

		Vector3 pos, dir, offset;

		// setup offset
		Vector3 forward = mPivot.transform.forward;
		forward.y = 0;
		Vector3 right = mPivot.transform.right;
		right.y = 0;

		offset = mPivot.TransformPoint(mPivotOffset);

		if (mWorldOffsetY)
		{
			// Height ignores the pivot's tilt. A pivot at y 10 with offset y 2 gives 12 however it
			// is turned.
			offset.y = mPivot.position.y + mPivotOffset.y;
		}

		dir = offset - mTargetPos;

		// Normalize and multiply with distance
		dir.Normalize();
		pos = offset + (dir * mDistance);

		transform.position = pos;
		transform.LookAt(mTargetPos, Vector3.up);

		// zoom
		if (mZoomDelayTimer > 0)
		{
			mZoomDelayTimer -= EvTime.deltaGameTime;
			// The target switches only on the frame the delay crosses zero. A delay of zero or
			// less never switches it here.
			if (mZoomDelayTimer < 0)
			{
				mFov.mTarget = mFovZoom;
			}
		}
		mFov.Update(EvTime.deltaGameTime);
		mCamera.fieldOfView = mFov.mCurrent;
	}

	public void FindPivotFromTag()
	{
		if (string.IsNullOrEmpty(mPivotTag)) return;

		GameObject ug = GameObject.FindWithTag(mPivotTag);
		if (ug == null)
		{
			return;
		}
		mPivot = ug.transform;
	}

	public void Activate()
	{
		FindPivotFromTag();

		// reset
		mCamera.fieldOfView = mFovInitial;

		// zoom
		mZoomDelayTimer = mZoomDelay;
		mFov.SetTime(mZoomRate);
		// at zoom we want to be at fovZoom, but at spring time we should already be there. equilibrium.
		mFov.Reset(mFovInitial);
	}
}
