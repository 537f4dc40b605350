// Stand-in for the Facebook SDK (Facebook.Unity): FB, its results, AccessToken and delegates.
// There is no Facebook here, so it never signs in: Init finishes on a later frame, login answers
// on a later frame with an error, IsLoggedIn stays false, CurrentAccessToken is null and a Graph
// call answers with an error for want of an access token. State is dropped on Engine.Resetting.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }

        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public class AccessToken
    {
        // The token of the signed-in session: none, as the stand-in never signs in.
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; }
    }

    public static class FB
    {
        static FB()
        {
            Engine.Resetting += () =>
            {
                IsInitialized = false;
                AccessToken.CurrentAccessToken = null;
            };
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            Later(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("FB.Init has not finished: the Facebook SDK is not initialized yet");
            }
            Later(() => callback?.Invoke(new Result("Facebook sign-in is not available here")));
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("FB.Init has not finished: the Facebook SDK is not initialized yet");
            }
            Later(() => callback?.Invoke(new Result("No access token: not signed in to Facebook (" + method + " " + query + ")")));
        }

        private static void Later(Action action)
        {
            new AsyncOperation().Begin(action);
        }

        // An answer carrying an error: nothing in it, not cancelled.
        private sealed class Result : ILoginResult, IGraphResult
        {
            internal Result(string error)
            {
                Error = error;
                ResultDictionary = new Dictionary<string, object>();
            }

            public string Error { get; private set; }

            public bool Cancelled
            {
                get { return false; }
            }

            public IDictionary<string, object> ResultDictionary { get; private set; }
        }
    }
}
