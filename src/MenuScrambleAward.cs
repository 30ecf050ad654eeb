/*
 * After a mission, shows the scramble mission with the highest star requirement that the player's
 * total stars now meet, with its name and thumbnail. It then continues to the up-sell or mission
 * cleanup menu, depending on the player stat flag.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuScrambleAward : MenuBaseGame
{
    public GameObject mScrambleParent;
    public TextMeshProUGUI mScrambleName;
    public Image mScrambleThumbnail;

    private MissionInfoList mMissionInfoList;

    public override void Awake()
    {
        base.Awake();
        mMissionInfoList = MissionInfoList.CreateFromResource("Databases/Missions");
    }

    public override void Start()
    {
        base.Start();
        RefreshDisplay();
    }

    public override void OpenInitiate()
    {
        base.OpenInitiate();

        // The first scramble mission seeds the search whatever its requirement. A later one
        // replaces it only with a strictly higher mStarReq within the player's stars. Example: 25
        // stars and requirements 0, 10, 20, 30 pick the 20 mission; equal requirements keep the
        // earlier mission.
        MissionInfo mostRecentAchieved = null;
        int numStars = game.Profile.CalcTotalStars();

        int numScrambles = mMissionInfoList.GetNumScrambleMissions();
        for (int i = 0; i < numScrambles; ++i)
        {
            MissionInfo mission = mMissionInfoList.GetScrambleMission(i);

            if (mostRecentAchieved == null)
                mostRecentAchieved = mission;

            if (mission.mStarReq > mostRecentAchieved.mStarReq && mission.mStarReq <= numStars)
                mostRecentAchieved = mission;
        }

        // Only reached when there are no scramble missions at all; the menu then gives way to the
        // main menu.
        if (mostRecentAchieved == null)
        {
            MenuManager.Instance.Pop();
            MenuManager.Instance.Push("MenuMain");
        }
        else
        {
            mScrambleName.text = mostRecentAchieved.mName;
            mScrambleThumbnail.sprite = LoadMissionThumbnail(mostRecentAchieved.mSpriteSheet, mostRecentAchieved.mSeq);
        }
    }

    public void RefreshDisplay()
    {
    }

    public void OnContinue()
    {
        if(game.PlayerStat.mShowUpSell)
        {
            MenuManager.Instance.Pop();
            MenuManager.Instance.Push("MenuUpSell");            
        }
        else 
        {
            MenuManager.Instance.Pop();
            MenuManager.Instance.Push("MenuMissionCleanup");
        }
    }

    private Sprite LoadMissionThumbnail(string spriteSheetName, int sequence)
    {
        // Yes, this is a little hacky, assuming a convention in name
        string partialName = "Scramble" + sequence.ToString("00");
        return eV.SpriteHelpers.LoadFromSheetResource(spriteSheetName, partialName);
    }
}
