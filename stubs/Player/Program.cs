// The start: a console program that plays the Unity player's part. It lays out the first
// scene, registers the scenes the game loads by name, runs frames and reads typed commands.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        for (int i = 0; i < args.Length - 1; i++)
            if (args[i] == "--data") Application.persistentDataPath = Path.GetFullPath(args[i + 1]);

        // The game server's stand-in keeps what it stores beside the device's files.
        GameSparks.Core.GS.DataFolder = Path.Combine(Application.persistentDataPath, "server");
        Scenes.Register();
        Scenes.LoadBootup();
        EngineHost.Step();
        Commands.Screen();

        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (!Commands.Run(line)) break;
        }
        return 0;
    }
}
