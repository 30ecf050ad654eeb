/*
 * Holds a camera at the target's position plus mOffsetPos along world axes and aims it at the
 * target. With FollowTarget(false) the camera stays at its last following position but keeps
 * turning toward the latest target position. GetDelay only returns mDelay.
 */
using UnityEngine;

public class CamBombFollower : CamBase
{
    public Vector3 mOffsetPos;
    public float mFollowRadiusFactor = 10.0f;
    public float mOffsetElevation = 15.0f;
    public float mOffsetAzimuth;
    public float mSmoothTime = 0.1f;
    public float mDelay;
    Vector3 mTargetPos;
    Vector3 mLastPos;
    bool mFollowTarget = true;

    public override void SetTarget(Transform target)
    {
        base.SetTarget(target);

        if (target != null && mFollowTarget)
        {
            // Caches the position at once so the next frame has an aim point even if the target
            // goes away.
            mTargetPos = target.position;
        }
    }

    public void FollowTarget(bool flag)
    {
        mFollowTarget = flag;
    }

    public float GetDelay()
    {
        return mDelay;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (mTarget != null)
        {
            // When the target is null, the last known position is kept as the aim point.
            mTargetPos = mTarget.position;
        }

        if (mFollowTarget)
        {
            transform.position = mTargetPos;
            // An identity rotation makes the Self-space Translate equal to a world-space offset.
            transform.rotation = Quaternion.identity;
            transform.Translate(mOffsetPos, Space.Self);
        }
        else
        {
            transform.position = mLastPos;
            transform.rotation = Quaternion.identity;
        }

        transform.LookAt(mTargetPos);

        if (mFollowTarget)
        {
            // The position is saved only while following, so the frozen view keeps the last
            // followed spot.
            mLastPos = transform.position;
        }

    }
}
