/*
 * Runs the hangar aircraft picker. On open it fills a horizontal strip with one item for each
 * aircraft that is both listed for the current mission and has a purchasable entry. It then keeps
 * the hangar model, the stats meters and the buy/fly buttons in step with the selected item.
 * Selecting an item sets game.CurAircraftInfo, and Update starts an async load of that aircraft
 * after a two-frame countdown, with OnLoadComplete finishing the display. On close, if the current
 * aircraft is not owned, an owned one is loaded instead, and Update leaves the menu once that load
 * reports success.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GameSparks.Core;
using com.ootii.Messages;
using System.Collections.Generic;
using System;
using TMPro;
using eV;
using eV.SceneManagement;

public class MenuAircraftSelect : MenuBaseGame
{
    /// <summary>
    /// Layout width and width per item, used by SetupButtons2 to decide whether the strip needs
    /// scrolling: 4 items take 4*310=1240, which is under 1280, so they fit.
    /// </summary>
    const int mScreenWidth = 1280;
    const int mPlaneWidth  = 310;
    /// <summary>
    /// Linear search over the sprites loaded in Awake; returns the first sprite with a matching
    /// name, or null if none matches.
    /// </summary>
    Sprite GetThumb(string name) {
        foreach (var s in mSprites) {
            if (s.name == name) {
                return s;
            }
        }
        return null;
    }
    public HorizontalLayoutGroup mLayoutGroup;
    public GameObject mGoError;
    public GameObject mLoadingBox;
    public UiAircraftItem mAircraftItemPrefab;
    public Transform mContent;
    public ToggleGroup mToggleGroup;
    public eVScrollRect mScrollRect;
    public eVScrollRect2 mScrollRect2;
    public GameObject mGoLoading;
    public Slider mLoadingSlider;
    public UnityEvent mOnPurchaseSuccess;
    public GameObject mGoNoPlayWarning;
    [Header("Buy/Fly Setup")]
    public Button mBtnFly;
    public Button mBtnBuy;
    public Button mBtnUpgrade;
    public TextMeshProUGUI mLblBuyInfo;
    public GameObject mImgSilver;
    public GameObject mImgGold;
    [Header("Stats Display")]
    public UiVuMeter mSpeed;
    public UiVuMeter mHandling;
    public UiVuMeter mAtoA;
    public UiVuMeter mAtoG;
    public UiVuMeter mArmor;

    int mIdx = 0;
    /// <summary>
    /// Item whose toggle was last found active in OnValueChanged; it is cleared on rebuild, so the
    /// next toggle event is compared against -1 rather than a stale id.
    /// </summary>
    UiAircraftItem mCurrentSelection = null;
    /// <summary>
    /// Kept in creation order, which OnItemVisible (childId-1) and bestOwnedId index into.
    /// </summary>
    List<UiAircraftItem> mButtons = new List<UiAircraftItem>();
    AircraftInfoList mAircraftInfoList;
    PurchasablesInfoList mPurchasableInfoList;
    MissionPlanesInfoList mMissionPlaneInfoList;
    /// <summary>
    /// Lets UpdateToggleStates act only when a drag starts or ends, not every frame.
    /// </summary>
    bool mWasDragging = false;
    /// <summary>
    /// Gates OnSelect; set by the load call's return value, by a successful OnLoadComplete, or when
    /// the hangar already shows the selected aircraft.
    /// </summary>
    bool mPlaneHasLoaded = false;
    /// <summary>
    /// Frame countdown where 0 means idle; OnValueChanged sets it to 2, Update takes it to 1 and
    /// then 0 on the next frame and starts the load.
    /// </summary>
    int mRequestPlaneLoad = 0;
    RectTransform mContentRect;
    /// <summary>
    /// Seconds of UI time the loading box stays up after a selection; during the last
    /// mPlaneLoadingFadeTime seconds its alpha ramps down.
    /// </summary>
    public float mPlaneLoadingDispTime = 1;
    public float mPlaneLoadingFadeTime = 0.5f;

    Sprite[] mSprites;
    /// <summary>
    /// States are ordered: OnBack treats anything above ES_NONE as an exit already under way.
    /// </summary>
    enum EXITSTATE
    {
        ES_NONE,
        ES_LOADINGPLANE,
        ES_READYTOEXIT
    }
    EXITSTATE mMenuExiting = EXITSTATE.ES_NONE;

    /// <summary>
    /// Loads the three databases and the thumbnail sheet once, and subscribes to store pack
    /// purchases; mLoadingBox must carry a CanvasGroup.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        mAircraftInfoList = AircraftInfoList.CreateFromResource("Databases/Aircraft");
        mPurchasableInfoList = PurchasablesInfoList.CreateFromResource("Databases/Purchasable");
        mMissionPlaneInfoList = MissionPlanesInfoList.CreateFromResource("Databases/MissionPlanes");

        if (mSprites == null) {
            mSprites = Resources.LoadAll<Sprite>("Thumbnails/AircraftThumbs1");
        }
        mPlaneLoadingCanvas = mLoadingBox.GetComponent<CanvasGroup>();
        if (mContent != null) {
            mContentRect = mContent.GetComponent<RectTransform>();
        }
        // A store purchase only flags a rebuild, which runs the next time ActivateInput is called.
        MsgStorePackPurchased.Add(OnStorePackPurchaseResult);
    }

    void OnStorePackPurchaseResult(IMessage msg)
    {
        mPendingButtonSetup = true;
    }


    /// <summary>
    /// Old items are destroyed at once so they are gone before the coroutine adds new children to
    /// the same content. The current aircraft is recorded as the fallback for ShowOldPlane.
    /// </summary>
    void CreateAirplaneButtons()
    {
        mIdx = 0;
        foreach (var uab in mButtons) {
            DestroyImmediate(uab.gameObject);
        }
        mButtons.Clear();
        mCurrentSelection = null;
        mOldPlaneInfo = game.CurAircraftInfo;
        CameraManager.instance.Activate("CamHangar1", CameraManager.Transition.IMMEDIATE);

        StartCoroutine(SetupButtons2());
    }

    public override void Start() 
    {
        // Both scroll rects report visible items to the same handler, which refreshes the matching
        // item.
        mScrollRect.OnItemVisible += OnItemVisible;
        mScrollRect2.OnItemVisible += OnItemVisible;
        base.Start();
    }

    public override void ActivateInput()
    {
        base.ActivateInput();
        // The warning shows when no mission aircraft is owned or affordable in silver or gold.
        if (!AnyPlanesAvailToPlay()) {
            ShowNoPlayWarning(true);
        } else {
            ShowNoPlayWarning(false);
        }

        // Runs the rebuild deferred by OnStorePackPurchaseResult.
        if (mPendingButtonSetup) {
            mPendingButtonSetup = false;
            CreateAirplaneButtons();
            SetupPlaneFeatures();
        }
    }

    public override void OpenInitiate()
    {
        base.OpenInitiate();

        // Clears any exit state left from an earlier close, so Update does not exit straight away.
        mMenuExiting = EXITSTATE.ES_NONE;
        ShowNoPlayWarning(false);
        CreateAirplaneButtons();
        SetupPlaneFeatures();
    }

    public override void OpenComplete()
    {
        base.OpenComplete();
        game.EnableBackgroundScene(true);
    }

    public override void CloseComplete()
    {
        // free thumbnails
        mAircraftInfoList.FreeThumbnails();
        // Runs after thumbnails are freed; it may start loading an owned aircraft and put the menu
        // into the exit states.
        ShowOldPlane();
    }


    public override void Update()
    {
        // The reload started by ShowOldPlane has finished, so the menu leaves and the rest of the
        // frame is skipped.
        if (mMenuExiting == EXITSTATE.ES_READYTOEXIT) {
            ExitMenu();
            return;
        }

        // ensure ui scale is equal
        if (mScrollRect2.GetUiScale() != transform.localScale.x) {
            mScrollRect2.SetUiScale(transform.localScale.x);
        }

        // count down to load of plane
        if (mRequestPlaneLoad > 0) {
            // Decrements first, so a value of 2 starts the load on the second frame after the
            // selection.
            --mRequestPlaneLoad;
            if (mRequestPlaneLoad == 0) {
                mPlaneHasLoaded = game.LoadHangarAircraftAsync(game.CurAircraftInfo.mUUID, OnLoadComplete);
            }
        }

        // update toggle states
        UpdateToggleStates();

        UpdateLoadingBox();

        base.Update();
    }

    float mPlaneLoadingTimer = 0;
    CanvasGroup mPlaneLoadingCanvas;
    /// <summary>
    /// Example with mPlaneLoadingDispTime 1 and mPlaneLoadingFadeTime 0.5: at timer 0.8 alpha is 1,
    /// at 0.25 alpha is 0.5, and at 0 or below the box is hidden.
    /// </summary>
    void UpdateLoadingBox()
    {
        if (mPlaneLoadingTimer <= 0) {
            if (mLoadingBox.activeSelf) {
                mLoadingBox.SetActive(false);
            }
        } else {
            mPlaneLoadingTimer -= EvTime.deltaUiTime;
            if (!mLoadingBox.activeSelf) {
                mLoadingBox.SetActive(true);
            }
            if (mPlaneLoadingTimer <= mPlaneLoadingFadeTime) {
                mPlaneLoadingCanvas.alpha = mPlaneLoadingTimer / mPlaneLoadingFadeTime;
            } else {
                mPlaneLoadingCanvas.alpha = 1;
            }
        }
    }

    /// <summary>
    /// Ignored while an exit reload is pending or already finished.
    /// </summary>
    public void OnBack()
    {
        if (mMenuExiting > EXITSTATE.ES_NONE) {
            return;
        }
        ExitMenu();
    }

    /// <summary>
    /// Set to the current aircraft on every rebuild, and again whenever an owned aircraft is
    /// selected.
    /// </summary>
    AircraftInfo mOldPlaneInfo;
    // ensures the player always has an aircraft loaded
    void ShowOldPlane()
    {
        // Does nothing when the current aircraft is owned; otherwise it prefers the saved
        // aircraft, then the first owned one in database order.
        if (!game.Profile.HasPurchasable(game.CurAircraftInfo.mUUID)) {
            // current plane is not available, do we own the saved one?
            if (game.Profile.HasPurchasable(mOldPlaneInfo.mUUID)) {
                // start the reload and lock the screen with the loading UI
                LoadAndExit(mOldPlaneInfo);
            } else {
                // find an owned plane
                for (int i = 0; i < mAircraftInfoList.GetNumItems(); i++) {
                    var ai = mAircraftInfoList.GetItem(i);
                    if (game.Profile.HasPurchasable(ai.mUUID)) {
                        // start the reload and lock the screen with the loading UI
                        LoadAndExit(ai);
                        break;
                    }
                }
            }
        }
    }

    void LoadAndExit(AircraftInfo ai)
    {
        // The state is set before the load, so OnLoadComplete can promote it to ES_READYTOEXIT.
        mMenuExiting = EXITSTATE.ES_LOADINGPLANE;
        game.CurAircraftInfo = ai;
        game.DestroyHangarAircraft();
        game.LoadHangarAircraftAsync(game.CurAircraftInfo.mUUID, OnLoadComplete);
    }

    /// <summary>
    /// Saves, then replaces this menu based on mission type: scramble goes to MenuScramble, free
    /// flight to MenuMain, and any other type to MenuMissions.
    /// </summary>
    void ExitMenu()
    {
        game.SaveProfile(true);
        MenuManager.Instance.Pop();
        if (game.CurMissionInfo.mType == MissionInfo.MissionType.SCRAMBLE) {
            MenuManager.Instance.Push("MenuScramble");
        } else if (game.CurMissionInfo.mType == MissionInfo.MissionType.FREEFLIGHT) {
            MenuManager.Instance.Push("MenuMain");
        } else {
            MenuManager.Instance.Push("MenuMissions");
        }
    }

    public void OnItemVisible(int childId)
    {
        // childId is read as 1-based, so child 1 maps to mButtons[0].
        mButtons[childId-1].Refresh();
    }

    /// <summary>
    /// Only mission aircraft with a purchasable entry count. A price of 0 in a currency never
    /// counts as affordable in that currency: with silver price 0, gold price 50 and 40 gold owned,
    /// the aircraft does not count.
    /// </summary>
    bool AnyPlanesAvailToPlay()
    {
        bool anyOwned = false;
        bool anyCanAfford = false;
        bool anyCanBuyGold = false;
        var planeIds = mMissionPlaneInfoList.GetPlanesInMission(game.CurMissionInfo.mUUID);
        for (int i = 0; i < mAircraftInfoList.GetNumItems(); i++) {
            var ai = mAircraftInfoList.GetItem(i);
            if (!planeIds.Contains(ai.mUUID)) {
                continue;
            }
            PurchasablesInfo pi = mPurchasableInfoList.FindItemByUuid(ai.mUUID);
            if (pi == null) {
                continue;
            }
            if (game.Profile.HasPurchasable(ai.mUUID)) {
                anyOwned = true;
            } else if (game.Profile.GetSilver() >= pi.mSilver && pi.mSilver > 0) {
                anyCanAfford = true;
            } else if (game.Profile.GetGold() >= pi.mGold && pi.mGold > 0) {
                anyCanBuyGold = true;
            }
        }
        if (!anyOwned && !anyCanAfford && !anyCanBuyGold) {
            return false;
        } else {
            return true;
        }
    }

    bool mPendingButtonSetup = false;
    /// <summary>
    /// Two passes use the same filter. The first counts items and finds the current aircraft and
    /// the last owned one. After a frame the layout is set, and the second pass creates the items,
    /// yielding every 4 items.
    /// </summary>
    IEnumerator<YieldInstruction> SetupButtons2()
    {
        bool curPlaneFound = false;
        int numPlanes = 0;
        int bestOwnedId = 0;
        var planeIds = mMissionPlaneInfoList.GetPlanesInMission(game.CurMissionInfo.mUUID);
        for (int i = 0; i < mAircraftInfoList.GetNumItems(); i++) {
            var ai = mAircraftInfoList.GetItem(i);
            if (!planeIds.Contains(ai.mUUID)) {
                continue;
            }
            PurchasablesInfo pi = mPurchasableInfoList.FindItemByUuid(ai.mUUID);
            if (pi == null) {
                continue;
            }
            if (ai.mUUID == game.CurAircraftInfo.mUUID) {
                curPlaneFound = true;
            }
            if (game.Profile.HasPurchasable(ai.mUUID)) {
                // Position among the filtered aircraft (the same index the item later gets in
                // mButtons) of the last owned one; stays 0 when none is owned.
                bestOwnedId = numPlanes;
            }
            ++numPlanes;
        }
        if (!curPlaneFound) {
            // The current aircraft has no item in this mission, so its hangar model is removed.
            game.DestroyHangarAircraft();
        }
        // Reset so the second pass can record whether the current aircraft got an item.
        curPlaneFound = false;
        yield return null; // must have a frame in here so layout can be updated

        // calc number of pages
        int maxPages = numPlanes - 4;
        if (maxPages < 0) {
            maxPages = 0;
        }
        mScrollRect2.mNumPages = maxPages;

        // Example with 3 planes: 930 < 1280, so left padding becomes (1280-930)/2=175, scrolling
        // is off and the content returns to x 0. With 5 planes (1550), padding is 10 and scrolling
        // is on.
        if (numPlanes * mPlaneWidth < mScreenWidth) {
            // everything fits on the page
            mScrollRect2.SnapToPage(0);
            mLayoutGroup.padding.left = (mScreenWidth - (numPlanes * mPlaneWidth)) / 2;
            mScrollRect2.enabled = false;
            mContentRect.anchoredPosition = new Vector2(0, mContentRect.anchoredPosition.y);
        } else {
            mLayoutGroup.padding.left = 10;
            mScrollRect2.enabled = true;
        }
        
        numPlanes = 0;
        for (int i = 0; i < mAircraftInfoList.GetNumItems(); i++) {
            var ai = mAircraftInfoList.GetItem(i);
            if (!planeIds.Contains(ai.mUUID)) {
                continue;
            }
            PurchasablesInfo pi = mPurchasableInfoList.FindItemByUuid(ai.mUUID);
            if (pi == null) {
                continue;
            }

            var uab = Instantiate(mAircraftItemPrefab);
            mButtons.Add(uab);
            uab.transform.SetParent(mContent, false);
            uab.SetToggleGroup(mToggleGroup);
            uab.AddListener(OnValueChanged);
            uab.SetThumbnail(GetThumb(ai.mThumbName));
            uab.SetName(ai.mName);
            uab.SetDesc(ai.mDescription);
            // Stores the database index i, not the strip position; OnValueChanged passes mId to
            // GetItem.
            uab.SetId(i);
            uab.SetStats(ai.mStatSpeed, ai.mStatArmor, ai.mStatHandling, ai.mStatA2A, ai.mStatA2G);
            uab.mUUID = ai.mUUID;
            uab.SetOwned(game.Profile.HasPurchasable(ai.mUUID));
            uab.SetAircraftBackground(ai.mAircraftType);
            if (ai == game.CurAircraftInfo) {
                // disable click sound
                var acGroup = uab.GetComponent<eV.Audio.EvUiAudioPlayer>();
                var origVol = acGroup.mVolume;
                acGroup.mVolume = 0;
                curPlaneFound = true;
                uab.SetSelected(true);
                // Snaps by strip position numPlanes, which skips aircraft filtered out above.
                mScrollRect2.SnapToPage(numPlanes);
                acGroup.mVolume = origVol;
            } else {
                uab.SetSelected(false);
            }


            // Count num items available
            int numItems = 0;
            int numOwned = 0;
            bool newItems = false;
            for (int j = 0; j < mPurchasableInfoList.GetNumItems(); j++) {
                var pci = mPurchasableInfoList.GetItem(j);
                if (pci.mParentUUID == ai.mUUID) {
                    ++numItems;
                    var pc = game.Profile.GetPurchasable(pci.mUUID);
                    if (pc != null) {
                        ++numOwned;
                        if (!pc.seen) {
                            newItems = true;
                        }
                    }
                }
            }

            uab.SetStars(numOwned, numItems);
            uab.SetSeen(!newItems);

            ++numPlanes;
            // Spreads item creation over frames, 4 items at a time.
            if (numPlanes % 4 == 0) {
                yield return null; // keep it responsive
            }
        }

        // recache positions since userscrollrect changes them
        mScrollRect2.CacheChildObjects();

        // When the current aircraft got no item, the last owned one, or the first item, is
        // selected instead.
        if (!curPlaneFound && mButtons.Count > 0) {
            // disable click sound
            var acGroup = mButtons[bestOwnedId].GetComponent<eV.Audio.EvUiAudioPlayer>();
            var origVol = acGroup.mVolume;
            acGroup.mVolume = 0;
            if (mButtons.Count > 0) {
                mButtons[bestOwnedId].SetSelected(true);
            }
            mScrollRect2.SnapToPage(bestOwnedId);
            acGroup.mVolume = origVol;
        }

        UpdateBuyFlyButton(game.CurAircraftInfo.mUUID);

        // post snap to make sure indicators are correct
        yield return null;
    }


    public void ShowNoPlayWarning(bool flag)
    {
        mGoNoPlayWarning.SetActive(flag);
    }

    /// <summary>
    /// On failure only the error object shows. On success the model is shown, SetupPlaneFeatures
    /// applies engine and lock state, and a pending exit reload is promoted so Update exits.
    /// </summary>
    public void OnLoadComplete(bool success)
    {
        mLoadingBox.SetActive(false);
        if (!success) {
            mGoError.SetActive(true);
            return;
        }
        mPlaneHasLoaded = true;
        game.ShowHangarAircraftLoaded();
        SetupPlaneFeatures();

        if (mMenuExiting == EXITSTATE.ES_LOADINGPLANE) {
            mMenuExiting = EXITSTATE.ES_READYTOEXIT;
        }
    }

    /// <summary>
    /// Takes the first active toggle as the selection. If it has the same id as before, it returns
    /// without reloading. If the hangar already holds that aircraft, only the buttons and stats
    /// update.
    /// </summary>
    public void OnValueChanged(bool f)
    {
        int prevId = -1;

        mGoError.SetActive(false);
        if (mCurrentSelection != null)
        {
            prevId = mCurrentSelection.mId;
        }

        foreach (Toggle toggle in mToggleGroup.ActiveToggles())
        {
            mCurrentSelection = toggle.gameObject.GetComponent<UiAircraftItem>();
            break;
        }
        if (prevId == mCurrentSelection.mId) {
            return;
        }

        // set the planeinfo
        game.CurAircraftInfo = mAircraftInfoList.GetItem(mCurrentSelection.mId);
        UpdateBuyFlyButton(game.CurAircraftInfo.mUUID);
        UpdateStatsPanel(game.CurAircraftInfo);
        if (game.GetHangarAircraftUuid() == game.CurAircraftInfo.mUUID) {
            mPlaneHasLoaded = true;
            return;
        }
        // The old model is removed now; the new one loads after the countdown.
        game.DestroyHangarAircraft();
        if (game.Profile.HasPurchasable(game.CurAircraftInfo.mUUID)) {
            // plane is owned
            mOldPlaneInfo = game.CurAircraftInfo;
        }
        mRequestPlaneLoad = 2; // wait some frames for scene to clean up before loading.
        mPlaneLoadingTimer = mPlaneLoadingDispTime;
        // Shows the box immediately only while no aircraft has loaded yet; otherwise
        // UpdateLoadingBox shows it on the next frame from the timer.
        if (!mPlaneHasLoaded) {
            mLoadingBox.SetActive(true);
        }
    }

    /// <summary>
    /// Any positive gold price takes precedence and is shown in the GOLD2 style; otherwise the
    /// silver price is shown.
    /// </summary>
    void UpdateBuyFlyButton(uint uuid)
    {
        bool hasPlane = game.Profile.HasPurchasable(uuid);
        if (hasPlane) {
            mBtnFly.gameObject.SetActive(true);
            mBtnBuy.gameObject.SetActive(false);
            if (mCurrentSelection != null) {
                mCurrentSelection.SetOwned(hasPlane);
            }
        } else {
            var pi = mPurchasableInfoList.FindItemByUuid(uuid);
            mBtnFly.gameObject.SetActive(false);
            mBtnBuy.gameObject.SetActive(true);

            mImgGold.SetActive(false);
            mImgSilver.SetActive(false);

            if (pi.mGold > 0) {
                mLblBuyInfo.SetText("<style=\"GOLD2\">" + pi.mGold.ToStrCommas() + "</style>");
                mImgGold.SetActive(true);
            } else {
                mLblBuyInfo.SetText(pi.mSilver.ToStrCommas());
                mImgSilver.SetActive(true);
            }
        }
    }

    public void OnSelect()
    {
        // Going on to upgrades waits until an aircraft has loaded.
        if (!mPlaneHasLoaded) {
            return;
        }
        game.SaveProfile(true);
        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuUpgrades");
    }

    public void OnPurchase()
    {
        MenuRoot menu;
        int requiredAmt;
        // requiredAmt carries the shortfall. SUCCESS and any result not listed take the purchase
        // path.
        var result = game.TryPurchaseItem(game.CurAircraftInfo.mUUID, out requiredAmt);
        switch (result) {
            case GameLogic.PURCHASE_RESULT.SHORT_SILVER:
                menu = MenuManager.Instance.Push("MenuDialogNotification");
                var mPurchaseLockedItem= (MenuDialogNotification)menu.Menu;
                mPurchaseLockedItem.SetText("You need <b><color=white><size=24>" + requiredAmt.ToStrCommas() + "</size></color></b> more silver.  Complete more mission objectives or play scramble mode to earn silver. " +
                "\n\n Rank up to earn even more!");
                mPurchaseLockedItem.SetButtonText("Scramble");
                mPurchaseLockedItem.SetNextMenu("MenuScramble");
                break;
            case GameLogic.PURCHASE_RESULT.SHORT_GOLD:
                menu = MenuManager.Instance.Push("MenuBuyGold");
                var mp = (MenuBuyGold)menu.Menu;
                mp.SetText("You need <b><#FAE646FF><size=24>" + requiredAmt.ToStrCommas() + "</size></color></b> more gold. " +
                "\n\n Buy some now!");
                break;
            case GameLogic.PURCHASE_RESULT.SUCCESS:
            default:
                // Marks the item bought, fades the hangar lock, starts the engine, reports the
                // purchase to GameServices and fires mOnPurchaseSuccess.
                mCurrentSelection.Purchased();
                StatManager.Instance.CheckForAchievements();
                game.FadeHangarLocked();
                GameServices.Instance.StoreBuyPlane(
                    game.CurAircraftInfo.mUUID,
                    game.CurAircraftInfo.mName,
                    game.Profile.GetSilver(),
                    game.Profile.GetGold(),
                    game.Profile.CalcTotalStars()
                );
                game.HangarAircraft.EngineOn(true, true);
                if (mOnPurchaseSuccess != null) {
                    mOnPurchaseSuccess.Invoke();
                }
                break;
        }
        // Runs for every outcome so the buttons match the new ownership.
        UpdateBuyFlyButton(game.CurAircraftInfo.mUUID);
    }

    public void OnUpgrade()
    {
        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuUpgrades");
    }

    /// <summary>
    /// Items are disabled while the strip is dragged so a drag does not change the selection.
    /// </summary>
    void UpdateToggleStates()
    {
        if (mScrollRect2.IsDragging()) {
            if (!mWasDragging) {
                foreach (UiAircraftItem uia in mButtons) {
                    uia.SetEnable(false);
                }
                mWasDragging = true;
            }
        } else {
            if (mWasDragging) {
                foreach (UiAircraftItem uia in mButtons) {
                    uia.SetEnable(true);
                }
                mWasDragging = false;
            }
        }
    }

    /// <summary>
    /// Does nothing without a hangar aircraft. Owned aircraft run their engine with the lock
    /// hidden; unowned ones have the engine off and the lock shown; then the orbit camera is
    /// fitted.
    /// </summary>
    void SetupPlaneFeatures()
    {
        if (game.HangarAircraft == null) {
            return;
        }
        Debug.Log("NEW AIRCRAFT LOADED" + game.HangarAircraft.name + "\n");

        bool hasPlane = game.Profile.HasPurchasable(game.CurAircraftInfo.mUUID);
        if (hasPlane) {
            game.HangarAircraft.EngineOn(true, false);
            game.ShowHangarLocked(false);
        } else {
            game.HangarAircraft.EngineOn(false, false);
            game.ShowHangarLocked(true);
        } 

        UpdateOrbitCamRadius();
    }

    void UpdateStatsPanel(AircraftInfo a)
    {
        // Stats are divided by 10, so a stat of 7 gives a meter target of 0.7.
        mSpeed.Target = a.mStatSpeed / 10.0f;
        mHandling.Target = a.mStatHandling / 10.0f;
        mAtoA.Target = a.mStatA2A / 10.0f;
        mAtoG.Target = a.mStatA2G / 10.0f;
        mArmor.Target = a.mStatArmor / 10.0f;
    }
}
