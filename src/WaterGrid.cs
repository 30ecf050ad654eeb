using UnityEngine;

namespace Sys
{
	/// <summary>
	/// Marks the root of a world's water tiles, so the debug HUD can find and switch the water.
	/// </summary>
	public class WaterGrid : MonoBehaviour
	{
	}
}
