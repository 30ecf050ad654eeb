/*
 * Ensures the game's asset bundle, read from the Google Play expansion (OBB) file, is loaded
 * before handing over to "MenuAppLoading". OpenComplete mounts straight away when a main OBB path
 * exists; otherwise it calls GooglePlayDownloader.FetchOBB. Update then acts on the flags that
 * callbacks set. mRetrySilent triggers a retry, mDownloading drives the progress text and a stall
 * timeout, mCanMount mounts after a finished download, and mCanExit, set by the load coroutine,
 * swaps menus. Failures show mGoDownloadError, and OnRetry hides it and fetches again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.ComponentModel;
using TMPro;


public class MenuDataDownload : MenuBaseGame
{
	public GameObject         mGoDownloadError;

	public TextMeshProUGUI    mErrMessage;
    /// <summary>
    /// Seconds allowed without a change in download percentage before an error is shown.
    /// </summary>
    private const float       TIMEOUT_TIME = 4f;

    [Header( "AWS Properties" )]
    public string             mIdentityPoolId = string.Empty;
    private TextMeshProUGUI   mLoadingMessage;

	private bool              mIsMounting;
	private bool              mCanExit;
	private bool              mCanMount;
	private bool              mDownloading;
	private int               mStatusPct;
	private int               mLastStatusPct;
	private float             mTimeout = TIMEOUT_TIME;
	private bool              mRetrySilent;
	public  string            mS3BucketName;
	public  string            mAssetBundleFileName;

	private IEnumerator LoadbundleFromDisk()
	{
		string path = GetAssetBundlePath();
		Message("Mounting Asset Bundle");
		Debug.Log("Mounting: " + path);

		AssetBundleCreateRequest assetRequest = AssetBundle.LoadFromFileAsync( path );
		// Polls once per frame until the asynchronous load finishes.
		while (assetRequest.isDone == false)
		{
			yield return null;
		}

		if( assetRequest.assetBundle == null)
		{
			Message ("Failed to load AssetBundle!");
			ShowError("Could not load game data.  Try downloading again.");
			yield break;
		}

		// Leaving happens in the next Update rather than from inside the coroutine.
		mCanExit = true;
	}

	public override void Awake()
	{
		base.Awake();

	}

	public override void OpenInitiate()
	{
		base.OpenInitiate();
		mGoDownloadError.SetActive( false );
	}

	public override void OpenComplete()
	{
		base.OpenComplete();

		// The high sorting order draws this canvas above canvases with a lower order.
		GetComponent<Canvas>().sortingOrder = 10001;

        //if we fail the validation at all just go ahead and download the data again
        Message( "Checking Bundle Validation");
	   

        if (IsAssetBundleValid())
		{
			Message( "Bundle found, trying to mount");
			MountAssetBundle();
			
			return;
		}
		
		Message( "Cannot find bundle");
				
		DownloadGameData();
	}

	void DownloadGameData()
	{
		GooglePlayDownloader.FetchOBB();
	}

	public override void Start()
	{
		base.Start();

		GameObject go = GameObject.Find("LoadingMessage");
		if( go != null ) 
		{
			mLoadingMessage = go.GetComponent<TextMeshProUGUI>();			
		}	
	}

	/// <summary>
	/// Completion handler for a download; it only sets flags, and Update acts on them.
	/// </summary>
	private void OnDownloadFileCompleted( object sender, AsyncCompletedEventArgs e)
	{
		mDownloading = false;
		if( e.Error == null)
		{
			mCanMount = true;
		}
		else
		{
			// A "Sharing Violation" error is not shown; it triggers a retry on the next Update
			// instead.
			if( e.Error.Message.Contains("Sharing Violation") )
			{
				mRetrySilent = true;
			    return;
			}

			ShowError( e.Error.Message);
		}
	}

	public override void Update()
	{
		base.Update();

		if( mRetrySilent == true)
		{	
			mRetrySilent = false;
			OnRetry();
		}

		if( mDownloading == true)
		{
			Message( "Downloading " + mStatusPct.ToString() + "%");
			// Example: if the percentage stays at 37 for 4 seconds of frames, the error shows and
			// downloading stops; any change in the percentage resets the timer to 4.
			mTimeout -= Time.deltaTime;
			if( mTimeout <= 0f)
			{
				ShowError("Cannot get download.  Try again.");
				mDownloading = false;
			}

			if( mStatusPct != mLastStatusPct)
			{
				mTimeout = TIMEOUT_TIME;
				mLastStatusPct = mStatusPct;
			}
		}

		if( mCanExit == true)
		{
			MenuManager.Instance.Pop();
			MenuManager.Instance.Push("MenuAppLoading");

			// Removes the parent object after the menu swap; the return skips the mount checks for
			// this frame.
			Destroy(transform.parent.gameObject);
			return;
		}

		if( mCanMount )
		{
			mCanMount = false;
			MountAssetBundle();
		}

		// Mounts at most once from here per attempt, because mIsMounting is set by MountAssetBundle
		// and only cleared by OnRetry.
		if( IsAssetBundleValid() && mIsMounting == false )
		{
			MountAssetBundle();
		}
	}

	private string GetAssetBundlePath()
	{
		string apkPath = string.Empty;

		string mainPath = GooglePlayDownloader.GetExpansionFilePath();
		apkPath         = GooglePlayDownloader.GetMainOBBPath( mainPath );


		return apkPath;
	}

	private void MountAssetBundle()
	{
		mIsMounting = true;
		StartCoroutine( LoadbundleFromDisk() );
	}

	private bool IsAssetBundleValid()
	{
		var expPath = GooglePlayDownloader.GetExpansionFilePath();
		Debug.Log(expPath);
		var mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		Debug.Log(mainPath);
		
		// Valid here means only that a main OBB path was returned.
		if (mainPath == null)
			return false;


		return true;
	}

	void Message( string s)
	{	    
        Debug.Log( "  MENUDATADOWNLOAD: " + s + "\n" );   

        if (mLoadingMessage != null )
        {
            mLoadingMessage.text = s;
        }
	}

	private void ShowError( string s)
	{
		mGoDownloadError.SetActive( true );
		mErrMessage.text = s;
	}

	public void OnRetry()
	{
		mGoDownloadError.SetActive( false );
		mIsMounting = false;

		DownloadGameData();
	}

	public string GetAssetName()
	{	
		// Example: the file name "data" with app version 1.2 gives "data_android1.2".
		return ( mAssetBundleFileName + "_android" + Application.version );
	}
}
