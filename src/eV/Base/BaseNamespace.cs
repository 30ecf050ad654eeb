namespace eV.Base
{
	/// <summary>
	/// Keeps the namespace eV.Base in being: HudRadialDirIndicator, HudRadialDirIndicator2,
	/// HudRewardMessage, HudStallWarning, IndicatorAdder and IndicatorAdder2 name it in a using,
	/// and none of the types they use belongs in it.
	/// </summary>
	internal static class BaseNamespace
	{
	}
}
