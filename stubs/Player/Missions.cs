// The player's stand-ins for the mission scenes that the Missions database names. Scene0 holds
// the mission's own script (the class named as the scene; scramble and free-flight scenes hold
// MissionScramble and MissionFreeFlight), its start point, the zones "PlayArea" and "LegalArea"
// and the cameras the script activates by name. Scene1 is a plain environment: terrain, water,
// clouds. No level design.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using eV;

public static class Missions
{
    /// <summary>The cameras a mission scene holds, by the names the game activates.</summary>
    static readonly string[] gCameras = { "CamPreMission", "CamPostMission", "CamPostMissionStatic", "CamBeautyShot", "CamTransitional", "CamSupplyDrop", "CamCrash" };

    public static void Register()
    {
        foreach (JsonData row in JsonMapper.ToObject(Resources.Load<TextAsset>("Databases/Missions").text))
        {
            string scene0 = (string)row["scene0"], scene1 = (string)row["scene1"];
            Type script = Script(scene0, (MissionInfo.MissionType)(int)row["type"]);
            if (script != null) SceneManager.Register(scene0, () => BuildMission(scene0, script));
            if (!string.IsNullOrEmpty(scene1)) SceneManager.Register(scene1, () => BuildEnvironment(scene1));
        }
        Layouts();
        using (EngineHost.Building())
        {
            Resources.Register("InterAct/Impact", Effect("Impact"));
            GameObject indicator = EngineHost.NewPrefab("TargetIndicator");
            indicator.AddComponent<RectTransform>();
            Wiring.Child(indicator.transform, "Image", typeof(RectTransform), typeof(UnityEngine.UI.Image));
            gIndicator = indicator.AddComponent<TargetIndicator2>();
            GameObject blip = EngineHost.NewPrefab("ScoreBlip");
            blip.AddComponent<RectTransform>();
            gScoreBlip = blip.AddComponent<ScoreBlip>();
            gScoreBlip.mDuration = 1f;
            Wiring.WireTree(blip);
        }
    }

    /// <summary>The mission script of a scene: the class of that name, else the script every
    /// scene of the mission's type holds.</summary>
    public static Type Script(string scene, MissionInfo.MissionType type)
    {
        Type named = typeof(MissionBase).Assembly.GetType(scene);
        if (named != null && typeof(MissionBase).IsAssignableFrom(named)) return named;
        if (type == MissionInfo.MissionType.SCRAMBLE) return typeof(MissionScramble);
        if (type == MissionInfo.MissionType.FREEFLIGHT) return typeof(MissionFreeFlight);
        return null;
    }

    static void BuildMission(string scene, Type script)
    {
        var root = new GameObject(scene);
        // In the air over the middle of the world, heading north at cruise speed; the script
        // turns physics on when the mission starts.
        var start = StartPoint(root.transform, "AircraftStartPoint", new Vector3(0f, 300f, 0f));
        Zone(root.transform, "PlayArea", new Vector3(30000f, 6000f, 30000f));
        Zone(root.transform, "LegalArea", new Vector3(36000f, 8000f, 36000f));
        foreach (string cam in gCameras)
            Wiring.Child(root.transform, cam, typeof(CamLookAtTarget)).GetComponent<CamLookAtTarget>().mTargetTag = "Player";
        var mission = (MissionBase)Wiring.Child(root.transform, script.Name, script).GetComponent(script);
        mission.mStartPoints = new[] { start };
        // mMgr is the running menu the script pushes at run time; the scene leaves it empty.
        mission.mMgr = UnityEngine.Object.FindObjectsOfType<MenuGameRunning>(true).FirstOrDefault();
        Wiring.WireTree(root);
        mission.mMgr = null;
    }

    /// <summary>An airborne start point.</summary>
    static AircraftStartPoint StartPoint(Transform parent, string name, Vector3 position)
    {
        var start = Wiring.Child(parent, name, typeof(AircraftStartPoint)).GetComponent<AircraftStartPoint>();
        start.transform.position = position;
        start.mOnGround = false;
        return start;
    }

