namespace eV.Managers
{
	/// <summary>
	/// Keeps the namespace eV.Managers in being: HudRadialDirIndicator names it in a
	/// using, and none of the types it uses belongs in it.
	/// </summary>
	internal static class ManagersNamespace
	{
	}
}
