/*
 * Runs the options menu: on opening it copies the player profile into its sliders and toggles, and
 * each control callback writes the new value back to the profile and, for audio, sensitivity,
 * frame rate and scenery, applies it at once. Tab methods switch between six panels with one
 * visible at a time. A static flag set by HideTopBar before the menu is pushed selects a compact
 * layout with a mini close button. A static next-menu name decides where OnBack goes. The menu
 * also handles game-service responses, turning an available customer-service payload into item and
 * currency grants, and it logs purchase results.
 */
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using TMPro;
using DG.Tweening;
using eV;

public class MenuOptions : MenuBaseGame
{
    // ----------------------------------------------------------------
    [Header("Menu Options")]
    [Header("Tabs")]
    public GameObject mSidePanel;
    public GameObject mSidePanelFixed;

    public Button mBtnDebug;
    public Button mBtnFixedDebug;


    // ----------------------------------------------------------------
    [Header("Controls")]
    public GameObject mPanelControls;
    public Slider mPitchSens;

    public Slider mRollSens;

    public Slider mTouchSens;

    public Toggle mTglJoystick;

    public Toggle mTglJoystickInvertY;

    public Toggle mTglShowRudder;

    public GameObject mStickPanel;

    public GameObject mTiltPanel;


    // ----------------------------------------------------------------
    [Header("Audio")]
    public GameObject mPanelAudio;
    public Slider mMusicVol;

    public Slider mSoundVol;

    public Slider mEngineVol;

    public Slider mUiVol;


    // ----------------------------------------------------------------
    [Header("Graphics")]
    public GameObject mPanelGraphics;
    public Toggle mTglHDScenery;

    public Toggle mTglLimitFrameRate;


    // ----------------------------------------------------------------
    [Header("Hud")]
    public GameObject mPanelHud;
    public Slider mHudMarginWidth;
    public Slider mHudMarginHeight;
    public RectTransform mMarginIndicator;

    // ----------------------------------------------------------------
    [Header("About")]
    public GameObject mPanelAbout;
    public TextMeshProUGUI mTxtDevice;
    public GameObject mBtnRestorePurchases;

    // ----------------------------------------------------------------
    [Header("Debug")]
    public GameObject mPanelDebug;

    public GameObject mTopBar;
    public GameObject mMiniClose;

    /// <summary>
    /// Cached in Awake from the singleton, and OnMessageHandler is attached to its message handler
    /// delegate there.
    /// </summary>
    private GameServices mGameServices;
    /// <summary>
    /// Found in the scene in Awake and null when no such object exists, which is why each volume
    /// setter checks it and still stores the value in the profile.
    /// </summary>
    private MixerChannelManager mMixChanManager;
    /// <summary>
    /// Menu that OnBack pushes instead of MenuMain; set through SetNextMenu and cleared after one
    /// use.
    /// </summary>
    static private string gNextMenu;

    // ----------------------------------------------------------------
    private static bool gShowTopBar = true;

    // ----------------------------------------------------------------
    private void OnMessageHandler(GameServices.RESPONSE response, GameServices.GameServicesData data)
    {
        // Only an available customer-service payload triggers work. A store-player success is
        // acknowledged back to the service, and every other response is only logged.
        switch (response)
        {
            case GameServices.RESPONSE.CUSTOMER_SERVICE_AVAIL:
                Debug.Log("Customer Service Avail");
                HandleCustomerServiceReq();
                break;
            case GameServices.RESPONSE.CUSTOMER_SERVICE_NULL:
                Debug.Log("Customer Service Empty");
                break;
            case GameServices.RESPONSE.STORE_PLAYER_SUCCESS:
                mGameServices.ServiceRequestAck();
                break;
            default:
                Debug.Log(response.ToString());
                break;
        }
    }

    // ----------------------------------------------------------------
    private void OnPurchaseResult(IMessage msg)
    {
        // The listener added in Awake stays registered, so results that arrive while this menu's
        // object is inactive are dropped here.
        if (!gameObject.activeSelf)
        {
            return;
        }

        MsgPurchaseResult result = msg.Data as MsgPurchaseResult;
        if (result.mResult)
        {
            Debug.Log("options: purchase success");
        }
        else
        {
            Debug.Log("purchase failed");
        }
    }

    // ----------------------------------------------------------------
    public static void SetNextMenu(string menu)
    {
        gNextMenu = menu;
    }

