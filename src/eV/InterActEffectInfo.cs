using UnityEngine;

namespace eV
{
	// This is information about the InterActEffectInfo.
	// It is split off to this object.
	
	public class InterActEffectInfo
	{
		/// <summary>
		/// Integer values in the JSON: 0 NONE, 1 A, 2 B. They pick which side of the pair an effect
		/// follows or spawns at.
		/// </summary>
		public enum AttachTo
		{
			NONE = 0,
			A,
			B
		}

		public int mMaterialA;							// Material Id
		public string mMaterialAName;
		public int mMaterialB;
		public string mMaterialBName;                       // Mnemonic for convenience

		public string mPrefabName;						// This is the actual prefab we will spawn.
		/// <summary>
		/// Filled by PreloadPrefabs. If this stays null, the entry spawns nothing.
		/// </summary>
		public eV.InterActEffect mPrefab = null;
      
		// For debugging
		public Color mColor;
        public AttachTo                 mAttachTo;
        public AttachTo                 mClsnPos;
	}

}
