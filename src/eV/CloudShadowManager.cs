using UnityEngine;

namespace eV
{
	/// <summary>
	/// Holds the cloud shadow map that the terrain and water shaders darken with, and drifts it
	/// with the wind. One sits in an environment scene; Instance is null while none is loaded.
	/// </summary>
	public class CloudShadowManager : MonoBehaviour
	{
		static CloudShadowManager gInstance = null;

		public Texture mCloudTexture;
		public float mSize = 1.0f;				// tiling of the cloud map
		public Vector2 mOffsetRate;				// drift per second of game time
		[Range(0.0f, 1.0f)]
		public float mIntensity = 0.5f;

		Vector2 mOffset;

		public static CloudShadowManager Instance
		{
			get { return gInstance; }
		}

		void Awake()
		{
			gInstance = this;
		}

		void OnDestroy()
		{
			if (gInstance == this)
				gInstance = null;
		}

		void Update()
		{
			// % 1 keeps the offset below one tile, so it doesn't lose precision over a long flight.
			mOffset.x = (mOffset.x + mOffsetRate.x * EvTime.deltaGameTime) % 1;
			mOffset.y = (mOffset.y + mOffsetRate.y * EvTime.deltaGameTime) % 1;
		}

		public Texture GetTexture()
		{
			return mCloudTexture;
		}

		public float GetSize()
		{
			return mSize;
		}

		public Vector2 GetOffset()
		{
			return mOffset;
		}

		public float GetIntensity()
		{
			return mIntensity;
		}
	}
}
