/*
 * Drives the game's menus from a started game through the same calls their buttons make, and
 * checks what each screen shows and what the profile ends up holding. Each test starts with
 * StartGame, then moves between screens through MenuManager's stack. Engine time is advanced with
 * EngineHost.Run or Step wherever a screen changes over frames, so asserts see the settled state.
 * Two helpers cut the repetition: Top casts the top menu and fails the test if it is a different
 * type, and Texts gathers the visible TextMeshPro strings. Profile fields are set directly to
 * reach a case without playing for it.
 */
using System.Linq;
using eV;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs reached through the game's menus, from the start, as the player lays them out.</summary>
public class MenuTests : EngineTest
{
    /// <summary>
    /// Looked up on every access, so after EngineHost.Reset and a new StartGame it finds the new
    /// GameLogic, not the destroyed one.
    /// </summary>
    static GameLogic Game => Object.FindObjectOfType<GameLogic>();

    [Fact]
    public void PushedMenuTakesInputAndPopGivesItBack()
    {
        StartGame();
        // Kept from before the push so the same main menu object can be checked while covered and
        // after it is uncovered.
        MenuBase main = MenuManager.Instance.Top().Menu;

        Top<MenuMain>().GetComponentInChildren<MenuTopBar>().OnStore();
        Assert.Equal("MenuStore", MenuManager.Instance.CurMenuName);
        // Covering a menu leaves it active in the scene and only takes its input away.
        Assert.True(main.gameObject.activeInHierarchy);
        Assert.False(main.IsInputActive());
        Assert.True(MenuManager.Instance.Top().Menu.IsInputActive());
        // An unknown name gives null and leaves the stack alone, which is why the single Pop below
        // lands back on MenuMain.
        Assert.Null(MenuManager.Instance.Push("NoSuchMenu"));

        MenuManager.Instance.Pop();
        EngineHost.Run(0.5f);
        Assert.Equal("MenuMain", MenuManager.Instance.CurMenuName);
        Assert.True(main.IsInputActive());
        // The true argument makes FindObjectOfType also search inactive objects; without it a
        // hidden store would not be found at all.
        Assert.False(Object.FindObjectOfType<MenuStore>(true).gameObject.activeSelf);

        // A dialog closing itself leaves the stack, and the overlay opened at loading stays out of it.
        MenuManager.Instance.Push("MenuDialogNotification").Menu.Close();
        Assert.Equal("MenuMain", MenuManager.Instance.CurMenuName);
        Assert.True(main.IsInputActive());
        Assert.True(Object.FindObjectOfType<MenuAchievementAward>().gameObject.activeInHierarchy);
    }

    [Fact]
    public void FirstDailyRewardPaysDayOneSilverBeforeTheMissions()
    {
        StartGame();
        int silver = Game.Profile.mSilver;
        // A fresh profile is owed the first day's reward, shown as 1 here and 0 once it has been
        // paid.
        Assert.Equal(1, Game.ReadyForDailyReward());

        Top<MenuMain>().OnMissions();
        EngineHost.Run(1f);
        // Opening the missions pays the day-one reward of 100 silver first and puts the daily
        // rewards screen on top of the missions.
        Assert.Equal(silver + 100, Game.Profile.mSilver);
        Assert.Equal(0, Game.ReadyForDailyReward());
        Assert.Contains("Today", Texts(Top<MenuDailyRewards>()));

        Top<MenuDailyRewards>().OnOk();
        Assert.Equal("MenuMissions", MenuManager.Instance.CurMenuName);
    }

    [Fact]
    public void FifthDailyRewardPaysTheGoldItShowsWhateverTheRank()
    {
        StartGame();
        // Four stars raise the rank enough that the multiplier grows 250, so the flat gold
        // asserted below shows the fifth-day reward skips the multiplier.
        Game.Profile.AwardStars(1, 1, new[] { true, true, true, true, false }, new float[5]);
        Assert.True(Game.CalcMultipliedValue(250) > 250);
        int gold = Game.Profile.mGold;
        // Forces the owed reward to day five instead of waiting real days.
        Game.mNeedAward = 5;

        Top<MenuMain>().OnMissions();
        EngineHost.Run(1f);
        Assert.Equal(gold + 250, Game.Profile.mGold);
        Assert.Contains("250", Texts(Top<MenuDailyRewards>()));
    }

