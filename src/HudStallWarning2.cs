/*
 * Shows mApproaching or mWarning depending on how Value compares with two thresholds, but only
 * while Agl exceeds mMinAgl. Assigning Value or Agl re-evaluates the state, and lock timers keep a
 * shown indicator up for mMinWarningTime.
 */
using TMPro;
using UnityEngine;

public class HudStallWarning2 : MonoBehaviour
{
	public GameObject mApproaching;

	public GameObject mWarning;

	public float mMinWarningTime = 1f;

	public float mApproachThresh = 0.65f;

	public float mWarnThresh = 0.975f;

	public float mMinAgl = 250f;

	private float mWarningLockTimer;

	private float mApproachingLockTimer;

	private float mValue;

	private float mAgl;

	public float Value
	{
		set
		{
			mValue = value;
			UpdateState();
		}
	}

	public float Agl
	{
		set
		{
			mAgl = value;
			UpdateState();
		}
	}

	private void Awake()
	{
	}

	public void OnEnable()
	{
		mApproaching.SetActive(false);
		mWarning.SetActive(false);
	}

	public void UpdateState()
	{
		// Warning takes priority: with Value 0.98 and Agl 300, mWarning shows and any approaching
		// hold is cancelled.
		if (mValue > mWarnThresh && mAgl > mMinAgl)
		{
			mWarningLockTimer = mMinWarningTime;
			mApproachingLockTimer = 0f;
			mApproaching.SetActive(false);
			mWarning.SetActive(true);
		}
		// A hold counts down only when UpdateState runs, by EvTime.deltaUiTime per call, and while
		// it lasts the approaching check is skipped.
		if (mWarningLockTimer > 0f)
		{
			mWarningLockTimer -= EvTime.deltaUiTime;
			return;
		}
		if (mValue > mApproachThresh && mAgl > mMinAgl)
		{
			mApproachingLockTimer = mMinWarningTime;
			mApproaching.SetActive(true);
			mWarning.SetActive(false);
		}
		if (mApproachingLockTimer > 0f)
		{
			mApproachingLockTimer -= EvTime.deltaUiTime;
			return;
		}
		// Both hide only after neither condition holds and both holds have run out.
		mApproaching.SetActive(false);
		mWarning.SetActive(false);
	}
}
