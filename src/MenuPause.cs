/*
 * Pause menu shown during a mission. Opening it pauses the world and arranges buttons and panels
 * by mission type: scramble missions show a reward breakdown, free flight shows no objectives, and
 * other missions show four objective stars. Menu, restart and resume each resume the world first.
 * Menu and restart pop two menus and push the next screen, while settings pushes the options menu
 * in its compact layout on top of this one.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using eV;

public class MenuPause : MenuBaseGame
{
    // ----------------------------------------------------------------
    public GameObject mTxtAbortMessage;
    public GameObject mBtnRestart;
    public GameObject mBtnAbort;
    public GameObject mBtnReturnToBase;
    public GameObject mMissionObjPanel;
    public GameObject mMissionObjButtons;
    public GameObject mScrambleObjPanel;
    public GameObject mScrambleObjButtons;
    public TextMeshProUGUI mScrambleRankPct;
    public TextMeshProUGUI mScrambleRankValue;
    public TextMeshProUGUI mScrambleBonusPct;
    public TextMeshProUGUI mScrambleBonusValue;
    public TextMeshProUGUI mScrambleSilverEarned;
    public TextMeshProUGUI mScrambleDescription;
    public TextMeshProUGUI mScrambleRankText;
    public List<GameObject> mStars;
    public List<TextMeshProUGUI> mTxtObjectives;

    // ----------------------------------------------------------------
    public GameObject mPanelToRemove;

    public TextMeshProUGUI mTxtTitle;
    public TextMeshProUGUI mTxtScrambleTitle;

    // ----------------------------------------------------------------
    public override void OpenComplete()
    {
        // The world is paused before the base open step runs.
        game.PauseWorld();

        base.OpenComplete();

        // Scramble missions offer no restart or abort here; they show the abort message and a
        // return-to-base button instead.
        if (game.CurMissionInfo.mType == MissionInfo.MissionType.SCRAMBLE)
        {
            mTxtAbortMessage.SetActive(true);
            mBtnReturnToBase.SetActive(true);
            mBtnAbort.SetActive(false);
            mBtnRestart.SetActive(false);
        }
        else
        {
            mTxtAbortMessage.SetActive(false);
            mBtnRestart.SetActive(true);
            mBtnReturnToBase.SetActive(false);
            mBtnAbort.SetActive(true);
        }


        if (game.CurMissionInfo.mType == MissionInfo.MissionType.FREEFLIGHT)
        {
            ShowFreeFlightButtons();
        }
        else if (game.CurMissionInfo.mType == MissionInfo.MissionType.SCRAMBLE)
        {
            ShowScrambleButtons();
            // The rank and scramble bonuses are shown as percentages of the scramble points. With
            // 40000 points and a 25% rank reward, the rank value reads 10000. The earned line
            // shows the points themselves.
            int rankReward = CalcRankReward();
            int scrambleReward = game.GetScrambleReward();

            int totalStarsCollected = game.Profile.CalcTotalStars();

            // Rank ids are zero-based, so id 0 displays as Rank 1.
            mScrambleRankText.text = "Rank " + (game.GetRankInfo(totalStarsCollected).mRankId + 1) + " Bonus:";
            mScrambleRankPct.text = rankReward + "%";
            mScrambleRankValue.text = (game.PlayerStat.mScramblePoints * (rankReward / 100f)).ToStrCommas();
            mScrambleBonusPct.text = scrambleReward + "%";
            mScrambleBonusValue.text = (game.PlayerStat.mScramblePoints * (scrambleReward / 100f)).ToStrCommas();
            mScrambleSilverEarned.text = (game.PlayerStat.mScramblePoints).ToStrCommas();
            mScrambleDescription.text = game.CurMissionInfo.mDescription;
        }
        else
        {
            ShowMissionButtons();
            RefreshObjectives();
        }

        CreateTitle();
    }

    /// <summary>
    /// Turns the rank multiplier for the profile's total stars into a whole percentage by
    /// truncating: a multiplier of 1.25 gives 25, and 1.257 also gives 25.
    /// </summary>
    private int CalcRankReward()
    {
        int totalStarsCollected = game.Profile.CalcTotalStars();
        float multiplier = game.GetRankInfo(totalStarsCollected).mMultiplier;
        return (int)((multiplier - 1f) * 100f);
    }

    // ----------------------------------------------------------------
    void CreateTitle()
    {
        // Scramble titles are the bare name, while other missions put region, a dot and the
        // sequence before the name. The scramble title then copies whichever text was built.
        if (game.CurMissionInfo.mType == MissionInfo.MissionType.SCRAMBLE)
        {
            mTxtTitle.text = game.CurMissionInfo.mName;
        }
        else
        {
            mTxtTitle.text = game.CurMissionInfo.mRegion.ToString() + "." + game.CurMissionInfo.mSeq.ToString() + " " + game.CurMissionInfo.mName;
        }
        mTxtScrambleTitle.text = mTxtTitle.text;
    }

    // ----------------------------------------------------------------
    void RefreshObjectives()
    {
        MissionInfo info = game.CurMissionInfo;

        // The loop runs a fixed four times, so the star list, the text list and the mission's star
        // info each need at least four entries.
        for (int i = 0; i < 4; i++)
        {
            mTxtObjectives[i].text = info.mStarInfo[i].mName;
            // A star icon is shown only for objectives that PlayerStat reports as earned.
            if (game.PlayerStat.HasStar(i))
            {
                mStars[i].SetActive(true);
            }
            else
            {
                mStars[i].SetActive(false);
            }
        }
    }

    // ----------------------------------------------------------------
    public override void Update()
    {
        base.Update();

        // The C key toggles one panel on and off.
        if (Input.GetKeyDown(KeyCode.C))
        {
            mPanelToRemove.SetActive(!mPanelToRemove.activeSelf);
        }
    }

    // ----------------------------------------------------------------
    public void OnMenu()
    {
        game.ResumeWorld();
        // reset time scale, in case we are in time attack
        game.SetTimeScale(1f);

        // Both branches pop this menu and the one below it before pushing the next screen. The
        // scramble branch first cuts the camera straight to CamPreMission and disables the camera
        // director.
        if (game.CurMissionInfo.mType == MissionInfo.MissionType.SCRAMBLE)
        {
            CameraManager.instance.Activate("CamPreMission", CameraManager.Transition.IMMEDIATE);
            game.CameraDirectorEnable(false);
            MenuManager.Instance.Pop();
            MenuManager.Instance.Pop();
            MenuManager.Instance.Push("MenuScrambleResults");
        }
        else
        {
            MenuManager.Instance.Pop();
            MenuManager.Instance.Pop();
            MenuManager.Instance.Push("MenuMissionCleanup");
        }
    }

    // ----------------------------------------------------------------
    public void OnResume()
    {
        // Resumes the world, closes only this menu, broadcasts a profile change after any edits
        // made in the options menu, and recalibrates the accelerometer.
        game.ResumeWorld();
        MenuManager.Instance.Pop();
        MsgProfileChanged.Send();
        game.RecalibrateAccelerometer();
    }


    // ----------------------------------------------------------------
    public void OnRestart()
    {
        game.ResumeWorld();

        // reset time scale, in case we are in time attack
        game.SetTimeScale(1f);

        // Pops two menus as OnMenu does, then reloads the mission through MenuLoadMission.
        MenuManager.Instance.Pop();
        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuLoadMission");
    }

    // ----------------------------------------------------------------
    public void OnSettings()
    {
        // HideTopBar has to be called before the push so the options menu opens in its compact
        // layout, whose close only pops back to this menu.
        MenuOptions.HideTopBar();
        MenuManager.Instance.Push("MenuOptions");
    }

    // ----------------------------------------------------------------
    void ShowScrambleButtons()
    {
        mMissionObjPanel.SetActive(false);
        mMissionObjButtons.SetActive(false);
        mScrambleObjPanel.SetActive(true);
        mScrambleObjButtons.SetActive(true);
    }

    // ----------------------------------------------------------------
    void ShowMissionButtons()
    {
        mMissionObjPanel.SetActive(true);
        mMissionObjButtons.SetActive(true);
        mScrambleObjPanel.SetActive(false);
        mScrambleObjButtons.SetActive(false);
    }

    // ----------------------------------------------------------------
    void ShowFreeFlightButtons()
    {
        // Free flight hides both objective panels and both button groups.
        mMissionObjPanel.SetActive(false);
        mMissionObjButtons.SetActive(false);
        mScrambleObjPanel.SetActive(false);
        mScrambleObjButtons.SetActive(false);
    }
}
