/*
 * Holds a sync screen open while four cloud pulls run: profile, purchasable, aircraft and mission
 * data. Each Request method clears its slot in mRequestsDone and starts a pull. Replies arrive
 * through the GameServices handler attached in OpenComplete, and each Callback marks its slot done
 * and ORs a failure bit into mRequestErrors. Update leaves once all four have answered and
 * mMinDisplayTimer has run out, storing the error bits and then opening either the
 * profile-conflict menu or the daily-reward check.
 */
using UnityEngine;
using eV;

public class MenuSyncDatabases : MenuBaseGame
{
    private int mRequestErrors = 0;
    private string mCloudProfileJson;
    private bool mShowProfConfirm;
    private GameServices mGameServices;

    /// <summary>
    /// Minimum time the screen stays up, counted down in Update.
    /// </summary>
    public float mMinDisplayTimer = 1.5f;

    /// <summary>
    /// Done flags by slot: 0 profile, 1 purchasables, 2 aircraft, 3 missions.
    /// </summary>
    private bool[] mRequestsDone = new bool[4];

    public override void Awake()
    {
        base.Awake();
        mGameServices = GameServices.Instance;
    }

    public override void Update()
    {
        base.Update();
        mMinDisplayTimer -= Time.deltaTime;

        // Waits for all four replies, whether they succeeded or failed, and for the timer, so even
        // a fast sync keeps the screen visible for mMinDisplayTimer seconds.
        if (mRequestsDone[0] && mRequestsDone[1] && mRequestsDone[2] && mRequestsDone[3] && mMinDisplayTimer < 0f)
        {
            ExitMenu();
        }
    }

    /// <summary>
    /// mRequestErrors is a bitmask of eSyncErrors values, and 0 means every pull succeeded. This
    /// menu is popped before the next one is pushed, so the conflict menu takes its place.
    /// </summary>
    private void ExitMenu()
    {
        game.SetLastSyncCode( mRequestErrors );
        MenuManager.Instance.Pop();

        if (mShowProfConfirm)
        {
            MenuRoot root = MenuManager.Instance.Push("MenuSyncProfConfirm");
            MenuSyncProfConfirm comp = (MenuSyncProfConfirm)root.Menu;
            comp.SetCloudJson( mCloudProfileJson );
        }
        else
        {
            game.CheckDailyReward();
        }
    }

    public override void OpenComplete()
    {
        mRequestErrors = 0;

        // Only request profile if we're not a new user.
        if (mGameServices.IsInitialized())
        {
            Debug.Log("Game services is set.  Making Requests.");
            RequestPurch();
            RequestAircraft();
            RequestMissions();
            RequestProfile();
        }
        else
        {
            // This menu Presumes system is set up, so wait until they are
            Debug.Log("Game services is not set.  Waiting");
            // Without initialized services, authentication starts here and the four pulls wait for
            // AUTH_SUCCESS in OnMessageHandler.
            mGameServices.DeviceAuthAsync();
        }

        // Stays attached until CloseComplete removes it.
        mGameServices.mMessageHandler += OnMessageHandler;

        base.OpenComplete();
    }

    public override void CloseComplete()
    {
        mGameServices.mMessageHandler -= OnMessageHandler;

        base.CloseComplete();
    }

    private void OnMessageHandler(GameServices.RESPONSE response, GameServices.GameServicesData data)
    {
        Debug.Log("message response: " + response.ToString());

        switch (response)
        {
            case GameServices.RESPONSE.AUTH_SUCCESS:
                RequestPurch();
                RequestAircraft();
                RequestMissions();
                RequestProfile();
                break;

            // We were unable to auth user because something wasn't right...
            case GameServices.RESPONSE.AUTH_USER_INVALID:
                // All four pulls are marked failed, so Update can still leave the screen.
                PurchCallback(false);
                ProfileCallback(false, data);
                AircraftCallback(false);
                MsnsCallback(false);
                break;

            case GameServices.RESPONSE.LOGIN_SUCCESS:
                Debug.Log("Success login");
                break;

            case GameServices.RESPONSE.LOGIN_FAILED:
                Debug.Log("Failed login");
                break;

            case GameServices.RESPONSE.STORE_PLAYER_SUCCESS:
                Debug.Log("store player success");
                break;

            case GameServices.RESPONSE.STORE_PLAYER_FAILED:
                Debug.Log("store player failed");
                break;

            case GameServices.RESPONSE.PLAYER_QUERY_SUCCESS:
                ProfileCallback(true, data);
                Debug.Log("query player success");
                break;

            case GameServices.RESPONSE.PLAYER_QUERY_FAILED:
                ProfileCallback(false, data);
                Debug.Log("query player failed");
                break;

            case GameServices.RESPONSE.AIRCRAFTDB_QUERY_SUCCESS:
                Debug.Log("aircraftDb success");
                game.OnReceiveAircraftDatabase(data.aircraftDbJson);
                AircraftCallback(true);
                break;

            case GameServices.RESPONSE.AIRCRAFTDB_QUERY_FAILED:
                Debug.Log("aircraftDb failed");
                AircraftCallback(false);
                break;

            case GameServices.RESPONSE.PURCHDB_QUERY_SUCCESS:
                Debug.Log("purchdb success");
                game.OnReceivePurchaseableDatabase(data.purchaseDbJson);

                // Validate - in case we join a new game in live ops 
                // and the total value of this new item 
                // exceeds players remaining credit
                // give it to them for free.
                game.GivePlayerOwnedItems();

                // Initialize IAP:
                IAPManager.Instance.Initialize();

                // The purchasable slot is marked done only after the database is loaded, owned
                // items are granted and IAP is initialized.
                PurchCallback(true);
                break;

            case GameServices.RESPONSE.PURCHDB_QUERY_FAILED:
                Debug.Log("purchdb failed");
                PurchCallback(false);
                break;

            case GameServices.RESPONSE.MISSIONDB_QUERY_SUCCESS:
                Debug.Log("missiondb success");
                game.OnReceiveMissionsDatabase(data.missionDbJson);
                MsnsCallback(true);
                break;

            case GameServices.RESPONSE.MISSIONDB_QUERY_FAILED:
                Debug.Log("missiondb failed");
                MsnsCallback(false);
                break;

            default:
                Debug.Log(response.ToString());
                break;
        }
    }

