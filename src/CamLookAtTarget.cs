/*
 * Places the camera at a random spherical offset around mTarget whenever it is enabled or given a
 * new target. After that, it keeps the camera aimed at the target every frame.
 */
using UnityEngine;

public class CamLookAtTarget : CamBase
{
	[Header("LookAtTagret")]
	public float mOffsetRadMin;
	public float mOffsetRadMax;
	public float mOffsetElvMin;
	public float mOffsetElvMax;
	public float mOffsetAziMin;
	public float mOffsetAziMax;
	public bool mTargetRelative;

	protected override void OnEnable()
	{
		base.OnEnable();

		Trigger();
	}

	public override void SetTarget(Transform target)
	{
		base.SetTarget(target);

		Trigger();
	}

	public void Trigger()
	{
		if (mTarget == null)
		{
			return;
		}

		// make a random position around us.
		float rad = Random.Range(mOffsetRadMin, mOffsetRadMax);
		float azi = Random.Range(mOffsetAziMin, mOffsetAziMax) * Mathf.Deg2Rad;
		float elv = Random.Range(mOffsetElvMin, mOffsetElvMax) * Mathf.Deg2Rad;
		Vector3 offset;
		Vector3Extensions.SphericalToCartesian(out offset, rad, azi, elv);
		// Rotating by the target's orientation makes the azimuth and elevation ranges relative to
		// the way the target faces.
		offset = mTarget.rotation * offset;

		transform.position = mTarget.position + offset;
	}

	void Update()
	{
		if (mTarget == null)
		{
			return;
		}

		transform.LookAt(mTarget);
	}
}
