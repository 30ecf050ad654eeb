// Stand-in for Unity Ads (UnityEngine.Advertisements), which can't be had. No ad is ready unless a
// test says so (TestHookSetReady per placement); Show logs the placement and, on the next frame
// (as a shown ad closes later), reports the result a test set (TestHookShowResult, default Failed)
// through ShowOptions.resultCallback.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static readonly HashSet<string> gReady = new HashSet<string>();

        static Advertisement() { EngineHost.ResetHook += () => { gReady.Clear(); TestHookShowResult = ShowResult.Failed; }; }

        /// <summary>Test hook: the result that Show reports (default Failed).</summary>
        public static ShowResult TestHookShowResult { get; set; } = ShowResult.Failed;

        /// <summary>Test hook: makes an ad ready (or not) for the placement.</summary>
        public static void TestHookSetReady(string placementId, bool ready)
        {
            if (ready) gReady.Add(placementId); else gReady.Remove(placementId);
        }

        public static void Initialize(string gameId, bool testMode) =>
            Debug.Log("Advertisement: initialized (" + gameId + ", test mode " + testMode + "): no ads unless a test readies one");

        public static bool IsReady(string placementId) => placementId != null && gReady.Contains(placementId);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = IsReady(placementId) ? TestHookShowResult : ShowResult.Failed;
            Debug.Log("Advertisement: show " + placementId + " -> " + result);
            Action<ShowResult> callback = showOptions?.resultCallback;
            if (callback != null) NextFrame.Run(() => callback(result));
        }
    }
}
