/*
 * Lets the player choose between a newer cloud profile and the local one, showing the sync date,
 * silver, gold and owned-item count of each. Start parses the JSON stored by SetCloudJson, so that
 * call has to come before Start runs, as the sync menu does right after pushing this menu.
 */
using UnityEngine;
using TMPro;

public class MenuSyncProfConfirm : MenuBaseGame
{
    public TextMeshProUGUI mTxtCloud;
    public TextMeshProUGUI mTxtLocal;
    private string mProfCloudJson;

    public override void Start()
    {
        base.Start();

        // Set text in both cloud and profile.
        Profile cloudProfile = new Profile();
        cloudProfile.FromJsonString(mProfCloudJson);

        mTxtCloud.text = "Cloud Save:\n" + cloudProfile.mLastSyncDate + "\n" + cloudProfile.mSilver + " Silver\n" + cloudProfile.mGold + " Gold\n" + cloudProfile.mOwnedUUID.Count + " Items Owned"; 
        mTxtLocal.text = "Local Save:\n" + game.Profile.mLastSyncDate + "\n" + game.Profile.mSilver + " Silver\n" + game.Profile.mGold + " Gold\n" + game.Profile.mOwnedUUID.Count + " Items Owned"; 
    }
    
    public void SetCloudJson(string json)
    {
        mProfCloudJson = json;
    }
    
    /// <summary>
    /// Merges the cloud data into the live profile and saves it, then stamps the sync time.
    /// </summary>
    public void OnUseCloud()
    {
        game.Profile.MergeFromJsonStr(mProfCloudJson);
        game.SaveProfile(false);
        game.Profile.SetLastSyncDate(System.DateTime.Now);
        MsgProfileChanged.Send();
        game.CheckDailyReward();
        MenuManager.Instance.Pop();
    }
    
    public void OnUseLocal()
    {
        game.SaveProfile(true);
        MsgProfileChanged.Send();
        game.CheckDailyReward();
        MenuManager.Instance.Pop();
    }
}
