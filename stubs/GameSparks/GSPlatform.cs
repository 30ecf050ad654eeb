// Stand-in for the GameSparks SDK (the game's backend server SDK, which can't be had): the
// platform layer that the game's DefaultPlatform (src/GameSparks/Platforms) overrides: timer,
// HMAC and web socket. The server here is in-process (GSServer.cs), so nothing connects: the
// timer and socket only hold what they are given, and responses are delivered by GS.Pump().
// In Unity the platform object is a component on a scene object; here PlatformBase is a plain
// class, and the host's frame loop calls GS.Pump() in its place.
using System;
using System.Security.Cryptography;
using System.Text;

namespace GameSparks.Platforms
{
    /// <summary>What a platform supplies to the SDK.</summary>
    public abstract class PlatformBase
    {
        protected PlatformBase()
        {
        }

        public abstract IGameSparksTimer GetTimer();

        public abstract string MakeHmac(string stringToHmac, string secret);

        public abstract IGameSparksWebSocket GetSocket(string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error);
    }

    /// <summary>A platform's timer. The in-process server needs none, so it has no members.</summary>
    public interface IGameSparksTimer
    {
    }

    /// <summary>The default timer; it never fires (GS.Pump() paces the responses).</summary>
    public class GameSparksTimer : IGameSparksTimer
    {
    }

    /// <summary>A platform's connection to the server. Nothing connects in-process.</summary>
    public interface IGameSparksWebSocket
    {
    }

    /// <summary>
    /// The default socket. Initialize keeps the url and callbacks; no connection is made, so none
    /// of them is ever called.
    /// </summary>
    public class GameSparksWebSocket : IGameSparksWebSocket
    {
        private string mUrl;
        private Action<string> mMessageReceived;
        private Action mClosed;
        private Action mOpened;
        private Action<string> mError;

        public void Initialize(string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error)
        {
            mUrl = url;
            mMessageReceived = messageReceived;
            mClosed = closed;
            mOpened = opened;
            mError = error;
        }
    }

    public static class GameSparksUtil
    {
        /// <summary>HMAC-SHA256 of stringToHmac keyed by secret (both UTF-8), as Base64.</summary>
        public static string MakeHmac(string stringToHmac, string secret)
        {
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret ?? string.Empty)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(stringToHmac ?? string.Empty)));
            }
        }
    }
}
