/*
 * Places mIndicator at the stored value, scaled on each axis by mScreenSize. Start snaps it there
 * once, and Update then eases it toward that point every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudStickInfo : MonoBehaviour {
	public Transform mIndicator;

	public Vector2 mScreenSize;

	private Vector2 mValue;

	private Vector3 mLocalPos = new Vector3(0f, 0f, 0f);

	private Vector2 mSmoothed;

	private Vector2 mVeloctiy;

	public Vector2 Value
	{
		get
		{
			return mValue;
		}
		set
		{
			mValue = value;
		}
	}

	private void Start()
	{
		Calc();
	}

	private void Update()
	{
		// The 0.15 smoothing time applies, and mVeloctiy carries the damping velocity between
		// frames. For example, value (0.5, -1) with mScreenSize (100, 50) targets (50, -50).
		mSmoothed = Vector2.SmoothDamp(mSmoothed, mValue, ref mVeloctiy, 0.15f);
		Vector3 localPosition = default(Vector3);
		localPosition.x = mScreenSize.x * mSmoothed.x;
		localPosition.y = mScreenSize.y * mSmoothed.y;
		localPosition.z = 0f;
		mIndicator.localPosition = localPosition;
	}

	public void SetValue(float x, float y)
	{
		mValue.x = x;
		mValue.y = y;
	}

	private void Calc()
	{
		mLocalPos.x = mScreenSize.x * mValue.x;
		mLocalPos.y = mScreenSize.y * mValue.y;
		mLocalPos.z = 0f;
		mIndicator.localPosition = mLocalPos;
	}
}
