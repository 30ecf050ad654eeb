/*
 * Covers four paths through the game. The first starts the game to the main menu, saves a profile,
 * resets the engine and starts again to check that the saved silver comes back. The second writes
 * a profile with scrambling and reads it back. The third checks that messages are routed by type.
 * The fourth checks how the context manager orders its markers and lets them expire. Each test
 * gets an engine reset and a fresh temporary save folder from EngineTest, and that folder is
 * deleted only in Dispose.
 */
using System.IO;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CoreTests : EngineTest
{
    [Fact]
    public void FirstStartReachesMainMenuAndSecondStartLoadsTheProfile()
    {
        StartGame();
        Assert.Equal("MenuMain", MenuManager.Instance.CurMenuName);
        Assert.Equal("CamHangar1", eV.CameraManager.instance.GetCurCamera().name);
        Assert.False(SceneManager.GetSceneByName("Bootup").isLoaded);
        Assert.True(Directory.Exists(GameLogic.GetSavePath()));
        var game = Object.FindObjectOfType<GameLogic>();
        game.Profile.mSilver = 4242;
        // The save goes to disk under mDataDir, which the reset below leaves in place, so the
        // second start can read 4242 back instead of creating a new profile.
        game.SaveProfile(false);

        EngineHost.Reset();
        StartGame();

        Assert.Equal(4242, Object.FindObjectOfType<GameLogic>().Profile.mSilver);
    }

    [Fact]
    public void ProfileSavedScrambledLoadsBackTheSameValues()
    {
        Directory.CreateDirectory(mDataDir);
        string file = Path.Combine(mDataDir, "profile.dat");
        var saved = new Profile();
        saved.SetName("Pilot");
        saved.mSilver = 4321;
        saved.mOwnedUUID.Add(new Purchaseable(13001000, 1));

        saved.SaveToJsonFile(file, true);
        var loaded = new Profile();
        loaded.LoadFromJsonFile(file, true);

        // The raw file text is checked for the name, so scrambling must keep a plain-text name out
        // of the file while the load below still gets "Pilot" back.
        Assert.DoesNotContain("Pilot", File.ReadAllText(file));
        Assert.Equal("Pilot", loaded.mName);
        Assert.Equal(4321, loaded.mSilver);
        Assert.Equal(13001000u, loaded.mOwnedUUID[0].uuid);
    }

    [Fact]
    public void MessageReachesOnlyTheHandlerAddedForIt()
    {
        int profile = 0, settings = 0;
        MsgProfileChanged.Add(m => profile++);
        MsgSettingsChanged.Add(m => settings++);

        // Both handlers are registered before the send, so a count of 0 for settings shows that a
        // message of one type reaches no handler of another.
        MsgProfileChanged.Send();

        Assert.Equal(1, profile);
        Assert.Equal(0, settings);
    }

    [Fact]
    public void ContextManagerKeepsNewestOnTopAndDropsExpiredMarker()
    {
        var manager = new GameObject("ContextManager").AddComponent<ContextManager>();
        var older = new GameObject("Older");
        var newer = new GameObject("Newer");
        newer.transform.position = new Vector3(5f, 0f, 0f);

        // The two objects sit at different positions (x of 0 and 5), so the returned target
        // position shows which marker is on top.
        MsgNewContext.Send(older, older.transform.position);
        MsgNewContext.Send(newer, newer.transform.position);
        Assert.Equal(newer.transform.position, manager.GetContextTarget());

        // A later message for the same object gives it a life, which then runs out.
        MsgNewContext.Send(newer, newer.transform.position, 0.5f);
        // Runs well past the 0.5 life given to the newer marker, so that marker has expired before
        // the checks below.
        EngineHost.Run(1f);

        // A count of 1 shows that the expired marker was removed outright rather than moved below
        // the older one, and the older marker is now on top.
        Assert.Equal(1, manager.GetTargetCount());
        Assert.Equal(older.transform.position, manager.GetContextTarget());
    }
}