    /// <summary>A trigger box that reports the player entering and leaving it.</summary>
    static GameObject Zone(Transform parent, string name, Vector3 size)
    {
        var go = Wiring.Child(parent, name, typeof(BoxCollider), typeof(PlayerZoneTrigger));
        var box = go.GetComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        var zone = go.GetComponent<PlayerZoneTrigger>();
        zone.mTag = "Player";
        zone.mTriggerOnEnter = zone.mTriggerOnExit = true;
        return go;
    }

    static void BuildEnvironment(string scene)
    {
        var root = new GameObject(scene);
        var terrain = Wiring.Child(root.transform, "Terrain", typeof(Terrain), typeof(TerrainOverride));
        terrain.layer = LayerMask.NameToLayer("Terrain");
        terrain.transform.position = new Vector3(-20000f, 0f, -20000f);
        terrain.GetComponent<Terrain>().terrainData.size = new Vector3(40000f, 600f, 40000f);
        terrain.GetComponent<Terrain>().materialTemplate = new Material(Shader.Find("Terrain"));
        Prefabs.InterAct(terrain, InterActMaterial.InterActId.GENERIC_TERRAIN);
        var water = Wiring.Child(root.transform, "Water", typeof(WaterAnimator));
        water.layer = LayerMask.NameToLayer("Water");
        Prefabs.InterAct(water, InterActMaterial.InterActId.GENERIC_WATER);
        Wiring.Child(root.transform, "Clouds", typeof(CloudLayer)).tag = "Cloud";
        Wiring.Child(root.transform, "CloudShadows", typeof(CloudShadowManager));
        Wiring.WireTree(root);
    }

    /// <summary>What the Main scene and the menus set up around the mission's pieces.</summary>
    static void Layouts()
    {
        // The HUD markers and score blips come from the Main scene's indicator pool, which the
        // game clears at the end of a mission.
        Wiring.Layout<GameLogic>(g =>
        {
            if (g.mHudIndicatorPool == null) g.mHudIndicatorPool = g.transform.root.GetComponentsInChildren<SpawnPool>(true).FirstOrDefault(p => p.name == "TargetIndicators");
        });
        Wiring.Layout<PlayerZoneTrigger>(z =>
        {
            if (z.mTargetIndicatorPrefab == null) z.mTargetIndicatorPrefab = gIndicator;
        });
        Wiring.Layout<TargetBase>(t =>
        {
            if (t.mTargetIndicatorPrefab == null) t.mTargetIndicatorPrefab = gIndicator;
            if (t.mPointsPrefab == null) t.mPointsPrefab = gScoreBlip;
        });
        Wiring.Layout<Checkpoint>(c =>
        {
            if (c.mPointsPrefab == null) c.mPointsPrefab = gScoreBlip;
        });
        // The precision-flight scripts move the waypoint group's eleven children along the nav
        // group's points; both groups hold empty points.
        Wiring.Layout<Mission0904>(m => Points(m.transform, ref m.mWptGroup, ref m.mNavGroup));
        Wiring.Layout<Mission1004>(m => Points(m.transform, ref m.mWptGroup, ref m.mNavGroup));
        Wiring.Layout<Mission9904>(m => Points(m.transform, ref m.mWptGroup, ref m.mNavGroup));
        // The Catalina's own start point in the freighter strike, and the water landing zone
        // that a Catalina lands in at Koshnara Bay instead of on the carrier.
        Wiring.Layout<Mission0504>(m => m.mPBYStartPoint ??= StartPoint(m.transform, "PBYStartPoint", new Vector3(0f, 300f, -2000f)));
        Wiring.Layout<Mission0603>(m =>
        {
            if (m.mWaterLandingZone != null) return;
            m.mWaterLandingZone = Zone(m.transform, "WaterLandingZone", new Vector3(600f, 100f, 600f));
            m.mWaterLandingZone.transform.position = new Vector3(3000f, 0f, 3000f);
        });
        // The mission briefing types its description out.
        Wiring.Layout<MenuPreMission>(m =>
        {
            if (m.mTmpDescription == null) m.mTmpDescription = Wiring.Child(m.transform, "TmpDescription", typeof(RectTransform), typeof(TMPro.TextMeshProUGUI)).GetComponent<TMPro.TextMeshProUGUI>();
            if (m.mTmpDescription.GetComponent<TMPTeleType>() == null) m.mTmpDescription.gameObject.AddComponent<TMPTeleType>().mDelay = 0.05f;
        });
        // Each piece of the mission menus (texts, HUD instruments, panels) is an object of its own.
        Wiring.Layout<MenuGameRunning>(m =>
        {
            Pieces(m);
            foreach (UnityEngine.UI.Toggle t in new[] { m.mTglHook, m.mTglGear, m.mTglFlaps })
                if (t.GetComponent<ToggleObjectToggler>() == null) t.gameObject.AddComponent<ToggleObjectToggler>();
        });
        Wiring.Layout<MenuPause>(Pieces);
        Wiring.Layout<MenuFail>(Pieces);
        Wiring.Layout<MenuMissionResults>(Pieces);
        Wiring.Layout<MenuScrambleResults>(Pieces);
        // The direction pointer has a pointer for each of its ten target slots.
        Wiring.Layout<HudRadialDirIndicator2>(h => h.mNumPointers = 10);
        // A trail renders with a material (the contrails' controller scrolls and fades it).
        Wiring.Layout<TrailRenderer>(r =>
        {
            if (r.material == null) r.material = new Material(Shader.Find("Trail"));
        });
        // The interaction table and the pool its effects are spawned from.
        Wiring.Layout<InterActManager>(m =>
        {
            m.mInterActJsonFile = "InterAct";
            if (!m.transform.root.GetComponentsInChildren<SpawnPool>(true).Any(p => p.poolName == "InteractPool"))
                Wiring.Child(m.transform, "InteractPool", typeof(SpawnPool)).GetComponent<SpawnPool>().poolName = "InteractPool";
        });
    }

