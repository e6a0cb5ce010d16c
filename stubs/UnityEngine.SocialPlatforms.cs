// Stand-in for UnityEngine's Social API: Social forwards to the active platform (the Play Games stand-in sets it); with none active, a score report fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }

        public static ILocalUser localUser { get { return Active.localUser; } }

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
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>The project only names this namespace in `using`; a namespace needs a type to be importable from another assembly.</summary>
    internal static class UsingPlaceholder
    {
    }
}
