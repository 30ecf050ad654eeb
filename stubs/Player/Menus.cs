// The player's stand-in for the menus a scene holds: each menu under a root named as it is
// pushed (MenuManager finds it by that name), with the pieces its code looks up: the list-item
// prefabs it fills, arrays as long as the code indexes them, scroll rects with their content and
// page counts, dialogs hidden until shown, and buttons wired to the handlers as a scene wires them.
using System;
using System.Linq;
using eV;
using eV.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Sets up, in code, the menus a scene would hold. Build first calls Layouts, which registers a
/// setup step for each menu and list-item type with Wiring. Build then creates, for each entry of
/// All, a root carrying MenuRoot and a child named after the class. That child holds a Canvas, a
/// CanvasGroup and the menu component, plus a TopBar for the names in TopBarMenus, and is left
/// inactive. The pieces below create the named children, hidden dialogs, index-numbered rows and
/// wired controls that those setup steps fill the menu fields with.
/// </summary>
public static class Menus
{
    /// <summary>Every menu of the game, by the name it is pushed under, and its class.</summary>
    public static readonly (string name, Type type)[] All =
    {
        ("MenuDataDownload", typeof(MenuDataDownload)), ("MenuAppLoading", typeof(MenuAppLoading)),
        ("MenuMain", typeof(MenuMain)), ("MenuDailyReward", typeof(MenuDailyRewards)),
        ("MenuMissions", typeof(MenuMissions)), ("MenuMissionObjectives", typeof(MenuMissionObjectives)),
        ("MenuAircraftSelect", typeof(MenuAircraftSelect)), ("MenuUpgrades", typeof(MenuUpgrades)),
        ("MenuControlStyle", typeof(MenuControlStyle)), ("MenuLoadMission", typeof(MenuLoadMission)),
        ("MenuPreMission", typeof(MenuPreMission)), ("MenuGameRunning", typeof(MenuGameRunning)),
        ("MenuPause", typeof(MenuPause)), ("MenuFail", typeof(MenuFail)),
        ("MenuMissionResults", typeof(MenuMissionResults)), ("MenuMissionCleanup", typeof(MenuMissionCleanup)),
        ("MenuRankUp", typeof(MenuRankUp)), ("MenuScramble", typeof(MenuScramble)),
        ("MenuScrambleObjectives", typeof(MenuScrambleObjectives)), ("MenuScrambleResults", typeof(MenuScrambleResults)),
        ("MenuScrambleAward", typeof(MenuScrambleAward)), ("MenuStore", typeof(MenuStore)),
        ("MenuBuyGold", typeof(MenuBuyGold)), ("MenuUpSell", typeof(MenuUpSell)),
        ("MenuSupplyDrop", typeof(MenuSupplyDrop)), ("MenuAds", typeof(MenuAds)),
        ("MenuAchievementAward", typeof(MenuAchievementAward)), ("MenuMedals", typeof(MenuMedals)),
        ("MenuOptions", typeof(MenuOptions)), ("MenuSyncDatabases", typeof(MenuSyncDatabases)),
        ("MenuSyncProfConfirm", typeof(MenuSyncProfConfirm)), ("MenuDialogNotification", typeof(MenuDialogNotification)),
        ("MenuFacebook", typeof(MenuFacebook)), ("MenuRateUs", typeof(MenuRateUs)), ("MenuHangar", typeof(MenuHangar)),
        ("MenuTest", typeof(MenuTest)),
    };

    /// <summary>Menus that show the top bar with the profile's money and rank.</summary>
    static readonly string[] TopBarMenus =
    {
        "MenuMain", "MenuMissions", "MenuMissionObjectives", "MenuAircraftSelect", "MenuUpgrades", "MenuStore",
        "MenuBuyGold", "MenuSupplyDrop", "MenuMedals", "MenuOptions", "MenuScramble",
    };

    /// <summary>Lays out every menu, closed, under the UI canvas.</summary>
    public static void Build(Transform ui)
    {
        Layouts();
        foreach (var (name, type) in All)
        {
            var root = Wiring.Child(ui, name, typeof(RectTransform), typeof(MenuRoot));
            var menu = Wiring.Child(root.transform, type.Name, typeof(RectTransform), typeof(Canvas), typeof(CanvasGroup), type);
            if (TopBarMenus.Contains(name)) Wiring.Child(menu.transform, "TopBar", typeof(RectTransform), typeof(MenuTopBar));
            menu.SetActive(false);
        }
    }

