/*
 * Level meter. The main bar eases toward mTarget with SmoothDamp over about mTransTime. Setting
 * Target leaves the previous target on a second bar that then fades out.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiVuMeter : MonoBehaviour
{
	public float mTarget;
	public float mTransTime;

	public Image mBarCur;
	public Image mBarPrev;
	public float mFadeTime;

	private float mCur;
	private float mVel;
	private float mPrev;
	private Color mColorPrev;

	private float mFadeTimer;

	void Awake()
	{
		mColorPrev = mBarPrev.color;
	}

	public float Target
	{
		set {  SetTarget(value); }
	}

	/// <summary>
	/// The faded bar shows the outgoing target.
	/// </summary>
	void SetTarget(float value)
	{
		mPrev = mTarget;
		mBarPrev.fillAmount = mPrev;
		mTarget = value;
		mFadeTimer = mFadeTime;
	}

	void Update()
	{
		mCur = Mathf.SmoothDamp(mCur, mTarget, ref mVel, mTransTime);
		mBarCur.fillAmount = mCur;

		if (mFadeTimer > 0)
		{
			mFadeTimer -= EvTime.deltaUiTime;
			// Alpha falls linearly from 1 to 0 over mFadeTime. Writing mTarget directly skips this
			// fade.
			mColorPrev.a = mFadeTimer / mFadeTime;
			mBarPrev.color = mColorPrev;
		}
	}
}
