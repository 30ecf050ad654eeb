/*
 * Moves its object along a linked chain of Waypoint objects by adding up travelled distance in
 * FixedUpdate. Speed is either mConstantSpeed or an accelerating ramp. The height can be snapped
 * to the active terrain. The object faces along its path or toward mLookAt through a smoothed look
 * target. mRunning, set in Start when mBeginOnStart is true or changed by Resume and Pause, gates
 * all movement.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class Rider2 : MonoBehaviour
{
	[Header("Ramp Settings")]
	public bool mUseAccel;

	public float mInitSpeed;

	public float mTopSpeed = 5f;

	public float mCurSpeed;

	public float mMaxTime = 2f;

	private float mCurTime;

	public bool mSnapToTerrain;

	public bool mFlipForward;

	public Transform mLookAt;

	public Waypoint mStartWpt;

	private Waypoint mCurWpt;

	private float mDistance;

	[Header("Settings")]
	public float mConstantSpeed = 2f;

	private FLTSPRING mRotAngle;

	public bool mBeginOnStart = true;

	private bool mRunning;

	public bool mLookForward = true;

	private Vector3 mLookAtTgt;

	private void Start()
	{
		mCurSpeed = 0f;
		mCurTime = 0f;
		mCurWpt = mStartWpt;
		mRotAngle = new FLTSPRING();
		mRotAngle.SetTime(0.5f);
		if (mBeginOnStart)
		{
			mRunning = true;
		}
	}

	public void Resume()
	{
		mRunning = true;
	}

	public void Pause()
	{
		mRunning = false;
	}

	public float Accel(float start, float dist, float elapsedTime, float duration)
	{
		if (elapsedTime > duration)
		{
			elapsedTime = duration;
		}
		// Returns start + dist * 2^(2(t/d - 1)) with t clamped to d. At t = 0 this is start +
		// dist/4, and at t = d it is start + dist. With init 0 and top 5, the speed climbs from
		// 1.25 to 5.
		return start + dist * Mathf.Pow(2f, 2f * (elapsedTime / duration - 1f));
	}

	private void FixedUpdate()
	{
		Vector3 vector = default(Vector3);
		if (!mRunning)
		{
			return;
		}
		if (mCurWpt == null)
		{
			return;
		}
		mCurSpeed = mConstantSpeed;
		if (mUseAccel)
		{
			mCurTime += Time.deltaTime;
			mCurSpeed = Accel(mInitSpeed, mTopSpeed, mCurTime, mMaxTime);
		}
		mDistance += Time.deltaTime * mCurSpeed;
		if (mRotAngle == null)
		{
			return;
		}
		mRotAngle.Update(Time.deltaTime);
		Vector3 vector2 = default(Vector3);
		// When the distance runs past the current waypoint's segment, that segment's length is
		// subtracted and the rider moves to the next waypoint. It advances at most one waypoint
		// per step.
		if (!mCurWpt.CalcPositionFromDist(ref vector2, mDistance))
		{
			mDistance -= mCurWpt.mDistance;
			mCurWpt = mCurWpt.mNext;
			mCurWpt.CalcPositionFromDist(ref vector2, mDistance);
		}
		if (mSnapToTerrain && Terrain.activeTerrain != null)
		{
			vector2.y = Terrain.activeTerrain.SampleHeight(vector2);
		}
		if (!mLookForward && mLookAt == null)
		{
			return;
		}
		if (mLookForward)
		{
			// Without mFlipForward the vector runs from the new position back to the old one. With
			// mFlipForward it points along the direction of travel.
			vector = ((!mFlipForward) ? (base.transform.position - vector2) : (vector2 - base.transform.position));
		}
		else if (mLookAt != null)
		{
			vector = mLookAt.position - vector2;
		}
		base.transform.position = vector2;
		// The look target eases, at 10 × deltaTime per step, toward a point 10 units along the
		// chosen direction, which softens sudden turns.
		mLookAtTgt = Vector3.Lerp(mLookAtTgt, vector2 + vector.normalized * 10f, Time.deltaTime * 10f);
		base.transform.LookAt(mLookAtTgt);
	}

	public Waypoint GetCurWaypoint()
	{
		return mCurWpt;
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = new Color(1f, 0f, 0f, 0.75f);
		Gizmos.DrawSphere(base.transform.position, 0.35f);
	}

	/// <summary>
	/// Returns an angle in radians like atan2(y, x), in (-π, π]. For y = 1, x = -1, atan gives -π/4
	/// and adding π gives 3π/4. For x &lt; 0 with y = 0 it returns π.
	/// </summary>
	private float CalculateAngle(float y, float x)
	{
		float num = 0f;
		if (x == 0f)
		{
			if (y == 0f)
			{
				num = 0f;
			}
			else if (y > 0f)
			{
				num = (float)Math.PI / 2f;
			}
			else
			{
				num = -(float)Math.PI / 2f;
			}
		}
		else
		{
			num = Mathf.Atan(y / x);
			if (x < 0f)
			{
				if (y > 0f)
				{
					num += (float)Math.PI;
				}
				else if (y < 0f)
				{
					num -= (float)Math.PI;
				}
				else
				{
					num = (float)Math.PI;
				}
			}
		}
		return num;
	}
}
