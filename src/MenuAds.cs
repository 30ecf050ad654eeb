using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/* ***********************************************************************************
 * MenuAds - Control the Ads Menu and display of Watch Ad button inside of Store Screen
 * 
 * ***********************************************************************************/
public class MenuAds : MenuBaseGame
{
    /// <summary>
    /// Runs the ad screen: it shows an interstitial or a reward video, grants rewards on
    /// completion, then leaves the screen.
    /// </summary>
    public GameObject mPCEmulationDemoAd;

    private bool mReadyToExit;
    private bool mWatchedAd;

    /**
     * Do any initialization we need in Awake.
     */
    public override void Awake()
    {
        // Important that this set active/inactive occurs before the base.Awake call
        if(mPCEmulationDemoAd != null)
        {
            mPCEmulationDemoAd.SetActive(false);
        }

        base.Awake();
    }

	// =====================================================================
	// Called when we have determined we are the active menu.
	// =====================================================================
	public override void OpenInitiate ()
    {
        // Reset on each open, so the watched-ad message reflects only an ad watched during this
        // visit.
        mWatchedAd = false;

        // This subscription is paired with the removal in CloseInitiate. Dropping either side
        // makes the handler run twice or after the menu closes.
        AdManager2.Instance.mOnAdComplete += OnAdComplete;

        base.OpenInitiate();
	}

    // ==================================================================
    // 
    // ==================================================================
    public override void CloseInitiate()
    {
        AdManager2.Instance.mOnAdComplete -= OnAdComplete;

        base.CloseInitiate();
    }

    // ==================================================================
    // Called when the user clicks on the Ok button
    // ==================================================================
    public void OnOk()
    {
        // Leaving the screen is deferred to Update rather than popping inside the click handler.
        mReadyToExit = true;
    }


    // =====================================================================
    // We are using the update to determine when we should go back to the previous
    // screen. When you click Ok we'll trigger the flag and pop the menu.
    // =====================================================================
    public override void Update()
    {
        if(mReadyToExit)
        {
            // The flag is cleared before Pop so that each request pops only one menu.
            mReadyToExit = false;
            MenuManager.Instance.Pop();
           
            // This is sent after the pop, and only when a reward was granted during this visit.
            if(mWatchedAd)
            {
                MsgPlayerWatchedAd.Send();
            }
        }
    }

    // ===============================================================
    // Show an interstitial ad
    // ===============================================================
    public void ShowInterstitial()
    {
        StartCoroutine(ShowInterstitialAsync());
    }

    // ===============================================================
    // Show an interstitial ad; exit if it isn't ready or fails
    // ===============================================================
    IEnumerator ShowInterstitialAsync()
    {
        bool success;

        if(!AdManager2.Instance.IsInterstitialReady())
        {
            // If no ad is loaded, a preload starts for next time and the screen exits at once.
            AdManager2.Instance.PreloadInterstitial();

            mReadyToExit = true;
            yield break;
        }

        success = AdManager2.Instance.ShowInterstitial();

        // Check if we failed on the ad trigger
        if(!success)
        {
            mReadyToExit = true;
            yield break;
        }

        // After a successful show the screen stays open. OnAdComplete or OnOk sets the exit flag.
        yield return null;

    }

    // ===============================================================
    // Show a reward video
    // ===============================================================
    public void ShowRewardVideo()
    {
        StartCoroutine(ShowRewardVideoAsync());
    }

    // ===============================================================
    // Show a reward video; exit if it isn't ready or fails
    // ===============================================================
    IEnumerator ShowRewardVideoAsync()
    {
        bool success;

        if(!AdManager2.Instance.IsRewardVideoReady())
        {
            // If no video is loaded, a preload starts for next time and the screen exits at once.
            AdManager2.Instance.PreloadRewardVideo();

            mReadyToExit = true;
            yield break;
        }

        success = AdManager2.Instance.ShowRewardedVideo();

        // Check if we failed on the ad trigger
        if(!success)
        {
            mReadyToExit = true;
            yield break;
        }

        yield return null;
    }

    // ===============================================================
    // Reward the user for having watched an ad!
    // ===============================================================
    void OnAdComplete(bool completed, AdsInfo info)
    {
        Profile profile = game.Profile;

        // If the ad completed; we're ready to reward the user!
        if(completed && info != null)
        {
            if(info.mSilverAward > 0)
            {
                profile.IncSilver(info.mSilverAward);
            }

            if(info.mDropsAward > 0)
            {
                profile.IncDrops(info.mDropsAward);
            }

            if (info.mPctBonus > 0)
            {
                // The bonus is set, not added, so it replaces any earlier value.
                profile.SetPctBonus(info.mPctBonus);
            }

            // The profile is saved before the result is logged and listeners are told it changed.
            game.SaveProfile(true);

            // Log this to servers!
            GameServices.Instance.StoreWatchAd(info.mSilverAward, info.mDropsAward, info.mPctBonus, game.Profile.GetSilver(), game.Profile.GetGold(), game.Profile.CalcTotalStars());
            MsgProfileChanged.Send();
            mWatchedAd = true;
        }

        // The screen exits and game.OnWatchedAd runs whether or not the ad completed.
        mReadyToExit = true;

        game.OnWatchedAd();
    }
}
