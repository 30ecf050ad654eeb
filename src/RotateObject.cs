/*
 * Spins the object about its local y axis at rate degrees per second, with an optional random
 * starting angle and a 50% chance of reversing. With mSkipIfCulled set, it spins only in the
 * Update after a camera has rendered it from within mCullDist.
 */
using eV;
using UnityEngine;

public class RotateObject : MonoBehaviour
{
	public float rate = 4f;

	public bool mRandomizeInitialRot;

	public bool mRandomDirection;

	[Header("Culling")]
	public bool mSkipIfCulled;

	public float mCullDist = 2000f;

	private float mCurRate;

	private bool mNeedUpdate;

	private void Start()
	{
		if (mRandomizeInitialRot)
		{
			base.transform.Rotate(0f, Random.Range(1f, 360f), 0f);
		}
		mCurRate = rate;
		if (mRandomDirection && Random.value > 0.5f)
		{
			mCurRate *= -1f;
		}
	}

	private void OnWillRenderObject()
	{
		// Compares squared distances, so mCullDist is squared too. The flag is cleared after one
		// rotation step.
		if (mSkipIfCulled && Camera.current.transform.DistanceToSqr(base.transform) < mCullDist * mCullDist)
		{
			mNeedUpdate = true;
		}
	}

	private void Update()
	{
		if (mNeedUpdate || !mSkipIfCulled)
		{
			base.transform.Rotate(0f, Time.deltaTime * mCurRate, 0f);
			mNeedUpdate = false;
		}
	}
}
