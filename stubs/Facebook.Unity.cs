// Stand-in for the Facebook SDK: Init, app activations, a read-permission login that succeeds with the asked permissions, and a link share that completes as a share through the dialog does (no post id).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        const string NotInitialized = "FB.Init() has not been called";

        public static bool IsInitialized { get; private set; }
        public static int AppActivations { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>Initializes at once and then calls onInitComplete; no overlay ever hides the game here, so onHideUnity is not called.</summary>
        public static void Init(Action onInitComplete = null, Action<bool> onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            if (!IsInitialized)
            {
                Debug.LogError(NotInitialized);
                return;
            }
            AppActivations++;
        }

        /// <summary>Signs the player in with exactly the asked permissions, which CurrentAccessToken holds.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            Result result = new Result();
            if (!IsInitialized) { result.Error = NotInitialized; }
            else { AccessToken.CurrentAccessToken = new AccessToken(Environment.UserName, permissions ?? Enumerable.Empty<string>()); }
            callback?.Invoke(result);
        }

        /// <summary>A share through the dialog: completed, not cancelled, and without a post id.</summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null,
            Action<IShareResult> callback = null)
        {
            Result result = new Result();
            if (!IsInitialized) { result.Error = NotInitialized; }
            callback?.Invoke(result);
        }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        internal AccessToken(string userId, IEnumerable<string> permissions)
        {
            UserId = userId;
            Permissions = permissions.Distinct().ToList().AsReadOnly();
        }
    }

    public interface IResult
    {
        bool Cancelled { get; }
        string Error { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    internal sealed class Result : ILoginResult, IShareResult
    {
        public bool Cancelled { get; set; }
        public string Error { get; set; }
        public string PostId { get; set; }
    }
}
