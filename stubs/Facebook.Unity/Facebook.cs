// Stand-in for the Facebook SDK (Facebook.Unity): sign-in and sharing, which can't be had. FB.Init
// calls back (initialized); nobody is ever logged in: log-in and share calls answer cancelled, the
// graph API and token refresh answer an error. Every callback runs on the next frame, as the SDK
// answered later.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IAccessTokenRefreshResult : IResult { AccessToken AccessToken { get; } }

    /// <summary>A session's token; there is none (CurrentAccessToken stays null).</summary>
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }
        public IEnumerable<string> Permissions { get; } = new string[0];
    }

    sealed class Result : ILoginResult, IShareResult, IGraphResult, IAccessTokenRefreshResult
    {
        public string Error { get; }
        public IDictionary<string, object> ResultDictionary { get; }
        public string RawResult { get; }
        public bool Cancelled { get; }
        public AccessToken AccessToken => null;

        Result(string error, bool cancelled, string raw)
        {
            Error = error; Cancelled = cancelled; RawResult = raw;
            ResultDictionary = new Dictionary<string, object>();
            if (cancelled) ResultDictionary["cancelled"] = true;
            if (error != null) ResultDictionary["error"] = error;
        }

        internal static Result Cancel() => new Result(null, true, "{\"cancelled\":true}");
        internal static Result Fail(string error) => new Result(error, false, "{\"error\":\"" + error + "\"}");
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => false;

        static FB() { UnityEngine.EngineHost.ResetHook += () => IsInitialized = false; }

        static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
        {
            if (callback != null) UnityEngine.NextFrame.Run(() => callback(result));
        }

        /// <summary>
        /// onHideUnity and authResponse are never used. The SDK calls onHideUnity when its own
        /// views cover or uncover the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
        {
            IsInitialized = true;
            UnityEngine.Debug.Log("FB: initialized (no sign-in here)");
            if (onInitComplete != null) UnityEngine.NextFrame.Run(() => onInitComplete());
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            UnityEngine.Debug.Log("FB: log in asked (" + string.Join(",", permissions ?? new string[0]) + "): cancelled");
            Answer<ILoginResult>(callback, Result.Cancel());
        }

        public static void LogOut() => UnityEngine.Debug.Log("FB: log out");

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            UnityEngine.Debug.Log("FB: API " + method + " " + query + ": not logged in");
            Answer<IGraphResult>(callback, Result.Fail("Not logged in"));
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
            Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            UnityEngine.Debug.Log("FB: feed share " + link + ": cancelled");
            Answer<IShareResult>(callback, Result.Cancel());
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
            {
                Answer<IAccessTokenRefreshResult>(callback, Result.Fail("No access token"));
            }
        }
    }
}
