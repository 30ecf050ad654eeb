using UnityEngine;

/// <summary>
/// One point of a path that a Rider2 follows: the segment from here to mNext. mDistance is the
/// segment's length, taken when the waypoint wakes.
/// </summary>
public class Waypoint : MonoBehaviour
{
	public Waypoint mNext;

	[HideInInspector] public float mDistance;

	void Awake()
	{
		if (mNext != null)
		{
			mDistance = Vector3.Distance(transform.position, mNext.transform.position);
		}
		else
		{
			mDistance = 0f;
		}
	}

	/// <summary>
	/// Sets pos to the point dist along the segment and returns true, or returns false when dist is
	/// past its end (pos is left unchanged). The last waypoint (no mNext) holds the rider on itself.
	/// </summary>
	public bool CalcPositionFromDist(ref Vector3 pos, float dist)
	{
		if (mNext == null)
		{
			pos = transform.position;
			return true;
		}
		if (dist > mDistance)
		{
			return false;
		}
		pos = Vector3.Lerp(transform.position, mNext.transform.position, mDistance > 0f ? dist / mDistance : 1f);
		return true;
	}
}
