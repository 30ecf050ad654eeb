namespace eV.SceneManagement
{
	/// <summary>
	/// Keeps the namespace eV.SceneManagement in being: MenuAircraftSelect names it in a
	/// using, and none of the types it uses belongs in it.
	/// </summary>
	internal static class SceneManagementNamespace
	{
	}
}
