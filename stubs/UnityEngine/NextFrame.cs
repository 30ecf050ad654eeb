// Stand-in helper (no Unity counterpart) for the service stand-ins (billing, ads, Facebook): a
// device service answers later, on a frame after the call, so their callbacks are queued here and
// run on the next frame's update. An exception in a callback is logged and the rest still run, as
// Unity logs it and goes on. EngineHost.Reset drops what is queued.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class NextFrame
    {
        static readonly List<(int frame, Action call)> gQueue = new List<(int, Action)>();

        static NextFrame()
        {
            EngineHost.UpdateHook += RunDue;
            EngineHost.ResetHook += () => gQueue.Clear();
        }

        /// <summary>Queues a call for the first update of a later frame than this one.</summary>
        internal static void Run(Action call) => gQueue.Add((Time.frameCount, call));

        static void RunDue()
        {
            foreach (var item in gQueue.ToArray())
            {
                if (item.frame >= Time.frameCount) continue;
                gQueue.Remove(item);
                try { item.call(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