    /// <summary>What each menu's scene sets up, by type.</summary>
    static void Layouts()
    {
        // The rank badges (GameLogic holds them for the top bar and the rank-up screen), one a rank.
        Wiring.Layout<GameLogic>(g => { if (g.mRankSprites.Length == 0) g.mRankSprites = Blanks("Rank", RanksInfoList.CreateFromResource("Databases/Ranks").GetNumItems()); });
        // StatManager (which the purchases and the medals rely on) reads GameLogic and PlayerStat
        // from its own object, so the scene holds it on the GameLogic object.
        Wiring.Layout<StatManager>(s =>
        {
            GameLogic game = s.transform.root.GetComponentInChildren<GameLogic>(true);
            if (game == null || game.gameObject == s.gameObject) return;
            Object.DestroyImmediate(s);
            if (game.GetComponent<StatManager>() == null) game.gameObject.AddComponent<StatManager>();
        });
        Wiring.Layout<TickerText>(t => Own<TextMeshProUGUI>(t));
        Wiring.Layout<MenuTopBar>(b =>
        {
            b.mTxtSilverTicker = Text(b, "TxtSilver").gameObject.AddComponent<TickerText>();
            b.mTxtGoldTicker = Text(b, "TxtGold").gameObject.AddComponent<TickerText>();
            MenuBase menu = b.GetComponentsInParent<MenuBase>(true).First();
            b.mBtnBack = Button(b, "BtnBack", menu, new[] { "OnBack", "OnExitButton", "OnOK" }.First(h => menu.GetType().GetMethod(h) != null)).gameObject;
            b.mBtnOptions = Button(b, "BtnOptions", b, "OnOptions").gameObject;
            b.mBtnStore = Button(b, "BtnStore", b, "OnStore").gameObject;
            Button(b, "BtnGold", b, "OnGold");
            Button(b, "BtnSupplyDrop", b, "OnSupplyDrop");
        });
        Wiring.Layout<MenuMain>(m =>
        {
            m.mExitConfirmationBox = Hidden(m, "ExitConfirmationBox");
            Button(m.mExitConfirmationBox, "BtnExit", m, "OnExit");
            Button(m.mExitConfirmationBox, "BtnCancelExit", m, "OnCancelExit");
            Button(m, "BtnMissions", m, "OnMissions");
            Button(m, "BtnScramble", m, "OnScramble");
            Button(m, "BtnFreeFlight", m, "OnFreeFlight");
            Button(m, "BtnMedals", m, "OnMedals");
            // Buttons the menu no longer uses.
            m.mBtnInterstitial = Hidden(m, "BtnInterstitial", typeof(Button)).GetComponent<Button>();
            m.mBtnRewards = Hidden(m, "BtnRewards", typeof(Button)).GetComponent<Button>();
        });

        Wiring.Layout<MenuDailyRewards>(m =>
        {
            // The five days' rewards (the code's own fallback values); the fifth is gold.
            m.mRewardValues = new[] { 100, 200, 300, 400, 250 };
            m.mDailyReward = Item<UiDailyRewardItem>("DailyReward");
            m.mDailyRewardToday = Item<UiDailyRewardItem>("DailyRewardToday");
            m.mDailyRewardFinal = Item<UiDailyRewardItem>("DailyRewardFinal");
            m.mBtnClaimReward = Button(m, "BtnClaimReward", m, "OnOk").gameObject;
        });
        Wiring.Layout<UiDailyRewardItem>(i => i.mTicker = (i.mTxtReward = Text(i, "TxtReward")).gameObject.AddComponent<TickerText>());

        Wiring.Layout<MenuMissions>(m =>
        {
            m.mHelpDialog = Help(m);
            m.mRegionDotPrefab = Wiring.Prefab("RegionDot", typeof(Image), typeof(Button));
            m.mMissionItemPrefab = Item<UiMissionItem>("MissionItem", typeof(Toggle));
            m.mMissionSpecialPrefab = Item<UiMissionItem>("MissionSpecial", typeof(Toggle));
            m.mMissionGoldPrefab = Item<UiMissionItem>("MissionGold", typeof(Toggle));
            m.mMissionComingSoonPrefab = Item<UiMissionItem>("MissionComingSoon", typeof(Toggle));
            m.mMissionLockedPrefab = Item<UiMissionItem>("MissionLocked", typeof(Toggle));
            m.mDummySpacerPrefab = Wiring.Prefab("Spacer");
            int missions = MissionInfoList.CreateFromResource("Databases/Missions").mItems.Count(mi => mi.mEnabled
                && mi.mType != MissionInfo.MissionType.SCRAMBLE && mi.mType != MissionInfo.MissionType.FREEFLIGHT);
            // One region a page: each region has five missions.
            m.mScrollRect = m.mScrollRect2 = Scroll(m, 5, (missions + 4) / 5 - 1, out RectTransform content);
            m.mContent = content;
            m.mConfirmationBox = Hidden(m, "ConfirmationBox").AddComponent<ConfirmationBox>().gameObject;
            m.mLoadingBox = Hidden(m, "LoadingBox");
            m.mErrorBox = Hidden(m, "ErrorBox");
            m.mNewRegion = Hidden(m, "NewRegion");
            m.mBtnPrev = Button(m, "BtnPrev", m, "PreviousMissions");
            m.mBtnNext = Button(m, "BtnNext", m, "NextMissions");
        });
        Wiring.Layout<UiMissionItem>(i =>
        {
            i.mImgStar = Row<Image>(i, "ImgStar", Constants.NUM_OBJECTIVES);
            i.mLockedPurchaseButton = Button(i, "BtnBuyMission", i, "OnBuyMission").gameObject;
            i.mLockedPurchaseButton.SetActive(false);
            // The lock overlay's label stands in for its lock art.
            Text(i.mLocked = Hidden(i, "Locked", typeof(CanvasGroup)), "TxtLocked").text = "Locked";
            // Buying the mission fades the lock out and then hides it.
            DG.Tweening.DOTweenAnimation open = i.mLockedOpeningAnim = i.mLocked.AddComponent<DG.Tweening.DOTweenAnimation>();
            open.animationType = DG.Tweening.DOTweenAnimation.AnimationType.Fade;
            open.endValueFloat = 0f;
            open.duration = 0.5f;
            open.autoPlay = false;
            (open.onComplete ??= new UnityEngine.Events.UnityEvent()).AddPersistentCall(i.mLocked, "SetActive", false);
        });

        Wiring.Layout<MenuMissionObjectives>(m =>
        {
            m.mStars = Row<Image>(m, "Star", Constants.NUM_OBJECTIVES);
            m.mObjectives = Row<TextMeshProUGUI>(m, "Objective", Constants.NUM_OBJECTIVES);
            m.mRewards = Row<TickerText>(m, "Reward", Constants.NUM_OBJECTIVES);
            m.mBtnBonus = Button(m, "BtnBonus", m, "OnWatchVideo");
            Button(m, "BtnAccept", m, "OnAccept");
        });

        Wiring.Layout<MenuAircraftSelect>(m =>
        {
            m.mAircraftItemPrefab = Item<UiAircraftItem>("AircraftItem", typeof(Toggle), typeof(EvUiAudioPlayer));
            m.mScrollRect = m.mScrollRect2 = Scroll(m, 1, 0, out RectTransform content);
            m.mContent = content;
            m.mLayoutGroup = content.gameObject.AddComponent<HorizontalLayoutGroup>();
            m.mLoadingBox = Hidden(m, "LoadingBox", typeof(CanvasGroup));
            m.mGoError = Hidden(m, "GoError");
            m.mGoLoading = Hidden(m, "GoLoading");
            m.mLoadingSlider = Wiring.Child(m.mGoLoading.transform, "LoadingSlider", typeof(Slider)).GetComponent<Slider>();
            m.mBtnFly = Button(m, "BtnFly", m, "OnSelect");
            m.mBtnBuy = Button(m, "BtnBuy", m, "OnPurchase");
            m.mBtnUpgrade = Button(m, "BtnUpgrade", m, "OnUpgrade");
        });
        Wiring.Layout<UiAircraftItem>(i => i.mSpriteFlags = Blanks("Flag", AircraftInfoList.CreateFromResource("Databases/Aircraft").mItems.Max(a => a.mAircraftType) + 1));

        Wiring.Layout<MenuUpgrades>(m =>
        {
            m.mScrollRect2 = Scroll(m, 1, 0, out RectTransform content);
            m.mContent = content;
            m.mUiUpgradeEngine = Upgrade(m, "UpgradeEngine", "OnEngines");
            m.mUiUpgradeArmor = Upgrade(m, "UpgradeArmor", "OnArmor");
            m.mUiUpgradeGuns = Upgrade(m, "UpgradeGuns", "OnGuns");
            m.mUiUpgradeBombs = Upgrade(m, "UpgradeBombs", "OnBombs");
            m.mUiUpgradeRockets = Upgrade(m, "UpgradeRockets", "OnRockets");
            m.mUiUpgradeTorpedos = Upgrade(m, "UpgradeTorpedos", "OnTorpedos");
            m.mUiUpgradeDepthCharges = Upgrade(m, "UpgradeDepthCharges", "OnDepthCharges");
            m.mUiUpgradeCamera = Upgrade(m, "UpgradeCamera", "OnCameras");
            m.mUiUpgradeRadar = Upgrade(m, "UpgradeRadar", "OnSpecial1");
            m.mUiUpgradeRadio = Upgrade(m, "UpgradeRadio", "OnSpecial2");
            m.mBtnFly = Button(m, "BtnFly", m, "OnFly").gameObject;
            m.mBtnLocked = Button(m, "BtnLocked", m, "OnLocked").gameObject;
            m.mTxtLocked = Text(m.mBtnLocked, "TxtLocked");
            GameObject group = Hidden(m, "ConfirmGroup");
            m.mConfirmGroup = group;
            m.mConfirmBoxCur = Wiring.Child(group.transform, "ConfirmBoxCur", typeof(ConfirmationBox)).GetComponent<ConfirmationBox>();
            m.mConfirmBoxNext = Wiring.Child(group.transform, "ConfirmBoxNext", typeof(ConfirmationBox)).GetComponent<ConfirmationBox>();
            // The next part's prices, each with its buy button.
            ConfirmationBox next = m.mConfirmBoxNext;
            next.mPriceSilverAmt = Text(next.mGrpSilver = Wiring.Child(next.transform, "GrpSilver"), "PriceSilverAmt");
            next.mPriceGoldAmt = Text(next.mGrpGold = Wiring.Child(next.transform, "GrpGold"), "PriceGoldAmt");
            Button(next.mGrpSilver, "BtnBuySilver", m, "OnConfirmPurchaseSilver");
            Button(next.mGrpGold, "BtnBuyGold", m, "OnConfirmPurchaseGold");
            m.mUpgradePlus = Wiring.Child(group.transform, "UpgradePlus");
            m.mBtnCurrentItemClose = Button(group, "BtnCurrentItemClose", m, "OnPurchaseBack").gameObject;
            Button(group, "BtnPurchaseBack", m, "OnPurchaseBack");
        });
        Wiring.Layout<UiUpgradeButton>(b =>
        {
            const int stars = 5;
            b.mStarSlots = Row<Transform>(b, "StarSlot", stars).Select(t => t.gameObject).ToArray();
            b.mStarsUnseen = Row<Transform>(b, "StarUnseen", stars).Select(t => t.gameObject).ToArray();
            b.mStarsOwned = Row<Image>(b, "StarOwned", stars);
            b.mStarsOpened = Row<Image>(b, "StarOpened", stars);
        });

        Wiring.Layout<MenuStore>(m =>
        {
            m.mStoreItemPrefab = Item<StoreItem>("StoreItem");
            m.mScrollRect2 = Scroll(m, 1, 0, out RectTransform content);
            m.mContentRoot = content;
        });
        // A store card's first child holds an icon for each package, named as its resource, hidden
        // until its package is shown; the same for a gold pack's card (category 1).
        Wiring.Layout<StoreItem>(s => Icons(s, (int)eCategoryType.STORE_PACKAGE));
        Wiring.Layout<MenuBuyGold>(m =>
        {
            m.mPIPrefab = Item<UIPurchaseItem>("PurchaseItem");
            m.mScrollRect2 = Scroll(m, 1, 2, out RectTransform content);
            m.mContentRoot = content;
            m.mExitButton = Button(m, "ExitButton", m, "OnOK");
        });
        Wiring.Layout<UIPurchaseItem>(p => Icons(p, 1));
        Wiring.Layout<MenuUpSell>(m =>
        {
            Button(m, "BtnBack", m, "OnBack");
            m.mBuyButton = Button(m, "BuyButton", m, "OnBuyProduct").gameObject;
            m.mPurchOverlay = Hidden(m, "PurchOverlay");
        });

        Wiring.Layout<MenuSupplyDrop>(m =>
        {
            m.mLostGo = Row<UiSupplyDropItem>(m, "Lost", 3);
            m.mWinGo = Row<UiSupplyDropItem>(m, "Win", 3);
            foreach (UiSupplyDropItem i in m.mLostGo) Text(i, "TxtHeading").text = "Missed";
            foreach (UiSupplyDropItem i in m.mWinGo) Text(i, "TxtHeading").text = "Your prize";
            m.mBtnRequestDrop = Button(m, "BtnRequestDrop", m, "RequestDrop").gameObject;
            m.mBtnCollect = Button(m, "BtnCollect", m, "OnCollect").gameObject;
            m.mBtnGetMoreDrops = Button(m, "BtnGetMoreDrops", m, "GetMoreSupplyDrops").gameObject;
            m.mTxtNumDrops = Text(m, "TxtNumDrops");
            m.mGroupCrateButtons = Hidden(m, "GroupCrateButtons");
            Button(m.mGroupCrateButtons, "BtnCrate1", m, "OnDrop1");
            Button(m.mGroupCrateButtons, "BtnCrate2", m, "OnDrop2");
            Button(m.mGroupCrateButtons, "BtnCrate3", m, "OnDrop3");
            // The buy-more dialog: a title, a price and a buy button for each drop pack.
            GameObject drops = m.mGroupDrops = Hidden(m, "GroupDrops");
            PurchasablesInfo[] packs = PurchasablesInfoList.CreateFromResource("Databases/Purchasable").mItems
                .Where(p => p.mCategory == (int)ePurchasableCategories.SUPPLY_DROP_PACKS).OrderBy(p => p.mSortOrder).ToArray();
            m.mTxtBronzeTitle = Text(drops, "TxtBronzeTitle");
            m.mTxtBronzePrice = Text(drops, "TxtBronzePrice");
            m.mTxtSilverTitle = Text(drops, "TxtSilverTitle");
            m.mTxtSilverPrice = Text(drops, "TxtSilverPrice");
            m.mTxtGoldTitle = Text(drops, "TxtGoldTitle");
            m.mTxtGoldPrice = Text(drops, "TxtGoldPrice");
            foreach (PurchasablesInfo pack in packs) Button(drops, "BtnBuy" + pack.mShortName.Replace(" ", ""), m, "BuySupplyDrop", (int)pack.mUUID);
        });
        // The hangar's supply drop set (it stands beside the hangar's child activator): the plane
        // scene with the C-47 and its crate ejectors, the crate scene, the three crates (hidden
        // until launched) and the two cameras the supply drop switches to.
        Wiring.Layout<ChildActivator>(a =>
        {
            if (a.name != "HangarChildActivator") return;
            Transform hangar = a.transform.parent;
            GameObject plane = Wiring.Child(Wiring.Child(a.transform, "SupplyDropPlaneScene").transform, "C-47 Skytrain");
            foreach (Transform t in Row<Transform>(plane.transform, "CrateEjector", 3)) { t.name = "CrateEjector"; t.gameObject.SetActive(false); }
            Wiring.Child(a.transform, "SupplyDropCrateScene");
            Transform crates = Wiring.Child(Wiring.Child(hangar, "SupplyCrates").transform, "Crates").transform;
            crates.gameObject.SetActive(false);
            foreach (var (crate, id) in Row<HangarCrateListener>(crates, "Crate", 3).Select((c, i) => (c, i)))
            {
                crate.mCrateId = id;
                crate.mBrokenCrate = Hidden(crate, "BrokenCrate");
            }
            Wiring.Child(hangar, "CamSupplyPlane", typeof(Camera), typeof(CameraHelper));
            Wiring.Child(hangar, "CamSupplyDrop", typeof(Camera), typeof(CameraHelper));
        });
        Wiring.Layout<UiSupplyDropItem>(i =>
        {
            i.mTxtSilver = Text(i, "TxtSilver");
            i.mTxtSilver.gameObject.AddComponent<TickerText>();
            i.mStarSlots = Row<Transform>(i, "StarSlot", 5).Select(t => t.gameObject).ToList();
            i.mStarsOwned = Row<Transform>(i, "StarOwned", 5).Select(t => t.gameObject).ToList();
        });

        Wiring.Layout<MenuMedals>(m =>
        {
            m.mItemPrefab = Item<UiMedalItem>("MedalItem");
            m.mScrollRect2 = Scroll(m, 1, 0, out RectTransform content);
            m.mContentRoot = content;
        });
        Wiring.Layout<UiMedalItem>(i =>
        {
            Wiring.Child(i.transform, "BtnMedal", typeof(Button));
            i.mSelected = Hidden(i, "Selected");
            Text(i.mLocked = Wiring.Child(i.transform, "Locked"), "TxtLocked").text = "Locked";
        });
        Wiring.Layout<MenuAchievementAward>(m =>
        {
            // The award pop-up shows over whatever is open, hidden until an achievement comes.
            GameObject award = m.mAward = Hidden(m, "Award");
            m.mAchName = Text(award, "AchName");
            m.mRankImage = Wiring.Child(award.transform, "RankImage", typeof(Image)).GetComponent<Image>();
            Button(award, "BtnOk", m, "OnAwardComplete");
        });

        Wiring.Layout<MenuOptions>(m =>
        {
            m.mTopBar = m.transform.Find("TopBar").gameObject;
            Button(m, "BtnControls", m, "EnableControlsPanel");
            Button(m, "BtnAudio", m, "EnableAudioPanel");
            Button(m, "BtnGraphics", m, "EnableGraphicsPanel");
            Button(m, "BtnHud", m, "EnableHudPanel");
            Button(m, "BtnAbout", m, "EnableAboutPanel");
            GameObject controls = m.mPanelControls = Wiring.Child(m.transform, "PanelControls");
            m.mPitchSens = Slider(controls, "PitchSens", m, "SetPitchSens");
            m.mRollSens = Slider(controls, "RollSens", m, "SetRollSens");
            m.mTouchSens = Slider(controls, "TouchSens", m, "SetTouchStickSens");
            m.mTglJoystick = Toggle(controls, "TglJoystick", m, "OnJoystick");
            m.mTglJoystickInvertY = Toggle(controls, "TglJoystickInvertY", m, "OnJoystickInvertY");
            m.mTglShowRudder = Toggle(controls, "TglShowRudder", m, "OnShowRudder");
            GameObject audio = m.mPanelAudio = Wiring.Child(m.transform, "PanelAudio");
            m.mMusicVol = Slider(audio, "MusicVol", m, "SetMusicVolume");
            m.mSoundVol = Slider(audio, "SoundVol", m, "SetEffectsVolume");
            m.mEngineVol = Slider(audio, "EngineVol", m, "SetEngineVolume");
            m.mUiVol = Slider(audio, "UiVol", m, "SetUiVolume");
            GameObject graphics = m.mPanelGraphics = Wiring.Child(m.transform, "PanelGraphics");
            m.mTglHDScenery = Toggle(graphics, "TglHDScenery", m, "OnEnableHDScenery");
            m.mTglLimitFrameRate = Toggle(graphics, "TglLimitFrameRate", m, "OnLimitFrameRate");
            GameObject hud = m.mPanelHud = Wiring.Child(m.transform, "PanelHud");
            m.mHudMarginWidth = Slider(hud, "HudMarginWidth", m, "OnHudMarginWidth");
            m.mHudMarginHeight = Slider(hud, "HudMarginHeight", m, "OnHudMarginHeight");
            Button(hud, "BtnHudMarginReset", m, "OnHudMarginReset");
            GameObject about = m.mPanelAbout = Wiring.Child(m.transform, "PanelAbout");
            m.mTxtDevice = Text(about, "TxtDevice");
            Wiring.Child(about.transform, "AppVersion", typeof(TextMeshProUGUI), typeof(DisplayAppVersion));
            m.mBtnRestorePurchases = Button(about, "BtnRestorePurchases", m, "OnRestorePurchases").gameObject;
            Button(about, "BtnCustomerService", m, "OnCheckServiceRequest");
            Button(about, "BtnResync", m, "OnSynchDatabases");
            m.mMiniClose = Button(m, "MiniClose", m, "OnMinClose").gameObject;
        });
        Wiring.Layout<DisplayAppVersion>(d => d.mText = d.GetComponent<TextMeshProUGUI>());

        // The mission run's menus: stars and objectives as many as a mission has.
        Wiring.Layout<MenuMissionResults>(m =>
        {
            m.mStarInitial = Row<Transform>(m, "StarInitial", Constants.NUM_OBJECTIVES).Select(t => t.gameObject).ToArray();
            m.mStarSubsequent = Row<Transform>(m, "StarSubsequent", Constants.NUM_OBJECTIVES).Select(t => t.gameObject).ToArray();
            m.mStarPrevious = Row<Transform>(m, "StarPrevious", Constants.NUM_OBJECTIVES).Select(t => t.gameObject).ToArray();
            m.mObjectives = Row<TextMeshProUGUI>(m, "Objective", Constants.NUM_OBJECTIVES);
            m.mRewards = Row<TickerText>(m, "Reward", Constants.NUM_OBJECTIVES);
            Button(m, "BtnContinue", m, "OnContinue");
            Button(m, "BtnFbShare", m, "OnFbShare");
        });
        Wiring.Layout<MenuScrambleObjectives>(m =>
        {
            m.mStars = Row<Image>(m, "Star", Constants.NUM_OBJECTIVES);
            m.mObjectives = Row<TextMeshProUGUI>(m, "Objective", Constants.NUM_OBJECTIVES);
            m.mRewards = Row<TickerText>(m, "Reward", Constants.NUM_OBJECTIVES);
            m.mBtnIncreaseBonus = Button(m, "BtnIncreaseBonus", m, "OnIncreaseBonus");
            m.mBtnBonus = Button(m, "BtnBonus", m, "OnWatchVideo");
            m.mBtnAccept = Button(m, "BtnAccept", m, "OnAccept").gameObject;
            m.mBtnAcceptWithBonus = Button(m, "BtnAcceptWithBonus", m, "OnAccept").gameObject;
        });
        Wiring.Layout<MenuScrambleResults>(m => Button(m, "BtnBackToBase", m, "OnBackToBase"));
        Wiring.Layout<MenuFail>(m =>
        {
            m.mBtnRestart = Button(m, "BtnRestart", m, "OnRestart").gameObject;
            Button(m, "BtnAbort", m, "OnAbort");
        });
        Wiring.Layout<MenuControlStyle>(m =>
        {
            Button(m, "BtnTilt", m, "OnTilt");
            Button(m, "BtnStick", m, "OnStick");
        });
        Wiring.Layout<MenuPause>(m =>
        {
            Button(m, "BtnResume", m, "OnResume");
            m.mBtnRestart = Button(m, "BtnRestart", m, "OnRestart").gameObject;
            m.mBtnAbort = Button(m, "BtnAbort", m, "OnMenu").gameObject;
            m.mBtnReturnToBase = Button(m, "BtnReturnToBase", m, "OnMenu").gameObject;
            Button(m, "BtnSettings", m, "OnSettings");
            m.mStars = Row<Transform>(m, "Star", Constants.NUM_OBJECTIVES).Select(t => t.gameObject).ToList();
            m.mTxtObjectives = Row<TextMeshProUGUI>(m, "Objective", Constants.NUM_OBJECTIVES).ToList();
        });
        Wiring.Layout<MenuGameRunning>(m =>
        {
            // The hidden debug panel's star toggles: the mission's stars and the bonus one
            // (PlayerStat's five).
            m.mMenuDebug.gameObject.SetActive(false);
            m.mToggleStars = Row<Toggle>(m.mMenuDebug, "ToggleStar", 5);
            // The HUD's controls: held buttons act through their press and release triggers.
            Hold(m.mFireButton, m, "OnFirePrimaryPress", "OnFirePrimaryRelease");
            Hold(m.mBtnCamera, m, "OnCameraPress", "OnCameraRelease");
            Hold(m.mWheelBrakeButton, m, "OnBrakePressed", "OnBrakeReleased");
            m.mHudRudder ??= Wiring.Child(m.transform, "HudRudder");
            Hold(Wiring.Child(m.mHudRudder.transform, "BtnRudderLeft", typeof(Button)).GetComponent<Button>(), m, "OnRudderLPress", "OnRudderLRelease");
            Hold(Wiring.Child(m.mHudRudder.transform, "BtnRudderRight", typeof(Button)).GetComponent<Button>(), m, "OnRudderRPress", "OnRudderRRelease");
            m.mTglHook.onValueChanged.AddPersistentCall(m, "OnArrestorHookToggle");
            m.mTglGear.onValueChanged.AddPersistentCall(m, "OnGearPressed");
            m.mTglFlaps.onValueChanged.AddPersistentCall(m, "OnFlapsToggle");
            m.mHudThrottleSlider.onValueChanged.AddPersistentCall(m, "OnThrottleChanged");
            Button(m, "BtnWeaponSwitch", m, "OnWeaponSwitch");
            Button(m, "BtnPause", m, "OnPause");
            // The HUD's messages: each flash message shows its text, and the objective message
            // shows when a star is won.
            foreach (HudFlashMessage f in new[] { m.mHudFlashMessage, m.mHudFlashWarning, m.mHudFlashScore })
                if (f.mTmpMessage.Length == 0) f.mTmpMessage = new[] { Text(f, "TmpMessage") };
            Wiring.Child(m.transform, "HudObjectiveMessage", typeof(RectTransform), typeof(HudObjectiveMessage));
        });
        Wiring.Layout<MenuScramble>(m =>
        {
            m.mHelpDialog = Help(m);
            m.mScrambleItemPrefab = Item<UiScrambleItem>("ScrambleItem", typeof(Toggle), typeof(UIStarLock));
            m.mScrollRect2 = Scroll(m, 1, 0, out RectTransform content);
            m.mContent = content;
            m.mNoScrambleWarning = Hidden(m, "NoScrambleWarning");
            m.mLoadingBox = Hidden(m, "LoadingBox");
            m.mErrorBox = Hidden(m, "ErrorBox");
            m.mConfirmationBox = Hidden(m, "ConfirmationBox").AddComponent<ConfirmationBox>().gameObject;
        });
        Wiring.Layout<UIStarLock>(l => Text(l.mStarLock = Hidden(l, "StarLock"), "TxtLocked").text = "Locked");

        Wiring.Layout<MenuSyncProfConfirm>(m =>
        {
            Button(m, "BtnUseCloud", m, "OnUseCloud");
            Button(m, "BtnUseLocal", m, "OnUseLocal");
        });
        Wiring.Layout<MenuDialogNotification>(m =>
        {
            m.mTxtButton = Text(Button(m, "BtnOK", m, "OnOK"), "TxtButton");
            Button(m, "BtnCancel", m, "OnCancel");
        });
        Wiring.Layout<MenuAds>(m => Button(m, "BtnOk", m, "OnOk"));
        Wiring.Layout<MenuRankUp>(m =>
        {
            m.mSupplyDropGroup = Hidden(m, "SupplyDropGroup");
            m.mTxtDropsAward = Text(m.mSupplyDropGroup, "TxtDropsAward");
            Button(m, "BtnContinue", m, "OnContinue");
            Button(m, "BtnFbShare", m, "OnFbShare");
        });
        Wiring.Layout<MenuRateUs>(m =>
        {
            Button(m, "BtnRateUs", m, "OnRateUs");
            Button(m, "BtnLater", m, "OnLater");
            Button(m, "BtnNoThanks", m, "OnNoThanks");
        });
    }

