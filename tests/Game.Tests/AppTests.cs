using System;
using System.IO;
using System.Linq;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Notifications = Assets.SimpleAndroidNotifications.NotificationManager;

public class AppTests : FlightTest
{
    static GameLogic Game => UnityEngine.Object.FindObjectOfType<GameLogic>();

    [Fact]
    public void CachedScrambledDatabaseReplacesTheBuiltInOne()
    {
        StartGame();
        string json = Resources.Load<TextAsset>("Databases/Aircraft").text.Replace("\"AT-6 Texan\"", "\"Cached Texan\"");
        Game.OnReceiveAircraftDatabase(json);
        Assert.DoesNotContain("Cached Texan", File.ReadAllText(GameLogic.GetSavePath() + "Aircraft.json"));

        EngineHost.Reset();
        StartGame();

        Assert.Equal("Cached Texan", Game.CurAircraftInfo.mName);
        AircraftInfoList.CreateFromJson(Resources.Load<TextAsset>("Databases/Aircraft").text); // the list is shared
    }

    [Fact]
    public void DailyStreakFollowsTheServerDate()
    {
        StartGame();
        DateTime now = DateTime.UtcNow;
        int Award(DateTime? lastBonus, int streak)
        {
            Game.mNeedAward = 0;
            Game.Profile.mLastBonusDate = lastBonus?.ToString() ?? string.Empty;
            Game.Profile.mDailyBonuses = streak;
            Game.CheckDailyReward();
            EngineHost.Run(0.1f);
            return Game.ReadyForDailyReward();
        }

        Assert.Equal(1, Award(null, 0));
        Assert.Equal(3, Award(now.AddDays(-1), 2));
        Assert.Equal(1, Award(now.AddDays(-3), 4));
        Assert.Equal(1, Award(now.AddDays(-1), 5));
        Assert.Equal(0, Award(now, 2));
    }

    [Fact]
    public void StorePurchasePaidWithAnUnverifiedReceiptGrantsNothing()
    {
        StartGame();
        const uint goldPack = 1001000;
        int gold = Game.Profile.mGold;
        bool? result = null;
        MsgPurchaseResult.Add(m => result = ((MsgPurchaseResult)m.Data).mResult);

        Assert.True(GameServices.Instance.PurchaseItem(goldPack));
        UnityPurchasing.TestHookPayPending();
        EngineHost.Run(0.2f);

        Assert.False(result);
        Assert.Equal(gold, Game.Profile.mGold);
        Assert.False(Game.Profile.HasPurchasable(goldPack));
    }

    [Fact]
    public void AdsAreOfferedOncePerMissionStartAndNeverWithNoAds()
    {
        Spawn(new Vector3(0f, 100f, 0f), Quaternion.identity, false);
        Assert.Contains(true, Enumerable.Range(0, 40).Select(i => Game.CheckForAds()));

        Game.OnWatchedAd();
        Assert.DoesNotContain(true, Enumerable.Range(0, 40).Select(i => Game.CheckForAds()));

        Game.PrepMission();
        Game.Profile.AddPurchasable(12001000);
        Assert.DoesNotContain(true, Enumerable.Range(0, 40).Select(i => Game.CheckForAds()));
    }

    [Fact]
    public void StartSchedulesReminderNotifications()
    {
        StartGame();
        Assert.Equal(3, Notifications.Scheduled.Count);
    }

    [Fact]
    public void ConnectivityCheckReportsOnAndOff()
    {
        StartGame();
        string state = null;
        MessageDispatcher.AddListener("INTERNET_ON", m => state = "on");
        MessageDispatcher.AddListener("INTERNET_OFF", m => state = "off");
        var checker = UnityEngine.Object.FindObjectOfType<InternetChecker>();

        EngineHost.Run(11f);
        Assert.Equal("on", state);
        Assert.True(AdManager2.Instance.HasInternet());

        checker.mPingAddress = "unreachable.invalid";
        EngineHost.Run(11f);
        Assert.Equal("off", state);
    }

    [Fact]
    public void DownloadableBundleIsFetchedIntoTheBundleFolderWithItsVersion()
    {
        Directory.CreateDirectory(Path.Combine(mDataDir, "server", "Downloadables"));
        File.WriteAllText(Path.Combine(mDataDir, "server", "Downloadables", "planes"), "bundle bytes");
        StartGame();

        var bundles = UnityEngine.Object.FindObjectOfType<BundleManager>();
        bundles.RequestBundleAsync("planes", 3);
        EngineHost.Run(2f);

        Assert.Equal("bundle bytes", File.ReadAllText(BundleManager.GetRootPath() + "planes"));
        Assert.True(bundles.BundleMatchesDiskVersion("planes", 3));
        Assert.True(bundles.BundleIsReady("planes"));
    }

    [Fact]
    public void RatingPromptAnsweredNoThanksIsNotShownAgain()
    {
        StartGame();
        Game.RequestShowRateUs();
        Assert.True(Game.NeedShowRateUs());

        GameServices.Instance.ShowRateUs();
        MNRateUsPopup.TestHookAnswer(MNDialogResult.DECLINED);
        Assert.False(Game.NeedShowRateUs());
        Assert.False(Game.Profile.mCanShowRateUs);
    }
}
