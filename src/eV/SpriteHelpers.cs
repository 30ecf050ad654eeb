using UnityEngine;

namespace eV
{
	public static class SpriteHelpers
	{
		/// <summary>
		/// Loads the sprites of a sheet in Resources and returns the one with that name. Returns null
		/// when the sheet has no sprite of that name.
		/// </summary>
		public static Sprite LoadFromSheetResource(string sheet, string name)
		{
			Sprite[] sprites = Resources.LoadAll<Sprite>(sheet);
			foreach (Sprite sprite in sprites)
			{
				if (sprite.name == name)
					return sprite;
			}
			return null;
		}
	}
}
