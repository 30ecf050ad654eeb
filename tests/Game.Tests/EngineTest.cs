using System;
using System.IO;
using UnityEngine;

/// <summary>Starts each test on an empty engine with its own save folder.</summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string mDataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        EngineHost.Reset();
        Application.persistentDataPath = mDataDir;
        GameSparks.Core.GS.DataFolder = Path.Combine(mDataDir, "server");
    }

    /// <summary>Starts the game as the player does and runs until the main menu is up.</summary>
    protected static void StartGame()
    {
        Scenes.Register();
        Scenes.LoadBootup();
        for (int i = 0; i < 600 && MenuManager.Instance?.CurMenuName != "MenuMain"; i++) EngineHost.Step();
        EngineHost.Run(0.5f);
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(mDataDir)) Directory.Delete(mDataDir, true);
    }
}