    [Fact]
    public void MissionUnlocksWithItsPrerequisiteStarAndBuysWithGold()
    {
        StartGame();
        Game.mNeedAward = 0;
        Top<MenuMain>().OnMissions();
        // Searches afresh on every call, because reopening the missions screen builds new items
        // and earlier references would go stale.
        UiMissionItem Item(string number) => Object.FindObjectsOfType<UiMissionItem>().First(i => i.mTxtMissionNumber.text == number);
        Assert.True(Item("1-2").mLocked.activeSelf);

        // A locked mission does not open; the first star of 1-1 unlocks 1-2, which does.
        Item("1-2").GetComponent<Toggle>().isOn = true;
        Assert.Equal("MenuMissions", MenuManager.Instance.CurMenuName);
        Game.Profile.AwardStars(1, 1, new[] { true, false, false, false, false }, new float[5]);
        // Counted before leaving, to check below that reopening the screen does not add a second
        // set of region dots.
        int dots = Top<MenuMissions>().mRegionDots.transform.childCount;
        Top<MenuMissions>().OnBack();
        Top<MenuMain>().OnMissions();
        // One frame lets the reopened list build its items before they are searched.
        EngineHost.Step();
        Assert.False(Item("1-2").mLocked.activeSelf);
        Assert.Equal(dots, Top<MenuMissions>().mRegionDots.transform.childCount);
        Item("1-2").GetComponent<Toggle>().isOn = true;
        Assert.Equal("MenuMissionObjectives", MenuManager.Instance.CurMenuName);
        Assert.Equal("Checkpoint Run", Top<MenuMissionObjectives>().mTitle.text);

        // Mission 1-5 is for sale in gold while its prerequisite is not done; short of gold, the
        // gold screen says how much more is needed.
        Top<MenuMissionObjectives>().OnBack();
        EngineHost.Step();
        int gold = Game.Profile.mGold;
        // The price 30 is the shown text; with 10 gold held the shortfall is 30 - 10 = 20, looked
        // for between markup tags in the message.
        Assert.Equal("30", Item("1-5").mTxtGoldAmount.text);
        Game.Profile.mGold = 10;
        Item("1-5").OnBuyMission();
        Assert.Contains(">20<", Top<MenuBuyGold>().mTxtMessage.text);
        // Closes the gold screen so the second buy attempt starts from the missions screen.
        MenuManager.Instance.Pop();
        Game.Profile.mGold = gold;
        Item("1-5").OnBuyMission();
        Assert.Equal(gold - 30, Game.Profile.mGold);
        Assert.True(Game.Profile.HasPurchasable(26001000));
        Assert.False(Item("1-5").mLockedPurchaseButton.activeSelf);
        // The lock overlay only clears after engine time runs, while the buy button hides at once.
        EngineHost.Run(1f);
        Assert.False(Item("1-5").mLocked.activeSelf);
    }

    [Fact]
    public void MissionsScreenPagesOneRegionAtATime()
    {
        StartGame();
        Game.mNeedAward = 0;
        Top<MenuMain>().OnMissions();
        EngineHost.Step();
        MenuMissions menu = Top<MenuMissions>();
        // One dot per region, eight in all, so seven presses of Next visit every page.
        Assert.Equal(8, menu.mRegionDots.transform.childCount);

        var headings = new System.Collections.Generic.List<string> { menu.mHeading.text };
        for (int page = 1; page < 8; page++)
        {
            menu.NextMissions();
            EngineHost.Run(1f);
            headings.Add(menu.mHeading.text);
        }
        Assert.Equal(new[] { "Flight School", "Island Patrol", "Carrier Duty", "Island Assault", "Behind Enemy Lines", "The Channel", "Fleet Action", "Challenges" }, headings);
        // On the last page Next can no longer be pressed.
        Assert.False(menu.mBtnNext.interactable);
    }

