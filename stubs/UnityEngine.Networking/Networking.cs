// Stand-in for Unity's web requests (UnityEngine.WWW, the UnityEngine.Networking namespace) and
// Ping. No request leaves the machine: WWW reads file:// URLs (at once) and answers any other URL
// with an error. Ping answers loopback addresses (127.0.0.0/8, ::1, localhost) in 1 ms; any other
// address is done with time -1 (no answer), without sending anything.
using System;
using System.IO;
using System.Net;

namespace UnityEngine
{
    /// <summary>A download: yield it in a coroutine; done as soon as it is made.</summary>
    public class WWW : CustomYieldInstruction
    {
        public byte[] bytes { get; }
        public string error { get; }

        public WWW(string url)
        {
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = new Uri(url).LocalPath;
                if (File.Exists(path)) bytes = File.ReadAllBytes(path);
                else error = "Couldn't open file " + path;
            }
            else error = "Cannot connect to destination host";
            bytes = bytes ?? new byte[0];
            if (error != null) Debug.Log("WWW " + url + ": " + error);
        }

        public override bool keepWaiting => false;

        public AssetBundle assetBundle => error == null ? AssetBundle.LoadFromMemory(bytes) : null;

        public Texture2D texture
        {
            get { var t = new Texture2D(8, 8); t.LoadImage(bytes); return t; }
        }
    }

    public sealed class Ping
    {
        public bool isDone { get; }
        /// <summary>Round trip in ms; -1 when there was no answer.</summary>
        public int time { get; }

        public Ping(string address)
        {
            bool loopback = address == "localhost" || (IPAddress.TryParse(address, out IPAddress ip) && IPAddress.IsLoopback(ip));
            isDone = true;
            time = loopback ? 1 : -1;
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Only the namespace is used (GameLogic.cs, MenuStore.cs): no caller makes a request.</summary>
    public class UnityWebRequest
    {
    }
}