    // --- pieces ---

    /// <summary>A list-item prefab with the component (after the others), laid out and wired.</summary>
    static T Item<T>(string name, params Type[] others) where T : Component =>
        Wiring.Prefab(name, others.Append(typeof(T)).ToArray()).GetComponent<T>();

    /// <summary>A help pop-up, hidden until faded in, that its button fades out.</summary>
    static CanvasGroupFader Help(Component menu)
    {
        CanvasGroupFader help = Hidden(menu, "HelpDialog").AddComponent<CanvasGroupFader>();
        Button(help, "BtnCloseHelp", help, "FadeOut");
        return help;
    }

    static T Own<T>(Component c) where T : Component => c.GetComponent<T>() ?? c.gameObject.AddComponent<T>();

    static TextMeshProUGUI Text(Component parent, string name) => Text(parent.gameObject, name);
    static TextMeshProUGUI Text(GameObject parent, string name) =>
        Wiring.Child(parent.transform, name, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();

    static GameObject Hidden(Component parent, string name, params Type[] components)
    {
        GameObject go = Wiring.Child(parent.transform, name, components);
        go.SetActive(false);
        return go;
    }

    /// <summary>Children name1..nameN with the component, in order.</summary>
    static T[] Row<T>(Component parent, string name, int n) where T : Component =>
        Row<T>(parent.transform, name, n);
    static T[] Row<T>(Transform parent, string name, int n) where T : Component =>
        Enumerable.Range(1, n).Select(i => typeof(T) == typeof(Transform) ? Wiring.Child(parent, name + i).GetComponent<T>()
            : Wiring.Child(parent, name + i, typeof(T)).GetComponent<T>()).ToArray();

    /// <summary>
    /// Each sprite is a blank 4x4 texture named name plus its zero-based index, so it matches only
    /// the count and the names that the code expects and carries no artwork.
    /// </summary>
    static Sprite[] Blanks(string name, int n) =>
        Enumerable.Range(0, n).Select(i => { Sprite s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero); s.name = name + i; return s; }).ToArray();