    // ----------------------------------------------------------------
    public override void Awake()
    {
        base.Awake();

        mGameServices = GameServices.Instance;
        mMixChanManager = FindObjectOfType<MixerChannelManager>();
        mGameServices.mMessageHandler += OnMessageHandler;

        MsgPurchaseResult.Add(OnPurchaseResult);
    }

    // ----------------------------------------------------------------
    public static void HideTopBar()
    {
        // The pause menu calls this just before pushing this menu, so the next OpenInitiate shows
        // the compact layout.
        gShowTopBar = false;
    }

    // ----------------------------------------------------------------
    public override void OpenInitiate()
    {
        base.OpenInitiate();

        game.EnableBackgroundScene(true);
        game.EnableTouchOrbit(false);

        // The restore-purchases button and both debug buttons are hidden on every opening.
        mBtnRestorePurchases.SetActive(false);

        mBtnDebug.gameObject.SetActive(false);
        mBtnFixedDebug.gameObject.SetActive(false);

        // controls
        mPitchSens.value = game.Profile.mAccelYSens;
        // Fills every control from the profile. In Unity, assigning a slider value or a toggle
        // state raises that control's change event when the value differs, so any handler hooked
        // to it runs with the profile value.
        mRollSens.value = game.Profile.mAccelXSens;
        mTouchSens.value = game.Profile.mTouchJoystickSensitivity;
        mTglJoystick.isOn = game.Profile.mIsUsingJoystick;

        mStickPanel.SetActive(game.Profile.mIsUsingJoystick);
        mTiltPanel.SetActive(!game.Profile.mIsUsingJoystick);
        mTglJoystickInvertY.isOn = game.Profile.mJoystickInvertY;
        mTglShowRudder.isOn = game.Profile.mShowRudder;

        mTglLimitFrameRate.isOn = game.Profile.mLimitFrameRate;

        // On devices that fail the high-memory check, the HD toggle is locked and the profile flag
        // is forced off before the toggle is set, so the toggle shows off there. On other devices,
        // interactable is left unchanged.
        if (!game.HighMemoryDevice())
        {
            mTglHDScenery.interactable = game.HighMemoryDevice();
            game.Profile.mHDSceneryEnabled = false;
        }

        mTglHDScenery.isOn = game.Profile.mHDSceneryEnabled;
        mMusicVol.value = game.Profile.MusicVolume;
        mSoundVol.value = game.Profile.EffectsVolume;
        mEngineVol.value = game.Profile.EngineVolume;
        mUiVol.value = game.Profile.UiVolume;

        mHudMarginWidth.value = game.Profile.mHudMarginWidth;
        mHudMarginHeight.value = game.Profile.mHudMarginHeight;

        // device id
        mTxtDevice.text = mGameServices.mDeviceId + "-" + game.GetLastSyncCode();

        // The full layout shows the top bar and the side panel. The compact layout shows the mini
        // close button and the fixed side panel instead.
        if (gShowTopBar)
        {
            mTopBar.SetActive(true);

            mMiniClose.SetActive(false);
            mSidePanelFixed.SetActive(false);
            mSidePanel.SetActive(true);
            
        }
        else
        {
            mTopBar.SetActive(false);

            mMiniClose.SetActive(true);
            mSidePanelFixed.SetActive(true);
            mSidePanel.SetActive(false);
        }

        // Every opening starts on the Controls tab.
        EnableControlsPanel();

        // Resetting the flag here means a HideTopBar call affects only the next opening.
        gShowTopBar = true;
    }

    // ----------------------------------------------------------------
    public override void CloseComplete()
    {
        base.CloseComplete();

        // Restores the touch orbit that OpenInitiate turned off.
        game.EnableTouchOrbit(true);
    }

    // ----------------------------------------------------------------
    public void OnUnlockItems()
    {
        // Saves right away, unlike the currency helpers below, which only send a notification.
        game.UnlockAllItems();

        game.SaveProfile();
    }

    // ----------------------------------------------------------------
    public void OnClearProfile()
    {
        game.ClearProfile();
    }

    // ----------------------------------------------------------------
    public void OnRestorePurchases()
    {
        GameServices.Instance.RestorePurchases(OnRestorePurchasesComplete);
    }

