/*
 * Tracks one downloadable item, keyed by a short code, through the STATUS values. A caller first
 * passes a GetDownloadableResponse to OnDownloadableUrlResponse, which either stores the resolved
 * URL or records an error. It then runs Download as a Unity coroutine, which fetches that URL with
 * WWW and reports the outcome through the optional callback. SaveToFile, GetAssetBundle,
 * GetTexture and GetBytes all read that same WWW object, so they depend on Download having run.
 */
using GameSparks.Api.Responses;
using System.Collections;
using System.IO;
using UnityEngine;

public class GSDownloadable
{
    public delegate void OnComplete(bool success);

    /// <summary>
    /// Values after GS_NOTREADY count up from 0 implicitly, so GS_RESOLVING_URL is 1 and GS_ERROR
    /// is 5.
    /// </summary>
    public enum STATUS
    {
        GS_UNINITIALIZED = -1,
        GS_NOTREADY = 0,
        GS_RESOLVING_URL,
        GS_RESOLVED_URL,
        GS_DOWNLOADING,
        GS_READY,
        GS_ERROR
    };
    
    private string mError = null;
    private OnComplete mCallback = null;
    private STATUS mStatus = STATUS.GS_UNINITIALIZED;
    private string mShortCode = null;
    private string mUrlPath = null;
    private WWW mWww = null;

    public GSDownloadable(string shortCode)
    {
        this.mShortCode = shortCode;
        this.mStatus = STATUS.GS_NOTREADY;
    }

    public void SetCallback(OnComplete callback)
    {
        this.mCallback = callback;
    }

    public void CallCallback(bool success)
    {
        if (this.mCallback != null)
        {
            this.mCallback(success);
        }
    }

    public STATUS GetStatus()
    {
        return this.mStatus;
    }

    public void SetStatus(STATUS newStatus)
    {
        this.mStatus = newStatus;
    }

    public string GetShortCode()
    {
        return this.mShortCode;
    }

    /// <summary>
    /// On error the raw response JSON is kept in mError and logged, and the callback receives
    /// false. The status then stays at GS_ERROR rather than advancing to GS_RESOLVED_URL.
    /// </summary>
    public void OnDownloadableUrlResponse(GetDownloadableResponse response)
    {
        if (response.HasErrors)
        {
            mStatus = STATUS.GS_ERROR;
            mError = response.JSONString;
            Debug.Log(mError);

            if (mCallback != null)
            {
                mCallback(false);
            }

            return;
        }

        this.mUrlPath = response.Url;
        this.mStatus = STATUS.GS_RESOLVED_URL;
    }

    public IEnumerator Download()
    {
        // mUrlPath is set only by OnDownloadableUrlResponse, so this expects the URL to have been
        // resolved first.
        mWww = new WWW(mUrlPath);

        SetStatus(STATUS.GS_DOWNLOADING);
        yield return mWww;

        if (!string.IsNullOrEmpty(mWww.error))
        {
            SetStatus(STATUS.GS_ERROR);

            if (mCallback != null)
            {
                mCallback(false);
            }

            yield break;
        }

        SetStatus(STATUS.GS_READY);

        if (mCallback != null)
        {
            mCallback(true);
        }
    }

    /// <summary>
    /// rootPath and fileName are joined by plain concatenation, so rootPath must end with its own
    /// separator. A version of 0 writes no sidecar file; version 3 writes the text "3" to fileName
    /// plus ".version".
    /// </summary>
    public void SaveToFile(string rootPath, string fileName, uint version = 0)
    {
        if (!Directory.Exists(rootPath))
        {
            Directory.CreateDirectory(rootPath);
        }
        Debug.Log("Saving file to disk: " + rootPath + fileName);

        File.WriteAllBytes(rootPath + fileName, mWww.bytes);
        if (version > 0)
        {
            File.WriteAllText(rootPath + fileName + ".version", version.ToString());
        }
    }

    public AssetBundle GetAssetBundle()
    {
        return mWww.assetBundle;
    }

    public Texture2D GetTexture()
    {
        return mWww.texture;
    }

    public byte[] GetBytes()
    {
        return mWww.bytes;
    }

};
