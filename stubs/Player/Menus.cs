// The player's stand-in for the menus a scene holds: each menu under a root named as it is
// pushed (MenuManager finds it by that name), with the pieces its code looks up.
using System;
using System.Linq;
using eV;
using UnityEngine;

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
    static readonly string[] TopBarMenus = { "MenuMain", "MenuMissions", "MenuAircraftSelect", "MenuUpgrades", "MenuStore", "MenuSupplyDrop", "MenuMedals", "MenuScramble" };

    /// <summary>Lays out every menu, closed, under the UI canvas.</summary>
    public static void Build(Transform ui)
    {
        foreach (var (name, type) in All)
        {
            var root = Wiring.Child(ui, name, typeof(RectTransform), typeof(MenuRoot));
            var menu = Wiring.Child(root.transform, type.Name, typeof(RectTransform), typeof(Canvas), typeof(CanvasGroup), type);
            if (TopBarMenus.Contains(name)) Wiring.Child(menu.transform, "TopBar", typeof(RectTransform), typeof(MenuTopBar));
            menu.SetActive(false);
        }
    }
}
