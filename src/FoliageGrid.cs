using UnityEngine;

namespace Sys
{
	/// <summary>
	/// Marks the root of a world's foliage tiles, so the debug HUD can find and switch the foliage.
	/// </summary>
	public class FoliageGrid : MonoBehaviour
	{
	}
}