    // ----------------------------------------------------------------
    public void OnRestorePurchasesComplete(bool result)
    {
        // The dialog is pushed whether the restore succeeded or failed, and an empty next menu is
        // passed to it.
        MenuRoot root = MenuManager.Instance.Push("MenuDialogNotification");
        MenuDialogNotification notification = (MenuDialogNotification)root.Menu;
        if (result)
        {
            notification.SetText("Restore of your current purchases is complete.");
        }
        else
        {
            notification.SetText("Restore of your current purchases failed.");
        }

        notification.SetButtonText("Ok");
        notification.SetNextMenu(string.Empty);
    }

    // ----------------------------------------------------------------
    public void OnBack()
    {
        // The control callbacks write to the profile without saving it, so leaving through here
        // saves the profile and broadcasts the change.
        game.SaveProfile();

        MsgProfileChanged.Send();

        // Pops this menu, then pushes the stored next menu, or MenuMain when none is set. Clearing
        // the stored name makes the following visit fall back to MenuMain.
        MenuManager.Instance.Pop();

        if (string.IsNullOrEmpty(gNextMenu))
        {
            MenuManager.Instance.Push("MenuMain");
        }
        else
        {
            MenuManager.Instance.Push(gNextMenu);
            gNextMenu = string.Empty;
        }
    }

    // ----------------------------------------------------------------
    public void OnMinClose()
    {
        // Exit for the compact layout: it saves but sends no profile-changed message and pushes
        // nothing, so the menu underneath ends up on top.
        game.SaveProfile();
        MenuManager.Instance.Pop();
    }


    // ----------------------------------------------------------------
    public void OnAddDrop()
    {
        // Each of these helpers changes the profile by a fixed amount and broadcasts
        // MsgProfileChanged without saving.
        game.Profile.IncDrops(1);
        MsgProfileChanged.Send();
    }

    // ----------------------------------------------------------------
    public void OnAddSilver()
    {
        game.Profile.IncSilver(10000);
        MsgProfileChanged.Send();
    }

    // ----------------------------------------------------------------
    public void OnAddMoreSilver()
    {
        game.Profile.IncSilver(100000);

        MsgProfileChanged.Send();
    }

    // ----------------------------------------------------------------
    public void OnAddEvenMoreSilver()
    {
        game.Profile.IncSilver(250000);
        MsgProfileChanged.Send();
    }

    // ----------------------------------------------------------------
    public void OnAddGold()
    {
        game.Profile.IncGold(10000);
        MsgProfileChanged.Send();
    }

    // ----------------------------------------------------------------
    public void OnSubSilver()
    {
        game.Profile.DecSilver(5000);
        MsgProfileChanged.Send();
    }

    // ----------------------------------------------------------------
    public void OnSubGold()
    {
        game.Profile.DecGold(5000);

        MsgProfileChanged.Send();
    }

    // ----------------------------------------------------------------
    public void OnAddStar()
    {
        game.UnlockNextStar();

        MsgProfileChanged.Send();
    }

    // ----------------------------------------------------------------
    public void OnSynchDatabases()
    {
        // Clears the stored sync date before pushing the sync menu.
        game.Profile.mLastSyncDate = string.Empty;
        MenuManager.Instance.Push("MenuSyncDatabases");
    }

    // ----------------------------------------------------------------
    public void SetMusicVolume(float vol)
    {
        // Music drives mixer channel 1, effects channel 4, engine channel 5, and UI both 2 and 3.
        // Each setter stores the value in the profile even when no mixer manager exists.
        if (mMixChanManager != null)
        {
            mMixChanManager.SetChannelVolume(1, vol);
        }
        game.Profile.MusicVolume = vol;
    }

    // ----------------------------------------------------------------
    public void SetEffectsVolume(float vol)
    {
        if (mMixChanManager != null)
        {
            mMixChanManager.SetChannelVolume(4, vol);
        }
        game.Profile.EffectsVolume = vol;
    }

    // ----------------------------------------------------------------
    public void SetEngineVolume(float vol)
    {
        if (mMixChanManager != null)
        {
            mMixChanManager.SetChannelVolume(5, vol);
        }
        game.Profile.EngineVolume = vol;
    }

    // ----------------------------------------------------------------
    public void SetUiVolume(float vol)
    {
        if (mMixChanManager != null)
        {
            // One UI volume value is applied to two channels.
            mMixChanManager.SetChannelVolume(2, vol);
            mMixChanManager.SetChannelVolume(3, vol);

        }
        game.Profile.UiVolume = vol;
    }

    // ----------------------------------------------------------------
    public void SetPitchSens(float f)
    {
        // Pitch sensitivity is stored in the profile's Y accelerometer field and roll in the X
        // field. SetAccelerometerSensitivity then reapplies both from the profile.
        game.Profile.mAccelYSens = f;
        game.SetAccelerometerSensitivity();
    }

