// Stand-in for UnityEngine's Social API: Social forwards to the active platform (the Play Games stand-in sets it); with none active, every call fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active != null ? Active.localUser : NoPlatformUser.Instance; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (Active == null)
            {
                callback?.Invoke(false);
                return;
            }
            Active.ReportScore(score, board, callback);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    /// <summary>The user Social answers with while no platform is active: signing in fails.</summary>
    internal sealed class NoPlatformUser : ILocalUser
    {
        public static readonly NoPlatformUser Instance = new NoPlatformUser();

        public bool authenticated { get { return false; } }

        public void Authenticate(Action<bool> callback)
        {
            callback?.Invoke(false);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>The project only names this namespace in `using`; a namespace needs a type to be importable from another assembly.</summary>
    internal static class UsingPlaceholder
    {
    }
}
