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
    }

    public void Dispose()
    {
        EngineHost.Reset();
        if (Directory.Exists(mDataDir)) Directory.Delete(mDataDir, true);
    }
}