    // ----------------------------------------------------------------
    public void SetRollSens(float f)
    {
        game.Profile.mAccelXSens = f;
        game.SetAccelerometerSensitivity();
    }

    // ----------------------------------------------------------------
    public void SetTouchStickSens(float f)
    {
        // Touch stick sensitivity takes effect through the profile-changed message rather than a
        // direct call.
        game.Profile.mTouchJoystickSensitivity = f;
        MsgProfileChanged.Send();
    }

    // ----------------------------------------------------------------
    public void OnHudMarginWidth(float f)
    {
        // UpdateHudMargins scales each margin value by a tenth of the screen size, so the
        // indicator redraws as the slider moves.
        game.Profile.mHudMarginWidth = f;

        UpdateHudMargins();
        MsgProfileChanged.Send();
    }

    // ----------------------------------------------------------------
    public void OnHudMarginHeight(float f)
    {
        game.Profile.mHudMarginHeight = f;
        UpdateHudMargins();
        MsgProfileChanged.Send();
    }

    // ----------------------------------------------------------------
    public void OnHudMarginReset()
    {
        // Resets the profile margins and redraws the indicator, then writes the default values
        // back into both sliders so the controls match the profile.
        game.Profile.DefaultHudMargins();

        UpdateHudMargins();

        mHudMarginWidth.value = game.Profile.mHudMarginWidth;
        mHudMarginHeight.value = game.Profile.mHudMarginHeight;

        MsgProfileChanged.Send();
    }

    // ----------------------------------------------------------------
    public void ToggleEffects(bool e)
    {
        // These two flags are set on game rather than stored in the profile.
        game.mSFXOn = e;
    }

    // ----------------------------------------------------------------
    public void ToggleMusic(bool m)
    {
        game.mMusicOn = m;
    }

    // ----------------------------------------------------------------
    public void OnIncStars()
    {
        game.UnlockNextMissions();
        MsgProfileChanged.Send();
    }

    // ----------------------------------------------------------------
    public void OnUnlockAllStars()
    {
        game.UnlockAllStars();

        MsgProfileChanged.Send();
    }

    // ----------------------------------------------------------------
    public void OnEnableHDScenery(bool flag)
    {
        // Stores the flag and applies it immediately through SetHDSceneryState.
        game.Profile.mHDSceneryEnabled = flag;
        game.SetHDSceneryState(game.Profile.mHDSceneryEnabled);
    }

    // ----------------------------------------------------------------
    public void OnLimitFrameRate(bool flag)
    {
        game.Profile.mLimitFrameRate = flag;
        MsgProfileChanged.Send();
        // With the limit on, the target is 30 fps; with it off, the target is 60.
        Application.targetFrameRate = (game.Profile.mLimitFrameRate ? 30 : 60);
    }

    // ----------------------------------------------------------------
    public void OnCheckServiceRequest()
    {
        // Only sends the request. The answer comes back as a response to OnMessageHandler, which
        // runs HandleCustomerServiceReq when a payload is available.
        mGameServices.ServiceRequestCheck();
    }

    // ----------------------------------------------------------------
    public void OnJoystick(bool toggle)
    {
        // Shows the stick settings panel for joystick control and the tilt panel otherwise, the
        // same split OpenInitiate makes.
        game.Profile.mIsUsingJoystick = toggle;

        mStickPanel.SetActive(toggle);
        mTiltPanel.SetActive(!toggle);
    }

    public void OnJoystickInvertY(bool toggle)
    {
        game.Profile.mJoystickInvertY = toggle;
    }

    public void OnShowRudder(bool toggle)
    {
        game.Profile.mShowRudder = toggle;
    }

