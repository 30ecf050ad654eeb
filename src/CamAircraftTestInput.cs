/*
 * Gives touch control over a CamAircraft on the same object: a two-finger pinch zooms and a
 * one-finger drag pans and tilts. Touches count only inside a centred rectangle sized as fractions
 * of the screen. mDeltaThreshold works as a dead zone that is refilled to mDeltaThresholdConst
 * whenever no finger is down.
 */
using UnityEngine;

public class CamAircraftTestInput : MonoBehaviour {
	void Start()
	{
		mCamAircraft = GetComponent<CamAircraft> ();
		mPrevTouch = false;
	}

	void OnDisable()
	{
		mPrevTouch = false;
	}

    public float mTouchAreaWPct;
    public float mTouchAreaHPct;
    Vector3 mOldMousePos;
    CamAircraft mCamAircraft;
    Vector2 mOldTouchPos;
    bool mPrevTouch;
    float mDeltaThreshold;
    public float mDeltaThresholdConst = 10.0f;

	void Update()
	{
        if (Input.touchCount == 2)
		{
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);

            if (!InBounds(touchZero.position))
            {
                return;
            }

            if (!InBounds(touchOne.position))
            {
                return;
            }


			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

			float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float currentMagnitude = (touchZero .position - touchOne.position).magnitude;

            // Drains by the previous positions' distances from the screen origin, so it normally
            // goes negative on the first pinch frame.
            mDeltaThreshold -= touchZeroPrevPos.magnitude + touchOnePrevPos.magnitude;

            if (mDeltaThreshold < 0)
            {
                // Fingers closing from 300 to 200 pixels give a difference of 100, which calls
                // Zoom(-5 × deltaUiTime) and shrinks the radius factor.
                float difference = prevMagnitude - currentMagnitude;

                mCamAircraft.Zoom(-difference * 0.05f * EvTime.deltaUiTime);
            }
		}
        else if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);

            if (!InBounds(touch.position))
            {
                return;
            }

            // The first touch frame only sets the anchor, so there is no jump.
            if (!mPrevTouch)
            {
                mOldTouchPos = touch.position;
                mPrevTouch = true;
                return;
            }

            // Measured from a fixed anchor, clamped to ±10 pixels on each axis.
            var mCurTouchPos = touch.position - mOldTouchPos;

            mCurTouchPos.x = Mathf.Clamp(mCurTouchPos.x, -10, 10);
            mCurTouchPos.y = Mathf.Clamp(mCurTouchPos.y, -10, 10);

            mDeltaThreshold -= mCurTouchPos.magnitude;

            if (mDeltaThreshold < 0)
            {
                mCamAircraft.MoveHorz(mCurTouchPos.x*0.5f);
                mCamAircraft.MoveVert(mCurTouchPos.y*0.5f);

                // The anchor moves only once movement is applied, so small moves keep adding up:
                // with a threshold of 10 and 4 pixels per frame, deltas of 4 then 8 reach -2 and
                // the camera moves.
                mOldTouchPos = touch.position;
                mPrevTouch = true;
            }
        }
		else
		{
			mPrevTouch = false;
            mDeltaThreshold = mDeltaThresholdConst;
		}
	}

    /// <summary>
    /// Inclusive centred rectangle: for a 1000-pixel-wide screen with mTouchAreaWPct 0.5, x must
    /// fall between 250 and 750.
    /// </summary>
    bool InBounds(Vector3 pos)
    {
        float screenHalfWidth = Screen.width / 2f;
        float screenHalfHeight = Screen.height / 2f;
        float areaWidth = mTouchAreaWPct * Screen.width;
        float areaHalfWidth = areaWidth / 2;
        float areaHeight = mTouchAreaHPct * Screen.height;
        float areaHalfHeight = areaHeight / 2;

        if (pos.x >= screenHalfWidth - areaHalfWidth && pos.x <= screenHalfWidth + areaHalfWidth)
        {
            if (pos.y >= screenHalfHeight - areaHalfHeight && pos.y <= screenHalfHeight + areaHalfHeight)
            {
                return true;
            }
        }
        return false;
    }
}