    /// <summary>A button whose click calls the handler, as a scene wires it.</summary>
    static Button Button(Component parent, string name, UnityEngine.Object target, string handler, params object[] args) => Button(parent.gameObject, name, target, handler, args);
    static Button Button(GameObject parent, string name, UnityEngine.Object target, string handler, params object[] args)
    {
        Button b = Wiring.Child(parent.transform, name, typeof(Button)).GetComponent<Button>();
        b.onClick.AddPersistentCall(target, handler, args);
        return b;
    }

    /// <summary>A button held down: its pointer-down trigger calls press and its pointer-up one
    /// release.</summary>
    static void Hold(Button button, UnityEngine.Object target, string press, string release)
    {
        UnityEngine.EventSystems.EventTrigger trigger = button.gameObject.AddComponent<UnityEngine.EventSystems.EventTrigger>();
        foreach (var (id, handler) in new[] { (UnityEngine.EventSystems.EventTriggerType.PointerDown, press), (UnityEngine.EventSystems.EventTriggerType.PointerUp, release) })
        {
            var entry = new UnityEngine.EventSystems.EventTrigger.Entry { eventID = id };
            entry.callback.AddPersistentCall(target, handler);
            trigger.triggers.Add(entry);
        }
    }

    static Toggle Toggle(GameObject parent, string name, UnityEngine.Object target, string handler)
    {
        Toggle t = Wiring.Child(parent.transform, name, typeof(Toggle)).GetComponent<Toggle>();
        t.onValueChanged.AddPersistentCall(target, handler);
        return t;
    }

