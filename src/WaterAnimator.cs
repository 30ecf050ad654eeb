/*
 * Scrolls several texture layers of each material in mMaterials at their own speeds and feeds them
 * cloud shadow data. Start caches shader property IDs and a placeholder texture. Update works out
 * the offsets from total elapsed time rather than adding them up, then writes every value to each
 * material.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterAnimator : MonoBehaviour
{
	public Vector2 mTexture1Speed;
	public Vector2 mTexture2Speed;
	public Vector2 mBumpMap1Speed;
	public Vector2 mBumpMap2Speed;
	public Vector2 mDistortSpeed;
	public Vector2 mDistort1Speed;
	public Vector2 mDistort2Speed;

	public Material mMaterial;
	public List<Material> mMaterials;

	private Vector2 mTexture1UV;
	private Vector2 mTexture2UV;
	private Vector2 mBumpMap1UV;
	private Vector2 mBumpMap2UV;
	private Vector2 mDistortUV;
	private Vector2 mDistort1UV;
	private Vector2 mDistort2UV;

	private int mTexture1Id;
	private int mTexture2Id;
	private int mBumpMap1Id;
	private int mBumpMap2Id;
	private int mDistortionMapId;
	private int mDistortionMap1Id;
	private int mDistortionMap2Id;
	private int mCloudMapId;
	private int mCloudSizeId;
	private int mCloudOffsetId;
	private int mCloudIntensityId;

	private eV.CloudShadowManager mCloudManager;
	private Texture mDummyTex;

	void Start()
	{
		// Placeholder cloud map, used until a cloud shadow manager has been picked up.
		mDummyTex = new Texture2D(32, 32);
		mTexture1Id = Shader.PropertyToID("_Texture1");
		mTexture2Id = Shader.PropertyToID("_Texture2");
		mBumpMap1Id = Shader.PropertyToID("_BumpMap1");
		mBumpMap2Id = Shader.PropertyToID("_BumpMap2");
		mDistortionMapId = Shader.PropertyToID("_DistortionMap");
		mDistortionMap1Id = Shader.PropertyToID("_DistortionMap1");
		mDistortionMap2Id = Shader.PropertyToID("_DistortionMap2");
		mCloudMapId = Shader.PropertyToID("_Cloudmap");
		mCloudSizeId = Shader.PropertyToID("_CloudSize");
		mCloudOffsetId = Shader.PropertyToID("_CloudOffset");
		mCloudIntensityId = Shader.PropertyToID("_CloudFactor");
	}

	void Update()
	{
		Texture cloudMap;
		float cloudSize = 0;
		float cloudIntensity = 0;
		Vector2 cloudOffset = new Vector2();

		// On the first frame, and on every frame while no instance is found, this only fetches the
		// manager and sends the placeholder with zero size, offset and intensity. Later frames
		// read live values from the instance.
		if (mCloudManager == null)
		{
			mCloudManager = eV.CloudShadowManager.Instance;
			cloudMap = mDummyTex;
		}
		else
		{
			cloudMap = eV.CloudShadowManager.Instance.GetTexture();
			cloudSize = eV.CloudShadowManager.Instance.GetSize();
			cloudOffset = eV.CloudShadowManager.Instance.GetOffset();
			cloudIntensity = eV.CloudShadowManager.Instance.GetIntensity();
		}

		// The multiplication runs before the modulo, so time 12.5 s at speed 0.1 gives 1.25 % 1 =
		// 0.25. Negative speeds keep their sign, giving offsets between -1 and 0.
		mTexture1UV.x = Time.time * mTexture1Speed.x % 1;
		mTexture1UV.y = Time.time * mTexture1Speed.y % 1;

		mTexture2UV.x = Time.time * mTexture2Speed.x % 1;
		mTexture2UV.y = Time.time * mTexture2Speed.y % 1;

		mBumpMap1UV.x = Time.time * mBumpMap1Speed.x % 1;
		mBumpMap1UV.y = Time.time * mBumpMap1Speed.y % 1;

		mBumpMap2UV.x = Time.time * mBumpMap2Speed.x % 1;
		mBumpMap2UV.y = Time.time * mBumpMap2Speed.y % 1;

		mDistortUV.x = Time.time * mDistortSpeed.x % 1;
		mDistortUV.y = Time.time * mDistortSpeed.y % 1;

		mDistort1UV.x = Time.time * mDistort1Speed.x % 1;
		mDistort1UV.y = Time.time * mDistort1Speed.y % 1;

		mDistort2UV.x = Time.time * mDistort2Speed.x % 1;
		mDistort2UV.y = Time.time * mDistort2Speed.y % 1;

		foreach (Material mat in mMaterials)
		{
			mat.SetTextureOffset(mTexture1Id, mTexture1UV);
			mat.SetTextureOffset(mTexture2Id, mTexture2UV);
			mat.SetTextureOffset(mBumpMap1Id, mBumpMap1UV);
			mat.SetTextureOffset(mBumpMap2Id, mBumpMap2UV);
			mat.SetTextureOffset(mDistortionMapId, mDistortUV);
			mat.SetTextureOffset(mDistortionMap1Id, mDistort1UV);
			mat.SetTextureOffset(mDistortionMap2Id, mDistort2UV);
			mat.SetTexture(mCloudMapId, cloudMap);
			mat.SetFloat(mCloudSizeId, cloudSize);
			// Only the x part of the cloud offset is passed to the shader.
			mat.SetFloat(mCloudOffsetId, cloudOffset.x);
			mat.SetFloat(mCloudIntensityId, cloudIntensity);
		}
	}
}