    [Fact]
    public void UpgradeBoughtWithSilverAndShortBalanceRefused()
    {
        StartGame();
        Game.mNeedAward = 0;
        Top<MenuMain>().OnMissions();
        Object.FindObjectsOfType<UiMissionItem>().First().GetComponent<Toggle>().isOn = true;
        Top<MenuMissionObjectives>().OnAccept();
        EngineHost.Run(1f);
        Assert.Equal(new[] { "AT-6 Texan", "AT-6 Texan Premium" }, Object.FindObjectsOfType<UiAircraftItem>().Select(i => i.mTxtName.text));

        Top<MenuAircraftSelect>().OnSelect();
        var upgrades = Top<MenuUpgrades>();
        // 1100 silver covers the engine upgrade, which leaves 100; the gun upgrade quoted at 1,400
        // then cannot be paid.
        Game.Profile.mSilver = 1100;
        upgrades.OnEngines();
        Assert.Equal("R-1340 Tuned", upgrades.mConfirmBoxNext.mTitle.text);
        upgrades.OnConfirmPurchaseSilver();
        Assert.Equal(100, Game.Profile.mSilver);
        Assert.True(Game.Profile.HasPurchasable(17001000));
        Assert.Equal("Tuned Engine", upgrades.mUiUpgradeEngine.mShortName.text);

        upgrades.OnGuns();
        upgrades.OnConfirmPurchaseSilver();
        // A short balance opens a notification that states the price instead of buying.
        Assert.Equal("MenuDialogNotification", MenuManager.Instance.CurMenuName);
        Assert.Contains("1,400", Top<MenuDialogNotification>().mTxtMessage.text);
        Assert.Equal(100, Game.Profile.mSilver);
        Assert.False(Game.Profile.HasPurchasable(14002000));
    }

    [Fact]
    public void PhotographMissionFliesOnlyOnceTheCameraIsBought()
    {
        StartGame();
        // Mission M0204 is set by hand, and the main menu is swapped for the aircraft screen so no
        // mission list is needed.
        Game.CurMissionInfo = MissionInfoList.CreateFromResource("Databases/Missions").FindMissionInfoByUuid("M0204");
        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuAircraftSelect");
        EngineHost.Run(1f);
        Top<MenuAircraftSelect>().OnSelect();
        var upgrades = Top<MenuUpgrades>();
        // Fly stays hidden while the camera this mission needs is not owned.
        Assert.False(upgrades.mBtnFly.activeSelf);
        Assert.Equal("Purchase Camera To Continue", upgrades.mTxtLocked.text);

        Game.Profile.mSilver = 1500;
        // The locked button offers the missing camera for purchase; 1500 silver is enough to
        // confirm it.
        upgrades.OnLocked();
        upgrades.OnConfirmPurchaseSilver();
        Assert.True(Game.Profile.HasPurchasable(21001000));
        Assert.True(upgrades.mBtnFly.activeSelf);
    }

    [Fact]
    public void SupplyDropOpensTheChosenCrateAndPaysItsPrize()
    {
        StartGame();
        // One drop is owned so the request can open a crate.
        Game.Profile.IncDrops(1);
        int silver = Game.Profile.mSilver, owned = Game.Profile.mOwnedUUID.Count;
        Top<MenuMain>().GetComponentInChildren<MenuTopBar>().OnSupplyDrop();
        var drop = Top<MenuSupplyDrop>();

        drop.RequestDrop();
        // 2.5 seconds of engine time pass before the crate buttons appear.
        EngineHost.Run(2.5f);
        Assert.True(drop.mGroupCrateButtons.activeSelf);
        // The second crate button matches index 1 in mWinGo and crate id 1 in the hangar.
        drop.OnDrop2();

        Assert.Equal(0, Game.Profile.GetDrops());
        // A crate pays either silver or a new owned item, so either change passes.
        Assert.True(Game.Profile.mSilver > silver || Game.Profile.mOwnedUUID.Count > owned);
        Assert.True(drop.mWinGo[1].gameObject.activeSelf);
        Assert.True(Object.FindObjectsOfType<HangarCrateListener>().Single(c => c.mCrateId == 1).mBrokenCrate.activeSelf);
        drop.OnCollect();
        // Buys one drop that must still be there after the reload below.
        drop.BuySupplyDrop(16001000);
        drop.OnBack();
        Assert.Equal("MenuMain", MenuManager.Instance.CurMenuName);

        // Drops bought with gold are kept in the saved profile.
        EngineHost.Reset();
        StartGame();
        Assert.Equal(1, Game.Profile.GetDrops());
    }