    /// <summary>The HUD's marker over a target or zone, and the points a target scores.</summary>
    static TargetIndicator2 gIndicator;
    static ScoreBlip gScoreBlip;

    /// <summary>Gives each empty piece of a menu an object of its own, as the menu's prefab has,
    /// rather than the one piece of that type found elsewhere in the scene.</summary>
    static void Pieces(Component c)
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (!typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType.IsAbstract || f.GetValue(c) as UnityEngine.Object) continue;
            GameObject go = Wiring.Child(c.transform, f.Name.Substring(1), typeof(RectTransform));
            f.SetValue(c, f.FieldType == typeof(RectTransform) || f.FieldType == typeof(Transform) ? go.transform : go.AddComponent(f.FieldType));
        }
    }

    /// <summary>A waypoint group and a nav group of eleven empty points each, the fewest the
    /// precision-flight scripts index.</summary>
    static void Points(Transform mission, ref GameObject waypoints, ref GameObject nav)
    {
        if (waypoints != null) return;
        waypoints = Wiring.Child(mission, "WptGroup");
        nav = Wiring.Child(mission, "NavGroup");
        for (int i = 0; i < 11; i++)
        {
            Wiring.Child(waypoints.transform, "Waypoint" + i);
            Wiring.Child(nav.transform, "NavPoint" + i);
        }
    }

    /// <summary>An interaction effect: a particle burst and a sound, with no art.</summary>
    static GameObject Effect(string name)
    {
        GameObject go = EngineHost.NewPrefab(name);
        go.AddComponent<AudioSource>();
        go.AddComponent<ParticleSystem>();
        go.AddComponent<InterActEffect>();
        go.AddComponent<InterActContactVisualizer>().mSounds = new List<AudioClip> { new AudioClip { name = "Impact" } };
        Wiring.WireTree(go);
        return go;
    }
}
