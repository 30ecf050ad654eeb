/*
 * Keeps the active camera from sitting beneath terrain or water. Each LateUpdate it casts a ray
 * straight up against layers 8 and 4. If anything is hit, the camera is smooth-damped to 1.5 units
 * above the hit point while looking at its CamBase target. Once the ray stops hitting, a
 * five-second blend eases the camera from its last corrected position back to wherever its
 * transform is placed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AboveGroundHelper : MonoBehaviour
{
    const int TER_MASK = 8;
    const int H2O_MASK = 4;
    Terrain mTerrain;
    LayerMask mTerMask = 0;
    bool mUnderGround = false;

    Vector3 mLastPos;
    Vector3 mLastPlanePos;
    Vector3 mCurVel;
    float mSmoothTime = 0.5f;
    float mExitTimer = 0;

    bool mFirstFrame;

    CamBase mCamera;
    CameraHelper mCamHelper;

    void Start()
    {
        // Bits 8 and 4 select the two layers tested by the upward ray.
        mTerMask = (1 << 8) | (1 << 4);
        mCamera = GetComponent<CamBase>();
        mCamHelper = GetComponent<CameraHelper>();
    }

    private void OnEnable()
    {
        mFirstFrame = true;
    }

    void LateUpdate()
    {
        // only do this on the currently selected camera
        if (mCamHelper != eV.CameraManager.instance.GetCurCamera())
        {
            return;
        }

        if (mTerrain == null)
        {
            LocateTerrain();
        }

        RaycastHit hit;
        // A hit above means the camera is below a surface on those layers.
        if (Physics.Raycast(transform.position, Vector3.up, out hit, float.PositiveInfinity, mTerMask))
        {
            if (!mUnderGround)
            {
                mUnderGround = true;

                // On the first frame after enabling there is no earlier position, so the current
                // one seeds the smoothing start.
                if(mFirstFrame)
                {
                    mLastPlanePos = transform.position;
                }

                mLastPos = mLastPlanePos;
                mCurVel = Vector3.zero;
            }

            SeekToPoint(hit);
        }
        else
        {
            if( mUnderGround)
            {
                mUnderGround = false;
                // Starts the five-second blend back and drops any leftover damping velocity.
                mExitTimer = 5;
                mCurVel = Vector3.zero;
            }

            if (mExitTimer > 0)
            {
                SeekCameraPos();
            }
        }

        mLastPlanePos = transform.position;
        mFirstFrame = false;
    }

    //============================================================================================
    //============================================================================================
    private void SeekCameraPos()
    {

        mExitTimer -= EvTime.deltaUiTime;
        if (mExitTimer < 0)
        {
            mExitTimer = 0;
        }

        // The blend weight grows as the timer drains. At 5 s the camera stays at its last
        // position, at 2.5 s it is halfway, and at 0 it takes the transform's own position.
        transform.position = Vector3.Lerp(mLastPos, transform.position, 1.0f - (mExitTimer / 5.0f));

        mLastPos = transform.position;

        transform.LookAt(mCamera.mTarget);
    }

    //============================================================================================
    //============================================================================================
    private void LocateTerrain()
    {
        mTerrain = Object.FindObjectOfType<Terrain>();
    }

    //============================================================================================
    //============================================================================================
    private void SeekToPoint(RaycastHit hit)
    {
        // SmoothDamp from the previous corrected position reaches the target in roughly
        // mSmoothTime (0.5 s) and keeps mCurVel between frames.
        transform.position = Vector3.SmoothDamp(mLastPos, hit.point + new Vector3(0,1.5f,0), ref mCurVel, mSmoothTime);

        mLastPos = transform.position;

        transform.LookAt(mCamera.mTarget);
    }
}
