using UnityEngine;

// useful for facing characters, especially with a static FOV cutscene camera.
public class CamSourceToTarget : CamBase
{
	[Header("LookAtTagret")]
	public Transform mSource;
	public Vector3 mSourceOffset;

	public Vector3 mTargetOffset;
	public bool mForceYUp;//match the target position's height with the source position's height

	public void SetSource(Transform t)
	{
		mSource = t;
	}

	void Update()
	{
		Vector3 pos;
		Vector3 lookAtPos;

		if (mSource != null)
		{
			pos = mSource.TransformPoint(mSourceOffset);
		}
		else
		{
			// Without a source, the offset is used as a world position. The target below works the
			// same way.
			pos = mSourceOffset;
		}

		if(mTarget != null)
		{
			lookAtPos = mTarget.TransformPoint(mTargetOffset);
		}
		else
		{
			lookAtPos = mTargetOffset;
		}

		transform.position = pos;
		transform.LookAt(lookAtPos);
	}

}
