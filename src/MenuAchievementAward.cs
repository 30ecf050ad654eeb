/*
 * Queues achievement announcements from "ACH_SHOW" messages and shows them one at a time in an
 * award panel. OnShowAch appends up to mMaxPending entries, and Update takes the oldest one
 * whenever the panel is inactive and passes it to ShowAward. OnAwardComplete hides the panel so
 * the next entry can appear on a later frame. Start must run before any message arrives, since it
 * creates the queue and registers the listener.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.ootii.Messages;

public class MenuAchievementAward : MenuBaseGame
{
    public Image mRankImage;
    public GameObject mAward;
    /// <summary>
    /// Cap on queued entries: with the default 6, a seventh message that arrives while six are
    /// waiting is dropped rather than deferred.
    /// </summary>
    public int mMaxPending = 6;

    public List<AchievementInfo> mPendingAchievements;
    public TMPro. TextMeshProUGUI mAchName;

    private Sprite[] mAchSprites;

    // =======================================================================
    // 
    // =======================================================================
    public override void Start()
    {
        base.Start();

        // Created before the listener is added so OnShowAch never sees a null list; this also
        // discards any list assigned in the inspector.
        mPendingAchievements = new List<AchievementInfo>();

        MessageDispatcher.AddListener(
            "ACH_SHOW", OnShowAch
            );

        // Loads every sprite in the "MedalsSheet" resource once, for FindSpriteByName.
        mAchSprites = Resources.LoadAll<Sprite>("MedalsSheet");
    }

    // =======================================================================
    // 
    // =======================================================================
    private Sprite FindSpriteByName(string name)
    {
        // A linear scan that returns the first sprite whose name matches exactly, or null if none
        // does.
        foreach(Sprite s in mAchSprites)
        {
            if(s.name == name)
            {
                return s;
            }
        }

        return null;
    }


    // =======================================================================
    // 
    // =======================================================================
    private void OnShowAch(IMessage msg)
    {
        // The cast assumes every ACH_SHOW payload is a MsgShowAchievement; any other type throws
        // here.
        MsgShowAchievement  data = (MsgShowAchievement)msg.Data;

        if(mPendingAchievements.Count >= mMaxPending)
        {
            return;
        }

        mPendingAchievements.Add(data.achievement);
    }


    // =======================================================================
    // Update called every frame
    // =======================================================================
    public override void Update()
    {
        base.Update();

        // The panel's active state works as the lock: while it is showing, nothing is dequeued.
        if(mAward.activeSelf == false && mPendingAchievements.Count > 0)
        {
            // Grab the first awards
            AchievementInfo info = mPendingAchievements[0];
            // Removing index 0 keeps the queue in first-in, first-out order.
            mPendingAchievements.RemoveAt(0);

            ShowAward(info);
        }
    }

    // =======================================================================
    // 
    // =======================================================================
    public void ShowAward(AchievementInfo info)
    {
        Sprite  sprite;

        // The sprite comes from the sheet and sprite name stored on the AchievementInfo, not from
        // mAchSprites.
        sprite = eV.SpriteHelpers.LoadFromSheetResource(info.mSpriteSheet, info.mSprite);

        mAchName.text = info.mName;
        mRankImage.sprite = sprite;
        mAward.SetActive(true);
    }

    // =======================================================================
    // 
    // =======================================================================
    public void OnAwardComplete()
    {
        // Hiding the panel lets Update show the next queued award.
        mAward.SetActive(false);
    }
}
