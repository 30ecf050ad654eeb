using UnityEngine;

/// <summary>
/// Distance and child helpers on Transform.
/// </summary>
public static class TransformExtensions
{
	/// <summary>
	/// Squared distance between the two positions; compare against a squared range.
	/// </summary>
	public static float DistanceToSqr(this Transform t, Transform other)
	{
		return (other.position - t.position).sqrMagnitude;
	}

	public static float DistanceToSqr(this Transform t, Vector3 pos)
	{
		return (pos - t.position).sqrMagnitude;
	}

	/// <summary>
	/// Destroys every child object (at the end of the frame, as Destroy does).
	/// </summary>
	public static void DestroyChildren(this Transform t)
	{
		for (int i = t.childCount - 1; i >= 0; i--)
		{
			Object.Destroy(t.GetChild(i).gameObject);
		}
	}
}
