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
    public static void Register()
    {
        Wiring.ClearLayouts();
        SceneManager.Register("Bootup", BuildBootup);
        SceneManager.Register("Main", BuildMain);
        SceneManager.Register("Hangar", BuildHangar);
        // The hangar's HD scenery: its root object, no art.
        SceneManager.Register("HangarHD", () => new GameObject("HangarHD"));
        Layouts();
        Missions.Register();
        Prefabs.Register();
    }

    /// <summary>What the scenes set up around the game's components, by type.</summary>
    static void Layouts()
    {
        // Every camera script sits on a camera the CameraManager knows through its CameraHelper.
        Wiring.Layout<CamBase>(c =>
        {
            if (c.GetComponent<Camera>() == null) c.gameObject.AddComponent<Camera>();
            if (c.GetComponent<CameraHelper>() == null) c.gameObject.AddComponent<CameraHelper>();
        });
        // Tilt steering scales the device's tilt through the sensitivity ranges its attributes give.
        Wiring.Layout<AircraftControllerAccelerometer>(a =>
        {
            if (a.mXSensRange.max == 0f) a.mXSensRange = new FloatRange(1f, 10f);
            if (a.mYSensRange.max == 0f) a.mYSensRange = new FloatRange(1f, 10f);
        });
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
        // StatManager reads the profile and the tallies from GameLogic and PlayerStat beside it.
        var game = Wiring.Child(app.transform, "GameLogic", typeof(PlayerStat), typeof(GameLogic), typeof(StatManager)).GetComponent<GameLogic>();
        Wiring.Child(app.transform, "GameServices", typeof(GameServices));
        Wiring.Child(app.transform, "GameSparks", typeof(GameSparksUnity));
        Wiring.Child(app.transform, "AdManager", typeof(InternetChecker), typeof(AdManager2))
            .GetComponent<InternetChecker>().mPingAddress = "127.0.0.1";
        var notify = Wiring.Child(app.transform, "NotificationManager", typeof(NotificationManager)).GetComponent<NotificationManager>();
        for (int i = 0; i < 3; i++)
            notify.mMessages.Add(new NotificationManager.NOTIFY_MESSAGE { title = "Notify/Title" + i, message = "Notify/Message" + i });
        Wiring.Child(app.transform, "BundleManager", typeof(BundleManager));
        Wiring.Child(app.transform, "MixerChannelManager", typeof(MixerChannelManager));
        Wiring.Child(app.transform, "ContextManager", typeof(ContextManager));
        Wiring.Child(app.transform, "InterActManager", typeof(InterActManager));
        Wiring.Child(app.transform, "EventSystem", typeof(EventSystem));
        var cameras = Wiring.Child(app.transform, "MainCamera", typeof(CameraManager));
        cameras.tag = "MainCamera";
        cameras.GetComponent<CameraManager>().mUseMasterCamera = true; // the master camera renders what the chosen one sees
        Wiring.Child(app.transform, "TargetIndicators", typeof(PathologicalGames.SpawnPool));
        Wiring.Child(app.transform, "ProjectileBullet", typeof(PathologicalGames.SpawnPool));
        var interact = Wiring.Child(app.transform, "InteractPool", typeof(PathologicalGames.SpawnPool)).GetComponent<PathologicalGames.SpawnPool>();
        interact.poolName = "InteractPool";
        interact.logMessages = true;
        game.mEmptyGunPrefab = Prefabs.EmptyGun;

        var ui = new GameObject("UI", typeof(RectTransform), typeof(Canvas), typeof(MenuManager));
        Menus.Build(ui.transform);
        Wiring.WireTree(app);
        Wiring.WireTree(ui);
    }

    /// <summary>The hangar world: the start point the hangar aircraft stands on, the
    /// activator that shows the hangar's parts and the orbiting camera the menus activate.</summary>
    static void BuildHangar()
    {
        var root = new GameObject("Hangar");
        Wiring.Child(root.transform, "AircraftStartPoint", typeof(AircraftStartPoint));
        Wiring.Child(root.transform, "HangarChildActivator", typeof(ChildActivator));
        Wiring.Child(root.transform, "CamHangar1", typeof(Camera), typeof(CamPreviewOrbit), typeof(CamPreviewOrbitTestInput));
        Wiring.WireTree(root);
    }
}