    [Fact]
    public void DeclinedStoreAndGoldPurchasesGrantNothing()
    {
        StartGame();
        int gold = Game.Profile.mGold;
        Top<MenuMain>().GetComponentInChildren<MenuTopBar>().OnStore();
        EngineHost.Run(0.5f);
        StoreItem noAds = Object.FindObjectsOfType<StoreItem>().Single(i => i.mUuid == 23001000);

        // Null event data is enough for the click handler; the button stays disabled until the
        // purchase answers.
        noAds.mBuyButton.OnPointerClick(null);
        Assert.False(noAds.mBuyButton.interactable);
        EngineHost.Run(0.5f);
        Assert.True(noAds.mBuyButton.interactable);
        // Half a second later the button is usable again and the no-ads item is still not owned.
        Assert.False(Game.Profile.HasPurchasable(23001000));

        Top<MenuStore>().GetComponentInChildren<MenuTopBar>().OnGold();
        EngineHost.Run(0.5f);
        Top<MenuBuyGold>().BuyProduct(1001000);
        EngineHost.Run(0.5f);
        // Once the gold product is refused the exit button works again and the gold balance is
        // unchanged.
        Assert.True(Top<MenuBuyGold>().mExitButton.enabled);
        Assert.Equal(gold, Game.Profile.mGold);
    }

    [Fact]
    public void RewardedAdFromTheBriefingPaysDropAndBonus()
    {
        StartGame();
        Game.mNeedAward = 0;
        Top<MenuMain>().OnMissions();
        Object.FindObjectsOfType<UiMissionItem>().First().GetComponent<Toggle>().isOn = true;
        EngineHost.Run(1f);
        // Reward 0 shows 500 before any bonus.
        Assert.Equal("500", Top<MenuMissionObjectives>().mRewards[0].mCtlText.text);
        Assert.False(Top<MenuMissionObjectives>().mBtnBonus.interactable);
        // The bonus button only becomes usable once the rewarded ad reports ready, which takes a
        // frame to be noticed.
        Advertisement.TestHookSetReady("rewardedVideo", true);
        EngineHost.Step();
        Assert.True(Top<MenuMissionObjectives>().mBtnBonus.interactable);
        // A finished ad pays the reward; the test hooks stand in for the ad service.
        Advertisement.TestHookShowResult = ShowResult.Finished;

        Top<MenuMissionObjectives>().OnWatchVideo();
        EngineHost.Run(1f);

        Assert.Equal("MenuMissionObjectives", MenuManager.Instance.CurMenuName);
        Assert.Equal(1, Game.Profile.GetDrops());
        Assert.Equal(20, Game.Profile.GetPctBonus());
        Assert.Equal("+ 20% MORE", Top<MenuMissionObjectives>().mTxtReward.text);
        // The 20% bonus raises the shown reward from 500 to 500 × 1.2 = 600, and the screen stays
        // on the briefing.
        Assert.Equal("600", Top<MenuMissionObjectives>().mRewards[0].mCtlText.text);
    }

    [Fact]
    public void EarnedAchievementShowsInTheAwardAndUnlocksItsMedal()
    {
        StartGame();
        // A balance of 50000 meets the "Silver Saver" achievement for the check below.
        Game.Profile.mSilver = 50000;
        StatManager.Instance.CheckForAchievements();
        // Engine time runs so the award overlay can show before its text is read.
        EngineHost.Run(0.2f);

        var award = Object.FindObjectOfType<MenuAchievementAward>();
        Assert.True(award.mAward.activeSelf);
        Assert.Equal("Silver Saver", award.mAchName.text);

        Top<MenuMain>().OnMedals();
        EngineHost.Run(0.5f);
        var medals = Object.FindObjectsOfType<UiMedalItem>();
        Assert.False(medals.Single(m => m.mTxtName.text == "Silver Saver").mLocked.activeSelf);
        // Mach 1, not earned, stays locked next to the earned medal.
        Assert.True(medals.Single(m => m.mTxtName.text == "Mach 1").mLocked.activeSelf);
    }

