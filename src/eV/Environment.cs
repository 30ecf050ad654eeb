using UnityEngine;

namespace eV
{
	/// <summary>
	/// Lighting of the loaded worlds.
	/// </summary>
	public static class Environment
	{
		/// <summary>
		/// Rebuilds the environment map (ambient light and reflections) from the sky and lights of
		/// the worlds now loaded. Call it once a world has finished loading.
		/// </summary>
		public static void BuildEnvironmentMapHelper()
		{
			DynamicGI.UpdateEnvironment();
		}
	}
}
