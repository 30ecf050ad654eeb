/*
 * Turns touches inside a screen margin into calls on the CamPreviewOrbit on the same GameObject.
 * Two fingers pinch-zoom, and one finger drags to orbit and tilt. A dead-zone budget,
 * mDeltaThreshold, must be used up by movement before input takes effect. It is refilled whenever
 * no finger is down.
 */
using UnityEngine;

public class CamPreviewOrbitTestInput : MonoBehaviour
{
    CamPreviewOrbit mCamOrbit;
    Vector3 mOldMousePos;
    Vector2 mOldTouchPos;
	public int mPxLeft;
	public int mPxRight;
	public int mPxTop;
	public int mPxBottom;
	bool mPrevTouch;
	float mDeltaThreshold;
	public float mDeltaThresholdConst = 10;
	float mHeightFact;
	float mWidthFact;

	void Start()
    {
		mCamOrbit = GetComponent<CamPreviewOrbit>();
		mPrevTouch = false;

		// Margins are authored for a 1280 by 720 screen and scaled by these factors. For example,
		// mPxLeft 100 on a 2560-wide screen becomes 200 pixels.
		mHeightFact = Screen.height / 720.0f;
		mWidthFact = Screen.width / 1280.0f;
	}

	void OnDisable()
	{
		mPrevTouch = false;
	}

	void Update()
	{
		//zoom
		if (Input.touchCount == 2)
		{
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);

			if (!InBounds(touchZero.position)) return;
			if (!InBounds(touchOne.position)) return;

			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

			float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

			mDeltaThreshold -= touchZeroPrevPos.magnitude + touchOnePrevPos.magnitude;
			if (mDeltaThreshold < 0)
			{
				float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
				// Spreading the fingers gives a positive zoom. A 20 pixel spread at deltaUiTime
				// 0.016 gives 0.016, which Zoom scales to 0.16.
				mCamOrbit.Zoom(-deltaMagnitudeDiff * 0.05f * EvTime.deltaUiTime);
			}
			return;
		}

		//orbit/tilt
		if (Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);

			if (!InBounds(touch.position)) return;

			if (!mPrevTouch)
			{
				mOldTouchPos = touch.position;
				mPrevTouch = true;
				return;
			}

			Vector2 dif = touch.position - mOldTouchPos;
			dif.x = Mathf.Clamp(dif.x, -10.0f, 10.0f);
			dif.y = Mathf.Clamp(dif.y, -10.0f, 10.0f);

			// Until the dead zone is spent, mOldTouchPos stays at the touch-down point. Each axis
			// is clamped to 10 pixels, so a frame gives at most 5 degrees of orbit or tilt.
			mDeltaThreshold -= dif.magnitude;
			if (mDeltaThreshold >= 0)
			{
				return;
			}

			mCamOrbit.ManualOrbit(dif.x * 0.5f);
			mCamOrbit.ManualTilt(dif.y * 0.5f);

			mOldTouchPos = touch.position;
			mPrevTouch = true;
			return;
		}

		mPrevTouch = false;
		mDeltaThreshold = mDeltaThresholdConst;
	}

	bool InBounds(Vector3 pos)
	{
		if(
		pos.x >= mPxLeft*mWidthFact &&
		pos.x <= Screen.width-(mPxRight*mWidthFact) &&
		pos.y >= (mPxBottom*mHeightFact) &&
		pos.y <= Screen.height-(mPxTop*mHeightFact)
		)
		{
			return true;
		}
		return false;
	}
}
