/*
 * Plays missions through the menus as a player would and checks what they award, how they fail and
 * what the HUD shows. Fly starts the game and lets a test lay out mission objects or change the
 * profile while the main menu is up. It then loads the mission and waits for the running HUD.
 * Trigger builds the trigger objects a scene would hold, and FlyThrough moves one onto the
 * aircraft and back so the mission sees it flown. RunUntil steps frames and fails once a wait
 * passes its limit.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests : EngineTest
{
    static GameLogic Game => UnityEngine.Object.FindObjectOfType<GameLogic>();
    static string Menu => MenuManager.Instance.CurMenuName;
    static T Top<T>() where T : MenuBase => (T)MenuManager.Instance.Top().Menu;
    static AircraftBase Plane => Game.PlayerAircraft;

    /// <summary>Starts the game and loads the mission as the control-style menu's Fly does, then
    /// runs until the mission script has put up the running HUD and opens the throttle.</summary>
    static void Fly(string uuid, Action<GameLogic> before = null)
    {
        StartGame();
        // Runs after the main menu is up and before the mission info is set, so layouts and
        // profile changes are in place when the mission loads.
        before?.Invoke(Game);
        Game.CurMissionInfo = MissionInfoList.CreateFromResource("Databases/Missions").FindMissionInfoByUuid(uuid);
        MenuManager.Instance.Pop();
        MenuManager.Instance.Push("MenuLoadMission");
        RunUntil(() => Menu == "MenuGameRunning");
        Top<MenuGameRunning>().OnThrottleChanged(1f);
    }

    /// <summary>Taps the top menu's button of that name.</summary>
    static void Tap(string button) =>
        MenuManager.Instance.Top().GetComponentsInChildren<UnityEngine.UI.Button>().First(b => b.name == button).OnPointerClick(null);

    static void RunUntil(Func<bool> done, float seconds = 120f)
    {
        // Counts 1/60 s per step, so the 120 s default allows 7,200 steps. On timeout the message
        // names the menu that was up.
        for (float t = 0f; !done(); t += 1f / 60f)
        {
            Assert.True(t < seconds, "timed out; menu " + Menu);
            EngineHost.Step();
        }
    }

    /// <summary>A trigger object of the kind, as a scene lays one out under the mission.</summary>
    static GameObject Trigger<T>(Component mission, string name, Action<T> setup = null) where T : Component
    {
        var go = Wiring.Child(mission.transform, name, typeof(BoxCollider), typeof(T));
        // Marked as a trigger, so the aircraft passes through it and the component gets enter
        // events instead of a collision.
        go.GetComponent<BoxCollider>().isTrigger = true;
        setup?.Invoke(go.GetComponent<T>());
        return go;
    }

    /// <summary>Moves a trigger onto the aircraft for a frame: the aircraft flies through it.</summary>
    static void FlyThrough(GameObject go)
    {
        Vector3 at = go.transform.position;
        // Moving the trigger onto the aircraft for 0.05 s gives an enter. Moving it back and
        // running again gives the exit before the next check.
        go.transform.position = Plane.transform.position;
        EngineHost.Run(0.05f);
        go.transform.position = at;
        EngineHost.Run(0.05f);
    }

    [Fact]
    public void MissionSuccessAwardsStarsAndResultsPaySilverGoldStatsAndAchievement()
    {
        Fly("M0101", game => Wiring.Layout<Mission0101>(m =>
        {
            m.mCheckpointA = Trigger<Checkpoint>(m, "CheckpointA");
            m.mCheckpointB = Trigger<Checkpoint>(m, "CheckpointB");
            m.mCheckpointFinal = Trigger<Checkpoint>(m, "CheckpointFinal");
            m.mBuzzTowerTrigger = Trigger<PlayerZoneTrigger>(m, "BuzzTowerTrigger", z => { z.mTag = "Player"; z.mTriggerOnEnter = true; });
        }));
        var mission = UnityEngine.Object.FindObjectOfType<Mission0101>();
        int silver = Game.Profile.mSilver, gold = Game.Profile.mGold;

        MenuGameRunning hud = Top<MenuGameRunning>();
        // The tower trigger must flash its message and complete objective 3 at once.
        FlyThrough(mission.mBuzzTowerTrigger);
        Assert.Equal("Buzzed the Tower!", hud.mHudFlashMessage.mTmpMessage[0].text);
        Assert.Equal("Objective 3 Complete!", hud.GetComponentInChildren<HudObjectiveMessage>().mTmpMessage.text);
        foreach (GameObject cp in new[] { mission.mCheckpointA, mission.mCheckpointB, mission.mCheckpointFinal })
        {
            // Each checkpoint is flown only once it is active and marked current, in the order A,
            // B, final.
            RunUntil(() => cp.activeInHierarchy && cp.GetComponent<Checkpoint>().mMode == Checkpoint.MODE.CURRENT);
            FlyThrough(cp);
        }
        RunUntil(() => Menu == "MenuMissionResults");
        EngineHost.Run(1f);

        // Every objective must have its star, with 10 gold added, one mission completed, and the
        // three checkpoints counted as rings.
        Assert.All(Enumerable.Range(0, Constants.NUM_OBJECTIVES), i => Assert.True(Game.Profile.HasStar(1, 1, i)));
        Assert.Equal(gold + 10, Game.Profile.mGold);
        // 1,500 for the four stars plus the promotion to Second Lieutenant.
        Assert.Equal(silver + 1500 + 500, Game.Profile.mSilver);
        Assert.Equal(1, Game.Profile.mMissionsCompleted);
        Assert.Equal(3, Game.Profile.mRingsHit);
        Assert.True(Game.Profile.HasAchievement(0));
    }

    [Theory]
    [InlineData(PurchasablesInfo.ITEMS.CATALINA, true)]
    [InlineData(PurchasablesInfo.ITEMS.AVENGER, false)]
    public void KoshnarasSecondSubGivesStarFourOnlyToACatalinaWhichHasNoCarrier(PurchasablesInfo.ITEMS aircraft, bool catalina)
    {
        var subs = new GameObject[2];
        Fly("M0603", game =>
        {
            // The aircraft is swapped before loading, so the mission sets itself up for a Catalina
            // or an Avenger.
            game.CurAircraftInfo = AircraftInfoList.CreateFromResource("Databases/Aircraft").GetItemFromUuid((uint)aircraft);
            Wiring.Layout<Mission0603>(m =>
            {
                for (int i = 0; i < subs.Length; i++)
                    subs[i] = Trigger<TargetBase>(m, "Sub" + i, t => t.gameObject.AddComponent<Classify>().mCats = Classify.C.GROUP1);
            });
        });
        var mission = UnityEngine.Object.FindObjectOfType<Mission0603>();
        Assert.StartsWith(aircraft == PurchasablesInfo.ITEMS.CATALINA ? "PBY-Catalina" : "TBF-Avenger", Plane.name);
        // The carrier must be hidden only for the Catalina.
        Assert.Equal(catalina, !mission.mCarrier.activeSelf);

        // Reporting damage at 0 to both subs must earn star 0 with either aircraft. The further 10
        // s lets star 3 and the water landing zone appear, but only for the Catalina.
        foreach (GameObject sub in subs) sub.GetComponent<TargetBase>().OnDamage(0f);
        RunUntil(() => Game.PlayerStat.HasStar(0));
        EngineHost.Run(10f);
        Assert.Equal(catalina, Game.PlayerStat.HasStar(3));
        Assert.Equal(catalina, mission.mWaterLandingZone.activeSelf);
    }

    [Theory]
    [InlineData(ProjectileBase.TYPE.TORPEDO, true)]
    [InlineData(ProjectileBase.TYPE.BOMB, false)]
    public void BattleshipGivesItsStarsOnlyWhenTorpedoed(ProjectileBase.TYPE weapon, bool torpedo)
    {
        TargetBase battleship = null;
        Fly("M0705", game =>
        {
            game.CurAircraftInfo = AircraftInfoList.CreateFromResource("Databases/Aircraft").GetItemFromUuid((uint)PurchasablesInfo.ITEMS.AVENGER_PREMIUM);
            Wiring.Layout<Mission0705>(m => battleship = Trigger<TargetBase>(m, "Battleship", t => t.gameObject.AddComponent<Classify>().mCats = Classify.C.GROUP1).GetComponent<TargetBase>());
        });

        // Only the projectile type differs between the two cases. One step lets the mission react.
        battleship.OnDamage(new DamageTaker.DamageInfo { pct = 0f, projectileType = weapon });
        EngineHost.Step();
        // A torpedo earns stars 0 and 3 and the success flash. A bomb earns neither and shows the
        // warning instead.
        Assert.Equal(torpedo, Game.PlayerStat.HasStar(0));
        Assert.Equal(torpedo, Game.PlayerStat.HasStar(3));
        MenuGameRunning hud = Top<MenuGameRunning>();
        Assert.Equal(torpedo, hud.mHudFlashMessage.mTmpMessage[0].text == "Battleship Torpedoed And Destroyed");
        Assert.Equal(!torpedo, hud.mHudFlashWarning.mTmpMessage[0].text == "Must Destroy With Torpedoes");
    }

    [Fact]
    public void LeavingTheLegalAreaFailsAndAbortReturnsToTheMissions()
    {
        Fly("M0101");
        // 20 km out along z is outside the legal area of M0101.
        Plane.transform.position = new Vector3(0f, 300f, 20000f);
        RunUntil(() => Menu == "MenuFail");
        Assert.Equal("You flew outside the legal area!", Top<MenuFail>().mTxtReasonFail.text);

        Top<MenuFail>().OnAbort();
        RunUntil(() => Menu == "MenuMissions");
        Assert.Null(UnityEngine.Object.FindObjectOfType<MissionBase>());
    }

    [Theory]
    [InlineData("M0101", "MISSION FAILED")]
    [InlineData("F01", "FREE FLIGHT")]
    public void CrashFailsWithTheCrashReason(string mission, string header)
    {
        Fly(mission);
        // Waits until the aircraft's body is no longer kinematic, so the crash is left to physics.
        RunUntil(() => !Plane.GetComponent<Rigidbody>().isKinematic);
        // At 3 m up and sinking at 60 m/s, the aircraft reaches the ground within a few steps.
        Plane.transform.position = new Vector3(0f, 3f, 0f);
        Plane.GetComponent<Rigidbody>().velocity = new Vector3(0f, -60f, 60f);
        RunUntil(() => Menu == "MenuFail");
        // Missions and free flight give the same crash reason but head the fail menu differently.
        Assert.Equal(header, Top<MenuFail>().mTxtHeader.text);
        Assert.Equal("You crashed!", Top<MenuFail>().mTxtReasonFail.text);
    }

    [Fact]
    public void PauseRestartsTheMissionAndItsMenuButtonLeavesIt()
    {
        Fly("M0101");
        Tap("BtnPause");
        RunUntil(() => Menu == "MenuPause");
        Assert.Equal(0f, EvTime.timeScaleGame);

        // The restart must pass through the pre-mission menu with exactly one Mission0101 loaded,
        // and game time must be back at 1 once the mission is running.
        Tap("BtnRestart");
        RunUntil(() => Menu == "MenuPreMission");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Mission0101>());
        RunUntil(() => Menu == "MenuGameRunning");
        Assert.Equal(1f, EvTime.timeScaleGame);

        Tap("BtnPause");
        RunUntil(() => Menu == "MenuPause");
        Tap("BtnAbort");
        RunUntil(() => Menu == "MenuMissions");
        Assert.Null(UnityEngine.Object.FindObjectOfType<MissionBase>());
    }

    [Fact]
    public void FreeFlightFliesUntilThePlayerPausesAndLeaves()
    {
        Fly("F01");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MissionFreeFlight>());
        // Free flight must still show the running HUD after 20 s.
        EngineHost.Run(20f);
        Assert.Equal("MenuGameRunning", Menu);

        Top<MenuGameRunning>().OnPause();
        RunUntil(() => Menu == "MenuPause");
        Top<MenuPause>().OnMenu();
        RunUntil(() => Menu == "MenuMain");
    }

    [Theory]
    [InlineData(1f)]
    [InlineData(0f)]
    public void ScrambleTargetsRespawnChainedPointsMultiplyAndResultsBankThem(float respawnDelay)
    {
        TargetBase target = null;
        Fly("S01", game => Wiring.Layout<MissionScramble>(m =>
        {
            m.mTimeLimit = 20;
            target = Trigger<TargetBase>(m, "Target", t => { t.mPoints = 100; t.mResetAfterDestroyed = true; t.mRespawnDelay = respawnDelay; }).GetComponent<TargetBase>();
        }));

        // The first hit reported pays 100. With a 1 s delay the target has respawned by the second
        // hit 1.5 s later. As a chained kill that hit pays 150, making 250.
        target.OnDamage(0f);
        EngineHost.Run(1.5f);
        target.OnDamage(0f);
        Assert.Equal(100 + 150, Game.PlayerStat.mScramblePoints);
        // One step lets the HUD show the new total.
        EngineHost.Step();
        Assert.Equal(250, Top<MenuGameRunning>().mHudEarnedSilver.GetPoints());

        int silver = Game.Profile.mSilver;
        // With its 20 s limit the mission ends on its own, and the results add the 250 points to
        // silver.
        RunUntil(() => Menu == "MenuScrambleResults");
        Assert.Equal(silver + 250, Game.Profile.mSilver);
        Top<MenuScrambleResults>().OnBackToBase();
        RunUntil(() => Menu == "MenuMain" || Menu == "MenuUpSell");
    }

    [Fact]
    public void CheckpointCountsOnlyWhenCurrentAndFlownByThePlayer()
    {
        Fly("M0101", game => Wiring.Layout<Mission0101>(m =>
        {
            m.mCheckpointA = Trigger<Checkpoint>(m, "CheckpointA");
            m.mCheckpointB = Trigger<Checkpoint>(m, "CheckpointB");
        }));
        var mission = UnityEngine.Object.FindObjectOfType<Mission0101>();

        // Checkpoint B isn't current yet and the other object isn't the player, so neither of them
        // counts a ring.
        FlyThrough(mission.mCheckpointB);
        // A rigidbody with a collider placed inside A, so a body that isn't the player's enters
        // it.
        var other = new GameObject("Other", typeof(Rigidbody), typeof(BoxCollider));
        other.transform.position = mission.mCheckpointA.transform.position;
        EngineHost.Run(0.1f);
        Assert.Equal(0, Game.PlayerStat.mRingsHit);

        FlyThrough(mission.mCheckpointA);
        Assert.Equal(1, Game.PlayerStat.mRingsHit);
    }

    [Fact]
    public void PrecisionFlightPathEndsOnItsLastPoint()
    {
        Fly("M1004", game => Wiring.Layout<Mission0904>(m =>
        {
            m.mWptGroup = Wiring.Child(m.transform, "Checkpoints");
            m.mNavGroup = Wiring.Child(m.transform, "Path");
            // Eleven checkpoints and eleven path points, with the points 1,000 m apart along x at
            // 5,000 m up and 20 km out.
            for (int i = 0; i < 11; i++)
            {
                Trigger<Checkpoint>(m.mWptGroup.transform, "Checkpoint" + i);
                Wiring.Child(m.mNavGroup.transform, "Point" + i).transform.position = new Vector3(1000f * i, 5000f, 20000f);
            }
        }));
        GameObject checkpoints = UnityEngine.Object.FindObjectOfType<Mission0904>().mWptGroup;

        int hits = 0;
        // Flies through whichever checkpoint is current until the group is switched off. The loop
        // is capped at 30 so a path that never ends fails instead of hanging. Exactly 11 passes
        // must end it.
        while (checkpoints.activeSelf && hits < 30)
        {
            RunUntil(() => checkpoints.GetComponentsInChildren<Checkpoint>().Any(c => c.mMode == Checkpoint.MODE.CURRENT));
            FlyThrough(checkpoints.GetComponentsInChildren<Checkpoint>().First(c => c.mMode == Checkpoint.MODE.CURRENT).gameObject);
            hits++;
        }
        Assert.Equal(11, hits);
    }

    [Fact]
    public void CameraDirectorPicksTheCameraModeByWeapon()
    {
        // Two purchasables are added before loading so the other weapon categories below can be
        // selected.
        Fly("M0101", game => { game.Profile.AddPurchasable(15001000); game.Profile.AddPurchasable(21001000); });
        AircraftWeaponSystem weapons = Plane.GetWeaponSystem();

        weapons.SetWeapon(PurchasablesInfo.CATEGORIES.CAMERA);
        EngineHost.Run(0.1f);
        // Each weapon category must switch the player camera's mode within 0.1 s: camera for the
        // camera, bomb for bombs and follow for guns.
        Assert.Equal(CamAircraft.MODE2.CAMERA, Game.mCamPlayer.mMode2);

        weapons.SetWeapon(PurchasablesInfo.CATEGORIES.BOMBS);
        EngineHost.Run(0.1f);
        Assert.Equal(CamAircraft.MODE2.BOMB, Game.mCamPlayer.mMode2);

        weapons.SetWeapon(PurchasablesInfo.CATEGORIES.GUNS);
        EngineHost.Run(0.1f);
        Assert.Equal(CamAircraft.MODE2.FOLLOW, Game.mCamPlayer.mMode2);
    }

    [Fact]
    public void AircraftHittingTheMissionTerrainSpawnsTheEffectFromThePool()
    {
        Fly("M0101");
        RunUntil(() => !Plane.GetComponent<Rigidbody>().isKinematic);
        Plane.transform.position = new Vector3(0f, 3f, 0f);
        Plane.GetComponent<Rigidbody>().velocity = new Vector3(0f, -60f, 60f);

        // The impact effect must appear within 1 s of game time.
        RunUntil(() => UnityEngine.Object.FindObjectOfType<eV.InterActEffect>() != null, 1f);
        Assert.Equal("InterAct/Impact", UnityEngine.Object.FindObjectOfType<eV.InterActEffect>().mEffectInfo.mPrefabName);
    }

    [Fact]
    public void HudAltitudeAndSpeedFollowTheAircraft()
    {
        Fly("M0101");
        MenuGameRunning hud = Top<MenuGameRunning>();
        EngineHost.Run(1f);
        // Altitude and airspeed are shown cut to whole numbers, with ft and kts after them.
        Assert.Equal((int)Plane.Agl + " ft", hud.mHudAltitude.mText.text);
        Assert.Equal((int)Plane.Airspeed + " kts", hud.mHudAirspeed.mText.text);

        // After a 500 m rise, the altitude text must follow within 0.1 s.
        Plane.transform.position += Vector3.up * 500f;
        EngineHost.Run(0.1f);
        Assert.Equal((int)Plane.Agl + " ft", hud.mHudAltitude.mText.text);
    }

    [Fact]
    public void HudHealthBarFadesFromTheHealthBeforeTheLastHit()
    {
        Fly("M0101");
        UiVuMeter bar = Top<MenuGameRunning>().mHudHealthIndicator.mHealthBar;
        DamageTaker health = Plane.GetComponent<DamageTaker>();
        // The bar's target is read after the first hit. After one step, the second hit must lower
        // the target while the fading bar starts from the first target.
        health.DoDamage(100f, null, null, ProjectileBase.TYPE.BULLET, true);
        float afterFirst = bar.mTarget;
        EngineHost.Step();
        health.DoDamage(100f, null, null, ProjectileBase.TYPE.BULLET, true);

        Assert.True(bar.mTarget < afterFirst);
        Assert.Equal(afterFirst, bar.mBarPrev.fillAmount);
    }

    [Fact]
    public void StallWarningShowsForItsDurationThenHides()
    {
        Fly("M0101");
        MenuGameRunning hud = Top<MenuGameRunning>();
        hud.StallWarning("DEEP STALL!");
        EngineHost.Run(0.5f);
        // The warning must be up half a second in and gone once its full duration has passed
        // again.
        Assert.True(hud.mHudStallWarning.gameObject.activeSelf);

        EngineHost.Run(hud.mHudStallWarning.mDuration);
        Assert.False(hud.mHudStallWarning.gameObject.activeSelf);
    }
}
