/*
 * Loads assets out of named, versioned asset bundles kept under a local root folder, downloading a
 * bundle first when its file or version file is missing or out of date. LoadAssetFromBundle
 * returns a BundleAsset at once and starts a coroutine. That coroutine calls RequestBundleAsync,
 * waits while the Bundle is downloading or loading, then runs the bundle's LoadAssetAsync and
 * reports through the callback. RequestBundleAsync reuses a known bundle or starts DownloadBundle
 * or LoadbundleFromDisk, and DownloadBundle chains into LoadbundleFromDisk once the file is saved.
 * Every path searches the shared bundle list by name.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class BundleManager : MonoBehaviour 
{
	public delegate void CompleteHandler(bool success, BundleAsset asset);
	
	/// <summary>
	/// When true, disk and version checks are skipped, and a bundle that fails to load from disk is
	/// still marked ready with no Unity bundle set.
	/// </summary>
	public static bool gSimulateBundles = false;
	
	CompleteHandler				OnComplete;
	
	List< Bundle >				mBundles;

	private void Awake()
	{
	}

    private void Start()
	{
        // The list is created here, so the manager must have started before any bundle request.
        mBundles = new List<Bundle>();
    }
	/// <summary>
	/// Names are stripped to the text after the last slash before lookup, e.g. "fx/spark" becomes
	/// "spark". A cached asset with the same version is reused. One with another version unloads
	/// the whole bundle and gets a fresh record.
	/// </summary>
	public BundleAsset LoadAssetFromBundle(string bundleName, string assetName, uint bundleVersion, CompleteHandler onComplete)
	{
		BundleAsset bundleAsset = null;
		if ( assetName.Contains("/") )
		{
			assetName = assetName.Substring( assetName.LastIndexOf( "/" ) + 1 );
		}
		Bundle bundle = GetBundleByName(bundleName);
		if (bundle != null)
		{
        	bundleAsset = bundle.GetBundleAsset ( assetName );	
		}
        if (bundleAsset == null)
        {
            bundleAsset = new BundleAsset(bundleName, assetName, bundleVersion);
        }
        else if (bundleVersion != bundleAsset.version)
        {
            // the bundle asset exists, but the version number is different, get rid of it..
            Unload(bundleName);
            bundleAsset = new BundleAsset(bundleName, assetName, bundleVersion);
        }

        StartCoroutine(LoadAssetFromBundleCo(bundleAsset, onComplete));
        return bundleAsset;
    }
    IEnumerator LoadAssetFromBundleCo(BundleAsset bundleAsset, CompleteHandler onComplete)
    {
		Debug.Log ( "Trying to download/load : [" + bundleAsset.bundleName + "]");
		// Yielding first means the callback never fires before LoadAssetFromBundle has returned
		// the record.
		yield return null;
		// if we already have the asset loaded, we don't need to reload the bundle
        if (bundleAsset.unityObject != null)
        {
            if (onComplete != null)
            {
                onComplete(true, bundleAsset);
            }
            yield break;
        }

		Bundle newBundle = RequestBundleAsync( bundleAsset.bundleName, bundleAsset.version );
		
		// DOWNLOADED is not waited on: if a download is aborted, the state stays there and this
		// request ends as a failure.
		while ( newBundle.GetState() == Bundle.BundleState.BS_DOWNLOADING ||
			newBundle.GetState() == Bundle.BundleState.BS_LOADING )
		{
			yield return new WaitForSeconds( 0.1f );
		}
				
		if ( newBundle.GetState() != Bundle.BundleState.BS_READY)
		{
			Debug.LogError("Could not load bundle: " + newBundle.GetBundleName() + "\n");			
			bundleAsset.isDone = true;
			bundleAsset.isError = true;
			
			if ( onComplete != null )
			{
				onComplete( false, bundleAsset );	
			}
			
			yield break;
		}
		
		// LoadAssetAsync runs as its own coroutine; this loop polls the record's isDone flag every
		// 0.1 seconds.
		StartCoroutine( newBundle.LoadAssetAsync( bundleAsset ) );
		while ( bundleAsset.isDone == false )
		{
			yield return new WaitForSeconds( 0.1f );
		}
		
			
		if ( bundleAsset.unityObject == null  )
		{
			Debug.LogWarning("No asset prefab found: " + bundleAsset.assetName + "\n");	
			bundleAsset.isDone = true;
			
			if ( onComplete != null )
			{
				onComplete( false, bundleAsset );	
			}
			yield break;
		}
		bundleAsset.isDone = true;
		bundleAsset.isError = false;
		
		if ( onComplete != null )
		{
			onComplete( true, bundleAsset );	
		}

	}
	public Bundle GetBundleByName( string bundleName )
	{
		foreach ( var bundle in mBundles )
		{
			if ( bundle.GetBundleName() == bundleName )
			{
				return bundle;	
			}
		}
		return null;
	}
	public Bundle.BundleState GetBundleState( string bundleName )
	{
		Bundle bundle = GetBundleByName( bundleName );
		
		if ( bundle != null )
		{
			return bundle.GetState ();
		}
		return Bundle.BundleState.BS_NOTLOADED;
	}
	/// <summary>
	/// A known bundle that is ready, loading or downloading is returned as is. Otherwise its
	/// version is updated and it is fetched or read again. Abort(false) clears an earlier abort, so
	/// a download in flight goes on to load.
	/// </summary>
	public Bundle RequestBundleAsync( string bundleName, uint version )
	{
		Bundle newBundle = null;
		
		// first check if the bundle is already known
		newBundle = GetBundleByName( bundleName );
		
		if ( newBundle != null )
		{
			// ok, the bundle is in our list.. what is it's status?
			newBundle.Abort(false);
			
			if ( newBundle.GetState() == Bundle.BundleState.BS_READY)
			{
				// ready to be used, return
				return newBundle;
			}
			else if ( newBundle.GetState() == Bundle.BundleState.BS_LOADING ||
				newBundle.GetState() == Bundle.BundleState.BS_DOWNLOADING )
			{
				// if already loading, just return it
				return newBundle;
			}
		}
		
		// the bundle isn't known to us, so request a download or load from local disk
		if ( newBundle == null )
		{
			newBundle = new Bundle ( bundleName, version );
			mBundles.Add ( newBundle );
		}
		else
		{
            // the bundle was found in our list, but it had a different state, so set the version
            newBundle.SetVersion(version);
		}
        
		// Outside simulation, a bundle is downloaded when its file is missing or its version file
		// does not hold this version; otherwise it is read straight from disk.
		if ( gSimulateBundles == false )
		{
			// the bundle is not on disk yet
			if ( BundleExistsOnDisk( bundleName  ) == false )
			{
				
				StartCoroutine( DownloadBundle(newBundle) );
				return newBundle;
			}
			else
			{
				// is it the right version?
				if ( BundleMatchesDiskVersion( bundleName , version ) == false )
				{
					StartCoroutine( DownloadBundle(newBundle) );
					return newBundle;
				}
			}
		}

		// just load from disk now
		StartCoroutine( LoadbundleFromDisk(newBundle) );
		
		return newBundle;
	}
	void DownloadComplete(bool success)
	{
	}
	/// <summary>
	/// Bundle files and their ".version" files sit directly under this root, which is the Android
	/// internal files folder from GameLogic plus "/MFG/".
	/// </summary>
	static public string GetRootPath()
	{
        // Fix for issue in 5.6 where platform dependant path are the same for root and cache, avoid conflits and force the MFG folder first
        string path1 = GameLogic.GetAndroidContextInternalFilesDir() + "/MFG/";
        Debug.Log(path1);
        return path1;
    }
	IEnumerator DownloadBundle(Bundle bundle)
	{
		bundle.SetState( Bundle.BundleState.BS_DOWNLOADING );
		
		GSDownloadable downloadable = new GSDownloadable(bundle.GetBundleName());
		// The callback passed here does nothing; completion is detected by polling the
		// downloadable's status every 0.25 seconds.
		GameServices.Instance.GetDownloadable(downloadable, DownloadComplete);
		
		while( downloadable.GetStatus() != GSDownloadable.STATUS.GS_READY &&
			downloadable.GetStatus() != GSDownloadable.STATUS.GS_ERROR )
		{
			yield return new WaitForSeconds(0.25f);	
		}
		if ( downloadable.GetStatus() == GSDownloadable.STATUS.GS_ERROR )
		{
			Debug.Log ( "Error downloading asset bundle" );	
			bundle.SetState( Bundle.BundleState.BS_ERROR );
			yield break;
		}

		Debug.Log("Saving bundle to disk: " + GetRootPath() + bundle.GetBundleName()); 
        downloadable.SaveToFile(GetRootPath(), bundle.GetBundleName(), bundle.GetVersion());

        bundle.SetState( Bundle.BundleState.BS_DOWNLOADED );

		// An aborted bundle stays in DOWNLOADED with its file saved and is not loaded.
		if ( bundle.GetAbort() == true )
		{
			yield break;
		}
		
		// now load it
		StartCoroutine( LoadbundleFromDisk( bundle ) );
		
		yield return null;
	}

	IEnumerator LoadbundleFromDisk(Bundle bundle)
	{
        bundle.SetState( Bundle.BundleState.BS_LOADING );
		
		AssetBundleCreateRequest assetRequest = AssetBundle.LoadFromFileAsync(System.IO.Path.Combine (GetRootPath(), bundle.GetBundleName()));
		
		while ( assetRequest.isDone == false )
		{
			bundle.SetProgress( assetRequest.progress );	
			yield return null;
		}
		
		if ( assetRequest.assetBundle == null )
		{		
			if ( gSimulateBundles == true )
			{
				bundle.SetState( Bundle.BundleState.BS_READY ); // to avoid invasive changes/risk, immediately set this to READY, to avoid locking the game
				yield break;
			}
			Debug.Log("Failed to load AssetBundle!");
			bundle.SetState( Bundle.BundleState.BS_ERROR );
			yield break;
		}
		bundle.SetUnityBundle( assetRequest.assetBundle );
        bundle.SetState( Bundle.BundleState.BS_READY );
	}
	
	public bool BundleExistsOnDisk( string bundleName )
	{
        string bundleFile = System.IO.Path.Combine ( GetRootPath(), bundleName );
		return File.Exists( bundleFile );
	}
	/// <summary>
	/// The version file's text must equal the number exactly, so a file holding "12" matches
	/// version 12. A missing file counts as a mismatch.
	/// </summary>
	public bool BundleMatchesDiskVersion( string bundleName, uint version )
	{
		string versionFile = Path.Combine ( GetRootPath(), bundleName + ".version");
		if ( File.Exists( versionFile ) == false )
		{
			return false;
		}
		string curVersion = File.ReadAllText( versionFile );
		if ( curVersion == version.ToString() )
		{
			return true;	
		}
		return false;
	}
	
    public bool BundleIsReady( string bundleName )
    {
        Bundle bundle = GetBundleByName( bundleName );
        if ( bundle == null )
        {
            return false;
        }
		if ( bundle.GetState() != Bundle.BundleState.BS_READY )
		{
			return false;	
		}
		return true;
    }
	/// <summary>
	/// Unloading resets the bundle to NOTLOADED but keeps it in the list, so a later request reuses
	/// the same Bundle object.
	/// </summary>
	public void Unload( string bundleName)
	{
		Bundle bundle = GetBundleByName( bundleName );
		if ( bundle == null )
		{
			return;	
		}
		bundle.Unload();
	}
}
