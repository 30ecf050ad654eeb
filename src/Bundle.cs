/*
 * Wraps one named, versioned Unity AssetBundle and the assets loaded from it. BundleManager moves
 * the state through download and disk load, hands over the loaded AssetBundle with SetUnityBundle
 * and polls GetState. Asset loads here go ahead only once the state is BS_READY. Assets that
 * LoadAssetAsync finishes are kept in a list for reuse by name until Unload clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Bundle
{
	/// <summary>
	/// Order under BundleManager: NOTLOADED, DOWNLOADING, DOWNLOADED, LOADING, then READY or ERROR.
	/// </summary>
	public enum BundleState
	{
		BS_UNINITIALIZED = 0,
		BS_NOTLOADED = 1,
		BS_DOWNLOADING = 2,
		BS_DOWNLOADED = 3,
		BS_LOADING = 4,
		BS_READY = 5,
		BS_ERROR = 6
	}
	
	BundleState				mBundleState;
	
	string					mBundleName;
	uint					mVersion;
	float					mProgress;
	AssetBundle				mUnityBundle;
	bool					mAbort;

	// assets that we keep loaded
	List<BundleAsset> mAssets;
	
	public Bundle(string name, uint version)
	{
		mBundleName = name;
		mVersion = version;
		mBundleState = BundleState.BS_NOTLOADED;
		mAssets = new List<BundleAsset>();
	}
	public uint GetVersion()
	{
		return mVersion;
	}
	
	public string GetBundleName()
	{	
		return mBundleName;
	}
	
	public BundleState GetState()
	{
		return mBundleState;	
	}
	public void SetState(BundleState newState)
	{
		mBundleState = newState;
	}
	public void SetProgress(float progress)
	{
		mProgress = progress;	
	}
	
	public float GetProgress()
	{
		return mProgress;	
	}
	public AssetBundle GetUnityBundle()
	{
		return mUnityBundle;
	}
	public void SetUnityBundle(AssetBundle bundle)
	{
		mUnityBundle = bundle;	
	}
	
	public void SetVersion(uint newVersion)
	{
		mVersion = newVersion;	
	}
	public void Abort(bool flag = true)
	{
		mAbort = flag;	
	}
    public bool GetAbort()
    {
        return mAbort;
    }
	
	public BundleAsset GetBundleAsset(string assetName)
	{
		foreach ( var asset in mAssets ) 
		{
			if ( asset.assetName == assetName )
			{
				return asset;
			}
		}
		return null;
	}
	/// <summary>
	/// Returns without touching the asset when it is null or the bundle is not ready. A
	/// streamed-scene bundle marks the asset done with no object, which the manager then reports as
	/// a missing asset.
	/// </summary>
	public IEnumerator LoadAssetAsync(BundleAsset asset)
	{
		if ( asset == null )
			yield break;
		if ( mBundleState != BundleState.BS_READY )
			yield break;
       	
		if ( mUnityBundle == null )
		{
			asset.isError = true;
			asset.isDone = true;
			yield break;
		}
		if ( mUnityBundle.isStreamedSceneAssetBundle )
		{
			asset.isDone = true;
			yield break;
		}
		
		// Only the text after the last slash is used, so "ui/icons/star" becomes "star", and the
		// stored name is rewritten too.
		if ( asset.assetName.Contains("/") )
		{
			asset.assetName = asset.assetName.Substring(asset.assetName.LastIndexOf( "/" ) + 1);
		}
		AssetBundleRequest req = mUnityBundle.LoadAssetAsync( asset.assetName );
		asset.isDone = false;
		while( req.isDone == false )
		{
			asset.progress = req.progress;
			yield return null;
		}
		asset.progress = req.progress;
		asset.isDone = req.isDone;
		asset.unityObject = req.asset;
		
		// Recording it lets GetBundleAsset return this asset on a later request for the same name.
		mAssets.Add(asset);
		
		yield return null;
	}
	public Object LoadAsset( BundleAsset asset)
	{
		if ( asset.unityObject != null )
		{
			return asset.unityObject;
		}
		if ( mBundleState != BundleState.BS_READY || mUnityBundle == null )
		{
			return null;	
		}
		if ( asset.assetName.Contains("/") )
		{
			asset.assetName = asset.assetName.Substring(asset.assetName.LastIndexOf( "/" ) + 1);
		}
		asset.unityObject = mUnityBundle.LoadAsset( asset.assetName );
		if ( asset.unityObject == null )
		{
			asset.isError = true;
			mAssets.Add(asset);
		}
		else
		{
			asset.isError = false;	
		}
		return asset.unityObject;
	}
	
	public void Unload()
	{
		if ( mUnityBundle != null )
		{
			// Passing false frees the bundle data but keeps objects already loaded from it alive.
			mUnityBundle.Unload(false);
		}
		mBundleState = BundleState.BS_NOTLOADED;
		mAssets.Clear();
	}
}