    [Fact]
    public void MusicVolumeFromOptionsSetsTheMixerAndIsSaved()
    {
        StartGame();
        Top<MenuMain>().GetComponentInChildren<MenuTopBar>().OnOptions();
        var options = Top<MenuOptions>();
        options.EnableAudioPanel();

        options.mMusicVol.value = 0.25f;
        Object.FindObjectOfType<MixerChannelManager>().mMixer.GetFloat("MusicVolume", out float db);
        // -12.04 dB is 20 × log10(0.25), the decibel form of a quarter of full amplitude, compared
        // to two decimals.
        Assert.Equal(-12.04f, db, 2);
        options.OnBack();
        Assert.Equal("MenuMain", MenuManager.Instance.CurMenuName);

        EngineHost.Reset();
        StartGame();
        // The slider value comes back after a reload, so it was written to the saved profile.
        Assert.Equal(0.25f, Game.Profile.MusicVolume);
    }

    [Fact]
    public void TopBarShowsTheProfilesMoneyAndRank()
    {
        StartGame();
        Game.Profile.mSilver = 12345;
        Game.Profile.mGold = 678;
        Game.Profile.AwardStars(1, 1, new[] { true, true, true, false, false }, new float[5]);
        // The top bar refreshes on this message, not when profile fields change.
        MsgProfileChanged.Send();
        EngineHost.Run(1f);

        string[] shown = Texts(Top<MenuMain>());
        // Silver is shown with a thousands separator.
        Assert.Contains("12,345", shown);
        Assert.Contains("678", shown);
        Assert.Contains("Second Lieutenant", shown);
        Assert.Contains("Rank 2", shown);
        // Three stars give rank 2, with three more stars needed for the next promotion.
        Assert.Contains("Rank promotion in 3 stars", shown);
    }

    [Fact]
    public void StarsThatCrossARankThresholdShowTheRankUp()
    {
        StartGame();
        Game.CurMissionInfo = MissionInfoList.CreateFromResource("Databases/Missions").GetItem(0);
        Game.PlayerStat.mMissionStars = new[] { true, true, false, false, false };
        Game.CheckForRankUp();
        // Two stars do not cross the rank 2 threshold; a third star does.
        Assert.False(Game.PlayerStat.mLeveledUp);

        Game.PlayerStat.mMissionStars[2] = true;
        Game.CheckForRankUp();
        Assert.True(Game.PlayerStat.mLeveledUp);
        MenuManager.Instance.Push("MenuRankUp");
        string[] shown = Texts(Top<MenuRankUp>());
        Assert.Contains("Rank 2", shown);
        Assert.Contains("Second Lieutenant", shown);
        Assert.Contains("+ 500", shown);
        // Three of the 160 possible stars are held.
        Assert.Contains("3 / 160", shown);
    }

    [Fact]
    public void NewerCloudProfileIsOfferedAndTakenOnConfirm()
    {
        StartGame();
        // A local version of 2 is older than the cloud's 5, so syncing offers the cloud copy.
        Game.Profile.mVersion = 2;
        var cloud = new Profile { mSilver = 77777, mVersion = 5 };
        GameServices.Instance.PushSaveDataAsync(cloud.ToJsonString(), cloud.mVersion);
        // The async push needs engine time to land before the sync reads it.
        EngineHost.Run(0.2f);

        Top<MenuMain>().GetComponentInChildren<MenuTopBar>().OnOptions();
        Top<MenuOptions>().OnSynchDatabases();
        // The sync is given 2.5 seconds of engine time to fetch and compare before the confirm
        // screen is checked.
        EngineHost.Run(2.5f);

        Assert.Equal("MenuSyncProfConfirm", MenuManager.Instance.CurMenuName);
        Assert.Contains("77777 Silver", Top<MenuSyncProfConfirm>().mTxtCloud.text);
        Top<MenuSyncProfConfirm>().OnUseCloud();
        Assert.Equal(77777, Game.Profile.mSilver);
    }

    /// <summary>
    /// Assert.IsType both checks and casts, so a test fails here if another menu is on top.
    /// </summary>
    static T Top<T>() where T : MenuBase => Assert.IsType<T>(MenuManager.Instance.Top().Menu);

    /// <summary>
    /// GetComponentsInChildren skips inactive objects by default, so only texts on screen are
    /// returned.
    /// </summary>
    static string[] Texts(MenuBase menu) =>
        menu.GetComponentsInChildren<TMPro.TMP_Text>().Select(t => t.text).ToArray();
}