    static Slider Slider(GameObject parent, string name, UnityEngine.Object target, string handler)
    {
        Slider s = Wiring.Child(parent.transform, name, typeof(Slider)).GetComponent<Slider>();
        s.onValueChanged.AddPersistentCall(target, handler);
        return s;
    }

    /// <summary>A category button of the upgrades list, wired to its handler.</summary>
    static UiUpgradeButton Upgrade(MenuUpgrades m, string name, string handler)
    {
        GameObject go = Wiring.Child(m.mContent, name, typeof(Button), typeof(UiUpgradeButton));
        go.GetComponent<Button>().onClick.AddPersistentCall(m, handler);
        return go.GetComponent<UiUpgradeButton>();
    }

    /// <summary>A paged scroll rect over a content row of its own.</summary>
    static eVScrollRect2 Scroll(Component menu, int itemsPerPage, int pages, out RectTransform content)
    {
        eVScrollRect2 scroll = Wiring.Child(menu.transform, "ScrollRect", typeof(RectTransform), typeof(eVScrollRect2)).GetComponent<eVScrollRect2>();
        content = (RectTransform)Wiring.Child(scroll.transform, "Content", typeof(RectTransform)).transform;
        scroll.content = content;
        scroll.mNumItemsPerPage = itemsPerPage;
        scroll.mNumPages = Math.Max(0, pages);
        return scroll;
    }

    /// <summary>The icons of a store card, one a purchasable of the category, under its first child.</summary>
    static void Icons(Component card, int category)
    {
        Transform icons = Wiring.Child(card.transform, "Icons").transform;
        foreach (PurchasablesInfo p in PurchasablesInfoList.CreateFromResource("Databases/Purchasable").mItems)
            if (p.mCategory == category && p.mResource.Length > 0) Wiring.Child(icons, p.mResource).SetActive(false);
    }
}
