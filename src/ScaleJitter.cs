/*
 * Every frame, picks a random scale between mMinScale and mMaxScale on each axis and a random roll
 * about local z. ProjectileRocket uses it for its exhaust flame.
 */
using UnityEngine;

public class ScaleJitter : MonoBehaviour
{
	public Vector3 mMinScale;

	public Vector3 mMaxScale;

	private void Start()
	{
	}

	private void Update()
	{
		Vector3 zero = Vector3.zero;
		zero.x = Random.Range(mMinScale.x, mMaxScale.x);
		zero.y = Random.Range(mMinScale.y, mMaxScale.y);
		zero.z = Random.Range(mMinScale.z, mMaxScale.z);
		Quaternion localRotation = Quaternion.AngleAxis(Random.Range(0f, 360f), Vector3.forward);
		base.transform.localRotation = localRotation;
		base.transform.localScale = zero;
	}
}
