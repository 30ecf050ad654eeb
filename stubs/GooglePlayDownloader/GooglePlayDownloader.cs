// Stand-in for the Google Play OBB Downloader plugin (GooglePlayDownloader), which fetches the
// app's expansion file from the store and can't be had. The expansion folder is the device's files
// folder (Application.persistentDataPath) and the main expansion (OBB) file is a blank placeholder
// there, made when its path is asked for or a fetch is asked. Each fetch is logged and counted.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
    /// <summary>How many times FetchOBB was asked.</summary>
    public static int FetchCount { get; private set; }

    static GooglePlayDownloader() { EngineHost.ResetHook += () => FetchCount = 0; }

    public static string GetExpansionFilePath() => Application.persistentDataPath;

    /// <summary>The main expansion file in that folder (a blank placeholder, made if missing);
    /// null when no folder is given.</summary>
    public static string GetMainOBBPath(string expansionFilePath)
    {
        if (string.IsNullOrEmpty(expansionFilePath)) return null;
        return Placeholder(Path.Combine(expansionFilePath, "main.1." + Application.identifier + ".obb"));
    }

    public static void FetchOBB()
    {
        FetchCount++;
        string path = GetMainOBBPath(GetExpansionFilePath());
        Debug.Log("GooglePlayDownloader: fetch OBB -> " + path);
    }

    static string Placeholder(string path)
    {
        if (!File.Exists(path))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, new byte[0]);
        }
        return path;
    }
}
