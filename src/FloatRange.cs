using System;
using UnityEngine;

/// <summary>
/// A min/max pair set in the inspector (limits given by MinMaxRangeAttribute). A value type, so a
/// field without an initializer is a usable 0..0 range.
/// </summary>
[Serializable]
public struct FloatRange
{
	public float min;
	public float max;

	public FloatRange(float min, float max)
	{
		this.min = min;
		this.max = max;
	}

	/// <summary>
	/// A random value in min..max.
	/// </summary>
	public float random
	{
		get { return UnityEngine.Random.Range(min, max); }
	}

	/// <summary>
	/// The value at t through the range: 0 gives min, 1 gives max (t clamped to 0..1).
	/// </summary>
	public float Val(float t)
	{
		return Mathf.Lerp(min, max, t);
	}
}
