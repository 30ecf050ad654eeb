/*
 * Frames the aircraft (mTarget) from behind, facing a smoothed copy of the ground reticle's
 * position. Update finds the "HudGroundReticle" object by name and stops work while it is
 * inactive, clearing mIsActive so the smoothed point jumps straight to the reticle when it comes
 * back. Pitch from MFGFlightModel scales down the sideways and forward offsets in a steep dive.
 */
using UnityEngine;

[RequireComponent (typeof(Camera))]
[RequireComponent(typeof(CameraHelper))]
public class CamBombs : CamBase 
{
    public float mSmoothTime = 0.5f;

    public Transform mLookAtTarget;

    public float mDistFromPlane = 20.0f;

    Vector3 mLookAtPosSeeker;

    Vector3 mCurVel;

    public Vector3 mOffsetPos = new Vector3(2.0f, 0.0f, 0.0f);

    bool mIsActive;

    void Awake()
    {
        mCamera = GetComponent<Camera>();
    }

    void Update()
    {
        if(mLookAtTarget == null)
        {
            // The name search runs every frame until the reticle exists.
            GameObject go = GameObject.Find("HudGroundReticle");

            if(go != null)
            {
                mLookAtTarget = GameObject.Find("HudGroundReticle").transform;
            }
        }

        if (mLookAtTarget == null)
        {
            return;
        }

        if (!mLookAtTarget.gameObject.activeSelf)
        {
            mIsActive = false;
            return;
        }

        if (!mIsActive)
        {
            // Snapping on reactivation stops the smoothing from sweeping in from a stale point.
            mLookAtPosSeeker = mLookAtTarget.position;
            mIsActive = true;
        }

        UpdateCamBomb();
    }

    void UpdateCamBomb()
    {
        float p = 0;
        float lerp = 1.0f;
        float lerp2 = 1.0f;

        // With no deltaTime argument, SmoothDamp uses Unity's frame delta.
        mLookAtPosSeeker = Vector3.SmoothDamp(mLookAtPosSeeker, mLookAtTarget.position, ref mCurVel, mSmoothTime);

        // The camera sits on the far side of the aircraft from the aim point, at distance
        // mDistFromPlane.
        Vector3 relative = (mLookAtPosSeeker - mTarget.position).normalized;

        MFGFlightModel mF = mTarget.gameObject.GetComponent<MFGFlightModel>();

        if (mF != null)
        { 
            p = mF.GetPitchInDegrees();

            if (p > 20.0f)
            {
                // Example: a pitch of 55 gives (35/70) = 0.5, so lerp is 0.25 and lerp2 is 0.5; at
                // 90 both reach 0, and at 20 or below both stay 1.
                float elevationFactor = (90 - p) / (90 - 20);

                lerp = elevationFactor * elevationFactor;
                lerp2 = elevationFactor * elevationFactor * 2;

                if (lerp2 > 1)
                {
                    lerp2 = 1;
                }
            }
        }

        mCamera.transform.position = mTarget.position - relative * mDistFromPlane;
        // These axes are the camera's rotation from the previous frame, because LookAt runs last.
        mCamera.transform.position += mCamera.transform.forward * mOffsetPos.z * lerp2;
        mCamera.transform.position += mCamera.transform.right * mOffsetPos.x * lerp;
        mCamera.transform.position += mCamera.transform.up * mOffsetPos.y;

        mCamera.transform.LookAt(mLookAtPosSeeker);
    }
}
