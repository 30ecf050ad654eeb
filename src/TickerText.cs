/*
 * Animates a number in a TextMeshPro label rolling from its current value to a target. RollTo
 * records the start and target, picks the up or down duration and sets a pre-delay. Update waits
 * out the delay in UI time, then once plays the tween and fires the up or down start event. It
 * then interpolates the shown integer until the roll timer ends and fires the stop event. SetValue
 * jumps to a value without animating.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using TMPro;

public class TickerText : MonoBehaviour 
{
	public string mPrefix;
	public string mSuffix;
	public TextMeshProUGUI mCtlText;

	public float mTimeToRollDown = 0.17f;
	public float mTimeToRollUp = 0.25f;

	public DOTweenAnimation mRollUpAnim;

	public UnityEvent mOnRollUpStart;
	public UnityEvent mOnRollDownStart;
	public UnityEvent mOnRollStop;

	public float mTarget;
	public float mDelay;

	private float mCurrent;
	private float mStart;
	private float mPreDelayTimer;
	private float mTimeToRoll;
	private bool mMustTriggerEvent;
	private float mRollTimer;

	void Awake()
	{
		if (mCtlText == null)
		{
			mCtlText = GetComponent<TextMeshProUGUI>();
		}

		if (mRollUpAnim == null)
		{
			mRollUpAnim = GetComponent<DOTweenAnimation>();
		}
	}

	void Update()
	{
		if (mPreDelayTimer> 0)
		{
			mPreDelayTimer-=EvTime.deltaUiTime;

			if (mPreDelayTimer<= 0)
			{
				mPreDelayTimer = 0;
			}
			return;
		}

		if (mMustTriggerEvent)
		{
			if (mRollUpAnim)
			{
				mRollUpAnim.tween.Play();
			}
			mMustTriggerEvent = false;

			if (mStart <= mTarget)
			{
				if (mOnRollUpStart != null)
				{
					mOnRollUpStart.Invoke();
				}
			}
			else
			{
				if (mOnRollDownStart != null)
				{
					mOnRollDownStart.Invoke();
				}
			}
		}

		if (mRollTimer > 0)
		{
			mRollTimer-=EvTime.deltaUiTime;
			
			if (mRollTimer <= 0)
			{
				// Zeroing the timer makes the lerp below land exactly on the target.
				mRollTimer = 0;

                // Rewind because we use Loop on the tween as a cheap way to fall back to our starting values.

                if (mRollUpAnim)
				{
					mRollUpAnim.tween.Rewind();
				}

                if (mOnRollStop != null)
				{
					mOnRollStop.Invoke();
				}
			}

			// Rolling from 0 to 100 over 0.25 seconds with 0.1 left gives t = 0.6 and shows 60;
			// the cast truncates toward zero.
			int newCurrent = (int)Mathf.Lerp(mStart, mTarget, 1 - (mRollTimer / mTimeToRoll));

			// The text is rewritten only when the integer value changes.
			if ((int)mCurrent != newCurrent)
			{
				mCurrent = newCurrent;
				UpdateTextDisplay(mCurrent);
			}
		}
	}

	public void RollTo(int target, int start = -1, float delayOverride = -1)
	{
		// The default start of -1 keeps the current value, and a delayOverride of zero or less
		// falls back to mDelay.
		if (start >= 0)
		{
			mCurrent = start;
		}

		// Nothing happens when both the target and the shown value already equal the target.
		if (mTarget == target && mCurrent == target)
		{
			return;
		}

		mStart = mCurrent;
		mTarget = target;

		if (delayOverride > 0)
		{
			mPreDelayTimer = delayOverride;
		}
		else
		{
			mPreDelayTimer = mDelay;
		}

		mMustTriggerEvent = true;

		// Equal start and target count as rolling up.
		if (mStart <= mTarget)
		{
			mTimeToRoll = mTimeToRollUp;
		}
		else
		{
			mTimeToRoll = mTimeToRollDown;
		}
		mRollTimer = mTimeToRoll;

		// Shows the start value at once, before the delay runs.
		UpdateTextDisplay(mCurrent);
	}

	public void SetValue(int target)
	{
		mStart = target;
		mCurrent = target;
		mTarget = target;
		UpdateTextDisplay(mCurrent);
	}

	private void UpdateTextDisplay(float value)
	{
		if (mCtlText == null)
		{
			return;
		}
		mCtlText.text = mPrefix + value.ToStrCommas() + mSuffix;
	}
}
