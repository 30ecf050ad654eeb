using UnityEngine;

/// <summary>
/// Limits for a FloatRange field's inspector slider. Editor only; no effect at run time.
/// </summary>
public class MinMaxRangeAttribute : PropertyAttribute
{
	public float mMinLimit;
	public float mMaxLimit;

	public MinMaxRangeAttribute(float minLimit, float maxLimit)
	{
		mMinLimit = minLimit;
		mMaxLimit = maxLimit;
	}
}
