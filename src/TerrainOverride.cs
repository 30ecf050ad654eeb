/*
 * Copies cloud-shadow settings from eV.CloudShadowManager into the terrain's template material
 * every frame. Setup, run in both Awake and Start, caches the shader property ids, takes the
 * terrain's material and applies mBaseMapDistance.
 */
using UnityEngine;

public class TerrainOverride : MonoBehaviour 
{
	public Vector2 mCloudTiling = new Vector3(1,1);
    [Range(0.0f, 1.0f)]	public float mCloudIntensity = 0.5f;
	public float mBaseMapDistance;

	public Vector2 mCloudOffsetRate;

	private Terrain mTerrain;
	private Material mMaterial;
	private Vector4 mCloudOffset;

	private int mCloudTilingId;
	private int mCloudOffsetId;
	private int mCloudIntensityId;

	private eV.CloudShadowManager mCloudManager;

	void Awake()
	{
		Setup();
	}

	void Start()
	{
		Setup();
	}

	[ExecuteInEditMode]
	void Update()
	{
		mCloudOffset.x += mCloudOffsetRate.x * Time.deltaTime;
		mCloudOffset.y += mCloudOffsetRate.y * Time.deltaTime;

		if (mCloudManager == null)
		{
			// The first frame only fetches the manager, so material updates begin on the following
			// frame.
			mCloudManager = eV.CloudShadowManager.Instance;
		}
		else
		{
			mMaterial.SetTexture("_Cloudmap", eV.CloudShadowManager.Instance.GetTexture());
			// The tiling id receives the manager's size, and the offset id receives only the x
			// part of its offset.
			mMaterial.SetFloat(mCloudTilingId, eV.CloudShadowManager.Instance.GetSize());
			mMaterial.SetFloat(mCloudOffsetId, eV.CloudShadowManager.Instance.GetOffset().x);
			mMaterial.SetFloat(mCloudIntensityId, eV.CloudShadowManager.Instance.GetIntensity());
		}
	}

	private void Setup()
	{
		mCloudTilingId = Shader.PropertyToID("_CloudSize");
		mCloudOffsetId = Shader.PropertyToID("_CloudOffset");
		mCloudIntensityId = Shader.PropertyToID("_CloudFactor");

		mTerrain = GetComponent<Terrain>();
		mMaterial = mTerrain.materialTemplate;
		mTerrain.basemapDistance = mBaseMapDistance;
	}
}
