/*
 * Rank-up screen. On opening, it works out the rank reached from the profile's star total plus the
 * current mission's new stars, then shows the rank, its sprite, the silver and drop awards, the
 * star count and the multiplier. Continue goes to the scramble award screen when a new scramble
 * was earned and to mission cleanup otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class MenuRankUp : MenuBaseGame
{
    // ----------------------------------------------------------------
    public Image mRankImage;
    public TextMeshProUGUI mTxtRank;
    public TextMeshProUGUI mTxtRankName;

    public TextMeshProUGUI mTxtSilverAward;

    public TextMeshProUGUI mTxtDropsAward;

    public TextMeshProUGUI mTxtTotalStars;

    public TextMeshProUGUI mTxtRankMult;

    public GameObject mSupplyDropGroup;

    // ----------------------------------------------------------------
    private RanksInfo mRankInfo;

    // ----------------------------------------------------------------
    public override void OpenInitiate()
    {
        base.OpenInitiate();
        RefreshDisplay();
    }

    // ----------------------------------------------------------------
    public void RefreshDisplay()
    {
        // The rank lookup and the star count both use the profile total plus the stars
        // CalcNewStars reports for the current mission.
        int unlockedStars = game.Profile.CalcNewStars(game.CurMissionInfo.mRegion,
                                    game.CurMissionInfo.mSeq,
                                    game.PlayerStat.mMissionStars);
        mRankInfo = game.GetRankInfo(game.Profile.CalcTotalStars() + unlockedStars);

        // Odd rank ids, which display as ranks 2, 4, 6 and so on, request the rate-us prompt.
        if ((mRankInfo.mRankId % 2) == 1)
        {
            game.RequestShowRateUs();
        }

        mTxtRank.text = "Rank " + (mRankInfo.mRankId + 1);
        mTxtRankName.text = mRankInfo.mRank;
        // The id is clamped after the rank text is set, so the text keeps the computed rank while
        // the sprite index, and the id later passed by OnFbShare, stay within the sprite array.
        if (mRankInfo.mRankId >= game.mRankSprites.Length)
        {
            mRankInfo.mRankId = game.mRankSprites.Length - 1;
        }

        mRankImage.sprite = game.mRankSprites[mRankInfo.mRankId];

        // The silver text is cleared first, so a zero award shows nothing.
        if (mTxtSilverAward != null)
        {
            mTxtSilverAward.text = string.Empty;
        }

        if (mTxtSilverAward != null && mRankInfo.mSilverAward > 0)
        {
            mTxtSilverAward.text = "+ " + mRankInfo.mSilverAward.ToStrCommas();
        }

        if (mTxtTotalStars != null)
        {
            mTxtTotalStars.text = (game.Profile.CalcTotalStars() + unlockedStars).ToString()
                            + " / " + game.GetTotalStarsAvail().ToString();
        }

        if (mTxtRankMult != null)
        {
            // Shows the multiplier as a rounded percentage, so 1.5 displays as 50%.
            mTxtRankMult.text = Mathf.RoundToInt((mRankInfo.mMultiplier - 1f) * 100f).ToString() + "%";
        }


        // if there are drops, show notification
        if (mRankInfo.mDropsAward > 0)
        {
            mSupplyDropGroup.SetActive(true);
            if (mRankInfo.mDropsAward > 1)
            {
                mTxtDropsAward.text = "+ " + mRankInfo.mDropsAward;
            }
            else
            {
                mTxtDropsAward.text = "+ " + mRankInfo.mDropsAward;
            }
        }
        else
        {
            mSupplyDropGroup.SetActive(false);
        }
    }

    // ----------------------------------------------------------------
    public void OnContinue()
    {
        // Clears the upsell flag, then replaces this menu with the next screen.
        game.PlayerStat.mShowUpSell = false;

        if (game.PlayerStat.mGotNewScramble)
        {
            MenuManager.Instance.Pop();
            MenuManager.Instance.Push("MenuScrambleAward");
        }
        else
        {
            MenuManager.Instance.Pop();
            MenuManager.Instance.Push("MenuMissionCleanup");
        }
    }

    // ----------------------------------------------------------------
    public void OnFbShare()
    {
        GameServices.Instance.FbShareRankUpPost(mRankInfo.mRankId);
    }
}
