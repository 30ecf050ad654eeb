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
    /// <summary>
    /// Looked up on every use because EngineHost.Reset and a new StartGame put a different
    /// GameLogic in the scene, and a stored reference would still point at the old one.
    /// </summary>
    static GameLogic Game => UnityEngine.Object.FindObjectOfType<GameLogic>();

    [Fact]
    public void CachedScrambledDatabaseReplacesTheBuiltInOne()
    {
        StartGame();
        string json = Resources.Load<TextAsset>("Databases/Aircraft").text.Replace("\"AT-6 Texan\"", "\"Cached Texan\"");
        Game.OnReceiveAircraftDatabase(json);
        // The received database is saved, but the new name must not appear in the saved file as
        // plain text.
        Assert.DoesNotContain("Cached Texan", File.ReadAllText(GameLogic.GetSavePath() + "Aircraft.json"));

        EngineHost.Reset();
        // The second start must read the cached copy instead of the built-in resource, so the
        // current aircraft now carries the new name.
        StartGame();

        Assert.Equal("Cached Texan", Game.CurAircraftInfo.mName);
        AircraftInfoList.CreateFromJson(Resources.Load<TextAsset>("Databases/Aircraft").text); // the list is shared
    }

    [Fact]
    public void DailyStreakFollowsTheServerDate()
    {
        StartGame();
        DateTime now = DateTime.UtcNow;
        // Sets the last bonus date, as an empty string when there is none, and the streak, then
        // clears any pending award and runs 0.1 s so the check can finish on a later frame;
        // returns the reward step now ready, where 0 means none.
        int Award(DateTime? lastBonus, int streak)
        {
            Game.mNeedAward = 0;
            Game.Profile.mLastBonusDate = lastBonus?.ToString() ?? string.Empty;
            Game.Profile.mDailyBonuses = streak;
            Game.CheckDailyReward();
            EngineHost.Run(0.1f);
            return Game.ReadyForDailyReward();
        }

        // No bonus ever gives step 1. Yesterday with a streak of 2 gives 3. Three days ago with 4
        // breaks the streak back to 1. Yesterday with 5 starts over at 1. Already claimed today
        // gives nothing.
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
        // CheckForAds is called forty times and any true answer counts as an offer, so the check
        // need not answer true on one particular call.
        Assert.Contains(true, Enumerable.Range(0, 40).Select(i => Game.CheckForAds()));

        Game.OnWatchedAd();
        Assert.DoesNotContain(true, Enumerable.Range(0, 40).Select(i => Game.CheckForAds()));

        // A new mission start would allow an offer again, but owning the purchasable 12001000 must
        // keep every check false.
        Game.PrepMission();
        Game.Profile.AddPurchasable(12001000);
        Assert.DoesNotContain(true, Enumerable.Range(0, 40).Select(i => Game.CheckForAds()));
    }

    [Fact]
    public void StartSchedulesReminderNotifications()
    {
        StartGame();
        Assert.Equal(3, Notifications.Scheduled.Count);
        Assert.All(Notifications.Scheduled, n => Assert.Contains(n.Title + ": " + n.Message, new[]
        {
            "Ready for take-off: Your aircraft is fuelled and waiting in the hangar.",
            "Your daily reward is waiting: Fly today to keep your reward streak going.",
            "New missions await: Earn stars, climb the ranks and upgrade your aircraft.",
        }));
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

        // A name under the reserved .invalid domain never resolves, so the next check must post
        // INTERNET_OFF.
        checker.mPingAddress = "unreachable.invalid";
        EngineHost.Run(11f);
        Assert.Equal("off", state);
    }

    [Fact]
    public void AircraftBundleOfferedByTheServerIsFetchedWithItsVersionAndFlownInTheHangar()
    {
        // The server's aircraft database puts the Texan (version 1) in the bundle "planes"; the
        // next start loads it from there.
        string server = Path.Combine(mDataDir, "server");
        Directory.CreateDirectory(Path.Combine(server, "Downloadables"));
        Directory.CreateDirectory(Path.Combine(server, "Databases"));
        File.WriteAllText(Path.Combine(server, "Downloadables", "planes_android"), "bundle bytes");
        File.WriteAllText(Path.Combine(server, "Databases", "Aircraft.json"), File.ReadAllText(Path.Combine(Resources.Root, "Databases", "Aircraft.json"))
            .Replace("\"bundlename\": \"\"", "\"bundlename\": \"planes\""));
        // The first start downloads the bundle and the database. Reset keeps the save folder, so
        // the second start finds both on disk.
        StartGame();
        EngineHost.Reset();
        StartGame();

        var bundles = UnityEngine.Object.FindObjectOfType<BundleManager>();
        Assert.Equal("bundle bytes", File.ReadAllText(BundleManager.GetRootPath() + "planes_android"));
        Assert.True(bundles.BundleMatchesDiskVersion("planes_android", 1));
        Assert.Equal("MenuMain", MenuManager.Instance.CurMenuName);
        Assert.Equal("T-6Texan(Clone)", Game.HangarAircraft.name);

        // A newer version replaces the loaded asset once; asking for it again reuses it.
        BundleAsset newer = bundles.LoadAssetFromBundle("planes_android", "T-6Texan", 2, null);
        for (int i = 0; i < 600 && !newer.isDone; i++) EngineHost.Step();
        Assert.NotNull(newer.unityObject);
        Assert.Same(newer, bundles.LoadAssetFromBundle("planes_android", "T-6Texan", 2, null));
    }

    [Fact]
    public void RatingPromptAnsweredNoThanksIsNotShownAgain()
    {
        StartGame();
        Game.RequestShowRateUs();
        Assert.True(Game.NeedShowRateUs());

        GameServices.Instance.ShowRateUs();
        MNRateUsPopup.Answer(MNDialogResult.DECLINED);
        Assert.False(Game.NeedShowRateUs());
        Assert.False(Game.Profile.mCanShowRateUs);
    }
}
