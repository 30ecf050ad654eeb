/*
 * While mInDive is set, moves the object forward at a speed that falls linearly from mCruiseRate
 * to zero as the stop countdown runs out. After the dive countdown ends, it also sinks the object
 * along its up axis until its world height is below mDepthTarget. OnEnable reloads both countdowns
 * from mDiveTime and mStopTime.
 */
using UnityEngine;

public class SubSubmerge : MonoBehaviour
{
	public TargetBase mTargetBase;
	public bool mInDive;
	public float mDepthTarget;
	public float mStopTime;
	public float mDiveTime;

	float mCruiseRate = 4f;
	float mSinkRate = -0.25f;
	float mTime2Dive = 4;
	float mTime2Stop = 30;

	void Awake()
	{
	}

	void OnEnable()
	{
		Reset();
	}

	void Reset()
	{
		mInDive = false;
		mTime2Dive = mDiveTime;
		mTime2Stop = mStopTime;
	}

	void Update()
	{
		if (mInDive)
			UpdateSubmerge(EvTime.deltaGameTime);
	}

	void UpdateOnSurface(float elapsedSec)
	{
		transform.Translate(0, 0, mCruiseRate * elapsedSec);
	}

	void UpdateSubmerge(float elapsedSec)
	{
		// Speed scales with the share of stop time left, so with mStopTime 30 and mTime2Stop 15
		// the speed is 4 * 15 / 30 = 2.
		float mCurrentForwardSpeed = mCruiseRate * ((mTime2Stop) / mStopTime);

		transform.localPosition += transform.forward * (mCurrentForwardSpeed * elapsedSec);
		
		if (mTime2Dive > 0)
		{
			mTime2Dive -= elapsedSec;
		}
		else
		{
			if (mTime2Stop > 0)
			{
				mTime2Stop -= elapsedSec;
				if (mTime2Stop < 0)
				{
					mTime2Stop = 0;
				}
			}
			if (transform.position.y >= mDepthTarget)
			{
				transform.localPosition += transform.up * (mSinkRate * elapsedSec);
			}
		}
	}

	public void Destroy()
	{
	}
}
