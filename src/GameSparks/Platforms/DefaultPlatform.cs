/*
 * Supplies the services PlatformBase asks for: a new GameSparksTimer on each GetTimer call, HMAC
 * signing handed to GameSparksUtil.MakeHmac, and a fresh GameSparksWebSocket on each GetSocket
 * call.
 */
using System;
using GameSparks.Core;

namespace GameSparks.Platforms
{
    public class DefaultPlatform : PlatformBase
    {
        public DefaultPlatform()
            : base()
        {
        }

        override public IGameSparksTimer GetTimer()
        {
            return new GameSparksTimer();
        }

        override public string MakeHmac(string stringToHmac, string secret)
        {
            return GameSparksUtil.MakeHmac(stringToHmac, secret);
        }

        override public IGameSparksWebSocket GetSocket(string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error)
        {
            GameSparksWebSocket ret = new GameSparksWebSocket();
            // The url and all four callbacks are passed to Initialize before the socket is
            // returned, so the caller receives it already wired.
            ret.Initialize(url, messageReceived, closed, opened, error);
            return ret;
        }
    }
}
