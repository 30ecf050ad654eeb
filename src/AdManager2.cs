/*
 * Wraps the Unity Ads service for two placements, a rewarded video and an interstitial. Awake
 * publishes the component as the static Instance and initializes the service. The preload methods
 * start coroutines that poll each frame until a placement is ready, then broadcast MsgAdReady.
 * Show calls register AdCallbackhandler, which reports the result through mOnAdComplete; it passes
 * a non-null AdsInfo only for a finished rewarded video whose name is in the resource list.
 * Interstitial shows record the time that HasEnoughTimePassedSinceLastAd uses to space ads apart.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager2 : MonoBehaviour
{
    /// <summary>
    /// Placement ids used for every readiness check and show call.
    /// </summary>
    const string mRewardAd = "rewardedVideo";
    const string mInterstitialAd = "interstitialA";

    string mGameId = "YOUR_GAME_ID";
    public static AdManager2 Instance;

    AdsInfoList mAdsInfoList;
    public bool mAllowAds = true;

    public float mTimeBetweenAdSec = 180;

    // Holds ad info related to last called ad
    AdsInfo mRewardAdInfo;

    InternetChecker mInternetChecker;

    // For telling the rest of the world when the video is actually complete and whether
    // the player made it through.  If none is, skipped.
    public delegate void OnAdComplete(bool completed, AdsInfo info);
    /// <summary>
    /// Called from AdCallbackhandler; nothing is called while it is null.
    /// </summary>
    public OnAdComplete mOnAdComplete;

    /// <summary>
    /// Time.time of the last recorded interstitial; 0 means none has been recorded.
    /// </summary>
    private float mLastShownAdTime;

    //============================================================================================
    //============================================================================================
    void Awake ()
    {
        Instance = this;
        // The second argument turns test mode off.
        Advertisement.Initialize(mGameId, false);
	}

    //============================================================================================
    //============================================================================================
    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished.");
                // Only a finished ad passes the stored info. For interstitials that info was
                // cleared to null before showing.
                if (mOnAdComplete != null)
                    mOnAdComplete(true, mRewardAdInfo);
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad skipped.");
                // Skips and failures are reported the same way: not completed, with no info.
                if (mOnAdComplete != null)
                    mOnAdComplete(false, null);
                break;
            case ShowResult.Failed:
                Debug.Log("Ad failed.");
                if (mOnAdComplete != null)
                    mOnAdComplete(false, null);
                break;
        }   
    }

    //============================================================================================
    //============================================================================================
    void Start ()
    {
        mInternetChecker = GetComponent<InternetChecker>();
        if (mAdsInfoList == null)
        {
            // Loaded here unless GetAdInfo has already loaded it on demand.
            mAdsInfoList = AdsInfoList.CreateFromResource("Databases/Ads");
        }

    }

    //============================================================================================
    //============================================================================================
    public bool HasInternet()
    {
        return true;
    }

    //============================================================================================
    //============================================================================================
    public void PreloadInterstitial()
    {
        StartCoroutine(WaitForAd(mInterstitialAd));
    }

    //============================================================================================
    //============================================================================================
    public void PreloadRewardVideo()
    {
        StartCoroutine(WaitForAd(mRewardAd));
    }

    //============================================================================================
    // Waits until the placement has an ad ready, then sends MsgAdReady.
    //============================================================================================
    IEnumerator WaitForAd(string placement)
    {
        // Polls once per frame with no time limit until the placement is ready or the component's
        // coroutines stop.
        while (!Advertisement.IsReady(placement))
            yield return null;
        // Sent the same way for both placements, with no argument naming which one is ready.
        MsgAdReady.Send();
    }

    //============================================================================================
    //============================================================================================
    public bool IsRewardVideoReady()
    {
        bool ret = Advertisement.IsReady(mRewardAd);

        Debug.Log("checking reward: rewardedVideo " + ret);

        return ret;
    }

    //============================================================================================
    //============================================================================================
    public bool IsInterstitialReady()
    {
        Debug.Log("checking interstitial: interstitialA");
        return Advertisement.IsReady(mInterstitialAd);
    }

    //============================================================================================
    //============================================================================================
    public bool ShowInterstitial()
    {
        var options = new ShowOptions { resultCallback = AdCallbackhandler };

        // Cleared before the readiness check, so even a failed attempt drops info left over from
        // an earlier rewarded call.
        mRewardAdInfo = null;

        if (!Advertisement.IsReady(mInterstitialAd))
            return false;

        // Recorded only when the ad is actually shown.
        mLastShownAdTime = Time.time;

        Advertisement.Show(mInterstitialAd, options);
        return true;
    }

    //============================================================================================
    //============================================================================================
    public bool ShowRewardedVideo()
    {
        var options = new ShowOptions { resultCallback = AdCallbackhandler };

        // Looked up before the readiness check. This path leaves mLastShownAdTime unchanged, so
        // rewarded videos do not count toward interstitial spacing.
        mRewardAdInfo = GetAdInfo(mRewardAd);

        if (!Advertisement.IsReady(mRewardAd))
                return false;

        Advertisement.Show(mRewardAd, options);
        return true;
    }

    public bool ShowInterstitialPc()
    {
        // Of the show methods, only this one checks mAllowAds. It displays nothing itself, but it
        // records the time and clears the info as an interstitial show would.
        if (!mAllowAds)
        {
            return false;
        }

        mRewardAdInfo = null;

        mLastShownAdTime = Time.time;
        return true;
    }

    //============================================================================================
    //============================================================================================
    public AdsInfo GetAdInfo(string id)
    {
        // Loads the list on demand in case this runs before Start.
        if (mAdsInfoList == null)
        {
            mAdsInfoList = AdsInfoList.CreateFromResource("Databases/Ads");
        }

        for (int i = 0; i < mAdsInfoList.GetNumItems(); i++)
        {
            // Linear search by name. The first match wins, and null means there is no entry.
            if (mAdsInfoList.GetItem(i).mName == id)
            {
                return mAdsInfoList.GetItem(i);
            }
        }

        return null;
    }

    //============================================================================================
    //============================================================================================
    public bool HasEnoughTimePassedSinceLastAd()
    {
        Debug.Log("AdManager2.HasEnoughTimePassedSinceLastAd mLastShownAdTime : " + mLastShownAdTime);
        Debug.Log("AdManager2.HasEnoughTimePassedSinceLastAd mTimeBetweenAdSec: " + mTimeBetweenAdSec);

        // Zero means no ad has been recorded yet, so one may be shown right away.
        if (mLastShownAdTime == 0)
        {
            return true;
        }
        else
        {
            Debug.Log("AdManager2.HasEnoughTimePassedSinceLastAd Time not zero");
        }

        // Example: with the last ad at 100 s and 180 s spacing, this returns false until Time.time
        // reaches 280.
        if (Time.time - mLastShownAdTime < mTimeBetweenAdSec)
            return false;

        Debug.Log("AdManager2.HasEnoughTimePassedSinceLastAd Return True");
        return true;
    }
}