   public void OnLoad()
    {
        game.LoadProfile();
    }

    public void OnSave()
    {
        game.SaveProfile(true);
    }

    /// <summary>
    /// Raises the version number before pushing; OnDecPush clamps at 0, so from version 0 it pushes
    /// 0 again.
    /// </summary>
    public void OnIncPush()
    {
        Profile profile = game.Profile;
        profile.mVersion += 1;
        mGameServices.PushSaveDataAsync(profile.ToJsonString(), profile.mVersion);
    }

    public void OnDecPush()
    {
        Profile profile = game.Profile;

        profile.mVersion -= 1;
        if (profile.mVersion < 0)
        {
            profile.mVersion = 0;
        }

        mGameServices.PushSaveDataAsync(profile.ToJsonString(), profile.mVersion );
    }
    
    private void RequestProfile()
    {
        mRequestsDone[0] = false;
        mGameServices.PullPlayerDataAsync();
    }
    
    private void RequestPurch()
    {
        mRequestsDone[1] = false;
        mGameServices.PullPurchDataAsync();
    }
    
    private void RequestAircraft()
    {
        mRequestsDone[2] = false;
        mGameServices.PullAircraftDataAsync();
    }
    
    private void RequestMissions()
    {
        mRequestsDone[3] = false;
        mGameServices.PullMissionDataAsync();
    }
     
    private void PurchCallback(bool success)
    {
        mRequestsDone[1] = true;
        if (!success)
        {
            mRequestErrors = mRequestErrors | (int)eSyncErrors.SYNC_PURCH;
        }
    }

    private void AircraftCallback(bool success)
    {
        mRequestsDone[2] = true;
        if (!success)
        {
            mRequestErrors = mRequestErrors | (int)eSyncErrors.SYNC_AIRCRAFT;
        }
    }

    private void MsnsCallback(bool success)
    {
        mRequestsDone[3] = true;
        if (!success)
        {
            mRequestErrors = mRequestErrors | (int)eSyncErrors.SYNC_MSNS;
        }
    }

    /// <summary>
    /// On failure it sets the profile error bit and returns without touching mShowProfConfirm. On
    /// success, a cloud version newer than the local one is merged at once if the local version is
    /// 0 or 1; otherwise it is kept in mCloudProfileJson for the confirm menu. Example: local 1 and
    /// cloud 4 merge; local 3 and cloud 4 ask; local 4 and cloud 4 keep local.
    /// </summary>
    private void ProfileCallback(bool success, GameServices.GameServicesData data)
    {
        mRequestsDone[0] = true;
        string version = "-1";

        if (!success)
        {
            mRequestErrors = mRequestErrors | (int)eSyncErrors.SYNC_PROFILE; 
            return;
        }
        else
        {
            if (game.Profile != null)
            {
                version = game.Profile.mVersion.ToString();
            }
        }

        if (game.Profile != null && data.profileVersion > game.Profile.mVersion)
        {
            mCloudProfileJson = data.profileJson;

            if (game.Profile.mVersion <= 1)
            {
                // This means we just started 
                game.Profile.MergeFromJsonStr(mCloudProfileJson);
                game.SaveProfile(false);
                MsgProfileChanged.Send();
                game.CheckDailyReward();
                mShowProfConfirm = false;
            }
            else
            {
                mShowProfConfirm = true;
            }
        }
        else
        {
            mShowProfConfirm = false;
        }
    }
}
