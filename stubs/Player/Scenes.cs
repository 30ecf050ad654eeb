// The player's stand-ins for the game's scenes: each scene is a short list of objects,
// components and the references the scene file would have set (Wiring fills the rest). No
// level design.
using System;
using System.Linq;
using eV;
using GameSparks.Core;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// <summary>Every menu of the game, by the name it is pushed under, and its class.</summary>
    public static readonly (string name, Type type)[] Menus =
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
    static readonly string[] TopBarMenus = { "MenuMain", "MenuMissions", "MenuAircraftSelect", "MenuUpgrades", "MenuStore", "MenuSupplyDrop", "MenuMedals", "MenuScramble" };

    public static void Register()
    {
        SceneManager.Register("Bootup", BuildBootup);
        SceneManager.Register("Main", BuildMain);
        SceneManager.Register("Hangar", BuildHangar);
        Prefabs.Register();
    }

    public static void LoadBootup() => SceneManager.LoadFirstScene("Bootup");

    static void BuildBootup()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        var boot = new GameObject("Bootup").AddComponent<Bootup>();
        boot.transform.SetParent(canvas.transform);
        boot.mMessage = Wiring.Child(boot.transform, "Message").AddComponent<TextMeshProUGUI>();
        boot.mProgressSpinner = Wiring.Child(boot.transform, "Spinner").transform;
        Wiring.Child(canvas.transform, "LoadingMessage").AddComponent<TextMeshProUGUI>();
    }

    static void BuildMain()
    {
        var app = new GameObject("App");
        var game = Wiring.Child(app.transform, "GameLogic", typeof(PlayerStat), typeof(GameLogic)).GetComponent<GameLogic>();
        Wiring.Child(app.transform, "GameServices", typeof(GameServices));
        Wiring.Child(app.transform, "GameSparks", typeof(GameSparksUnity));
        Wiring.Child(app.transform, "StatManager", typeof(StatManager));
        Wiring.Child(app.transform, "AdManager", typeof(InternetChecker), typeof(AdManager2))
            .GetComponent<InternetChecker>().mPingAddress = "127.0.0.1";
        Wiring.Child(app.transform, "NotificationManager", typeof(NotificationManager));
        Wiring.Child(app.transform, "BundleManager", typeof(BundleManager));
        Wiring.Child(app.transform, "MixerChannelManager", typeof(MixerChannelManager));
        Wiring.Child(app.transform, "ContextManager", typeof(ContextManager));
        Wiring.Child(app.transform, "InterActManager", typeof(InterActManager));
        Wiring.Child(app.transform, "EventSystem", typeof(EventSystem));
        Wiring.Child(app.transform, "MainCamera", typeof(CameraManager)).tag = "MainCamera";
        Wiring.Child(app.transform, "TargetIndicators", typeof(PathologicalGames.SpawnPool));

        var ui = new GameObject("UI", typeof(RectTransform), typeof(Canvas), typeof(MenuManager));
        foreach (var (name, type) in Menus)
        {
            var root = Wiring.Child(ui.transform, name, typeof(RectTransform), typeof(MenuRoot));
            var menu = Wiring.Child(root.transform, type.Name, typeof(RectTransform), typeof(Canvas), typeof(CanvasGroup), type);
            if (TopBarMenus.Contains(name)) Wiring.Child(menu.transform, "TopBar", typeof(RectTransform), typeof(MenuTopBar));
            menu.SetActive(false);
        }
        Wiring.WireTree(app);
        Wiring.WireTree(ui);
    }

    /// <summary>The hangar world: the start point the hangar aircraft stands on and the
    /// activator that shows the hangar's parts.</summary>
    static void BuildHangar()
    {
        var root = new GameObject("Hangar");
        Wiring.Child(root.transform, "AircraftStartPoint", typeof(AircraftStartPoint));
        Wiring.Child(root.transform, "HangarChildActivator", typeof(ChildActivator));
        Wiring.Child(root.transform, "CamPreviewOrbit", typeof(Camera), typeof(CamPreviewOrbit));
        Wiring.WireTree(root);
    }
}
