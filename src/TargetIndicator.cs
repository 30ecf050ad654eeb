/*
 * Bobs a world-space marker up and down and fades its material alpha by distance to the main
 * camera. The marker is fully opaque between mMinRange and mMaxRange, fades over mFadeRange just
 * inside the minimum and just beyond the maximum, and is invisible elsewhere. Instances come from
 * and return to the TargetIndicators pool, and State records the band the last distance fell in.
 */
using UnityEngine;
using PathologicalGames;

public class TargetIndicator : MonoBehaviour 
{
	private enum State
	{
		FAR,
		FADEFAR,
		VISIBLE,
		FADENEAR,
		NEAR
	}

	public float mBounceRate = 4;
	public float mBounceMagnitude;
	public float mMaxRange = 2500;
	public float mMinRange = 150;
	public float mFadeRange = 100;

	private Vector3 mInitialPos;
	private Renderer mRenderer;
	private Color mColor;
	State mState = State.FAR;

	public static TargetIndicator Spawn(TargetIndicator prefab)
	{
		Transform t;

		t = PoolManager.Pools["TargetIndicators"].Spawn(prefab.transform);

		if (t == null)
		{
			return(null);
		}
		return (t.GetComponent<TargetIndicator>());
	}

	public static void Despawn(TargetIndicator o)
	{
		if (o == null)
		{
			return;
		}
		o.Despawn();
	}
	public void Despawn()
	{
		PoolManager.Pools["TargetIndicators"].Despawn(transform);
	}


	void Awake()
	{
		mInitialPos = transform.localPosition;
		mRenderer = GetComponentInChildren<Renderer>();

		mColor = mRenderer.material.GetColor("_Color");
	}

	void Update() 
	{
		// From FAR, anything beyond mMaxRange returns early using squared distances, so the outer
		// fade band is reached only while moving outward from nearer.
		if (mState == State.FAR && Camera.main != null)
		{
			Vector3 distVec;
			float distSqu;

			distVec = Camera.main.transform.position - transform.position;
			distSqu = distVec.sqrMagnitude;

			if (distSqu > mMaxRange * mMaxRange)
			{
				return;
			}
		}

		if (mRenderer == null)
		{
			return;
		}

		if (Camera.main == null)
		{
			return;
		}

		float offsetY = Mathf.Sin(Time.time * mBounceRate) * mBounceMagnitude;

		transform.localPosition = new Vector3(mInitialPos.x, mInitialPos.y + offsetY, mInitialPos.z);
		float dist = Vector3.Distance(transform.position, Camera.main.transform.position);

		if (dist < mMinRange - mFadeRange)
		{
			mState = State.NEAR;
			mColor.a = 0;
		} 
		else if (dist < mMinRange)
		{
			// With mMinRange 150 and mFadeRange 100, a distance of 100 gives (100 - 50) / 100 =
			// 0.5 alpha.
			mColor.a = (dist - (mMinRange - mFadeRange)) / mFadeRange;
			mState = State.FADENEAR;
		} 
		else if (dist < mMaxRange)
		{
			mColor.a = 1;
			mState = State.VISIBLE;
		} 
		else if (dist < mMaxRange + mFadeRange)
		{
			// With mMaxRange 2500 and mFadeRange 100, a distance of 2550 gives 1 - 50 / 100 = 0.5
			// alpha.
			mColor.a = 1.0f - ((dist - mMaxRange) / mFadeRange);
			mState = State.FADEFAR;
		} 
		else
		{
			mColor.a = 0;
			mState = State.FAR;
		}

		mRenderer.material.color = mColor;
	}
}