    // ----------------------------------------------------------------
    void HandleCustomerServiceReq()
    {
        JsonData data;

        // Parses the service's customer-service JSON as an array of entries. A null result or an
        // empty array means there is nothing to grant.
        data = JsonMapper.ToObject(mGameServices.mGsData.customerServiceJson);
        if (data == null)
        {
            return;
        }

        if (data.Count <= 0)
        {
            return;
        }

        // These locals keep their values across entries. Each entry may carry an item (uuid and
        // qty) and gold or silver amounts, in any combination.
        uint uuid = 0;
        int qty = 0;
        int gold = 0;
        int silver = 0;

        for (int i = 0; i < data.Count; i++)
        {
            // Registers the item by uuid and sets its quantity from qty.
            if (data[i].Keys.Contains("uuid"))
            {
                data[i].Read("uuid", ref uuid);
                data[i].Read("qty", ref qty);
                game.Profile.AddPurchasable(uuid);
                game.Profile.SetPurchasableQty(uuid, qty);
            }

            if (data[i].Keys.Contains("gold"))
            {
                data[i].Read("gold", ref gold);

                // Grants can only raise a balance. With 500 gold in the profile, an entry of 300
                // leaves 500 and an entry of 800 sets 800. Silver follows the same rule.
                if (gold > game.Profile.GetGold())
                {
                    game.Profile.SetGold(gold);
                }
            }

            if (data[i].Keys.Contains("silver"))
            {
                data[i].Read("silver", ref silver);
                if (silver > game.Profile.GetSilver())
                {
                    game.Profile.SetSilver(silver);
                }
            }
        }

        // Saves once and notifies once, after all entries are applied.
        game.SaveProfile();
        MsgProfileChanged.Send();
    }

    // ----------------------------------------------------------------
    private void UpdateHudMargins()
    {
        // Returns with nothing to draw when no indicator is assigned.
        if (mMarginIndicator == null)
        {
            return;
        }

        // Insets the indicator by a tenth of the screen size times each margin. On a 1920-wide
        // screen, a width margin of 0.5 gives 96, applied as +96 on the left through offsetMin and
        // -96 on the right through offsetMax, so the rect shrinks inward from both sides.
        float width = Screen.width * 0.1f * game.Profile.mHudMarginWidth;
        float height = Screen.height * 0.1f * game.Profile.mHudMarginHeight;

        mMarginIndicator.offsetMin = new Vector2(width, height);
        mMarginIndicator.offsetMax = new Vector2(-width, -height);
    }

    // ----------------------------------------------------------------
    public void EnableControlsPanel()
    {
        // Each tab method turns on its own panel and turns off the other five, and the margin
        // indicator is visible only with the HUD tab.
        mPanelControls.SetActive(true);
        mPanelAudio.SetActive(false);
        mPanelGraphics.SetActive(false);
        mPanelHud.SetActive(false);
        mMarginIndicator.gameObject.SetActive(false);

        mPanelAbout.SetActive(false);
        mPanelDebug.SetActive(false);
    }

    // ----------------------------------------------------------------
    public void EnableAudioPanel()
    {
        mPanelControls.SetActive(false);
        mPanelAudio.SetActive(true);
        mPanelGraphics.SetActive(false);
        mPanelHud.SetActive(false);
        mMarginIndicator.gameObject.SetActive(false);

        mPanelAbout.SetActive(false);
        mPanelDebug.SetActive(false);
    }

    // ----------------------------------------------------------------
    public void EnableGraphicsPanel()
    {
        mPanelControls.SetActive(false);
        mPanelAudio.SetActive(false);
        mPanelGraphics.SetActive(true);
        mPanelHud.SetActive(false);
        mMarginIndicator.gameObject.SetActive(false);

        mPanelAbout.SetActive(false);
        mPanelDebug.SetActive(false);
    }

    // ----------------------------------------------------------------
    public void EnableHudPanel()
    {
        mPanelControls.SetActive(false);
        mPanelAudio.SetActive(false);
        mPanelGraphics.SetActive(false);
        mPanelHud.SetActive(true);
        // The indicator is redrawn when shown so it matches the current profile margins.
        mMarginIndicator.gameObject.SetActive(true);
        UpdateHudMargins();

        mPanelAbout.SetActive(false);
        mPanelDebug.SetActive(false);
    }

    // ----------------------------------------------------------------
    public void EnableAboutPanel()
    {
        mPanelControls.SetActive(false);
        mPanelAudio.SetActive(false);
        mPanelGraphics.SetActive(false);
        mPanelHud.SetActive(false);
        mMarginIndicator.gameObject.SetActive(false);

        mPanelAbout.SetActive(true);
        mPanelDebug.SetActive(false);
    }

    // ----------------------------------------------------------------
    public void EnableDebugPanel()
    {
        mPanelControls.SetActive(false);
        mPanelAudio.SetActive(false);
        mPanelGraphics.SetActive(false);
        mPanelHud.SetActive(false);
        mMarginIndicator.gameObject.SetActive(false);

        mPanelAbout.SetActive(false);
        mPanelDebug.SetActive(true);
    }
}
