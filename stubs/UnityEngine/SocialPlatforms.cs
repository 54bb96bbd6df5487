// Stand-in for UnityEngine.SocialPlatforms: the platform interfaces and the default platform, which has no service behind it.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool, string> callback);
        bool authenticated { get; }
        string userName { get; }
        Texture2D image { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    /// <summary>
    /// Unity's own Local platform authenticates its user; this one always refuses.
    /// </summary>
    public class Local : ISocialPlatform
    {
        readonly Impl.LocalUser mLocalUser = new Impl.LocalUser();

        public ILocalUser localUser { get { return mLocalUser; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback?.Invoke(false); }

        public void ReportScore(long score, string board, Action<bool> callback) { callback?.Invoke(false); }

        public void ShowAchievementsUI() { Debug.Log("Social: no platform for the achievements UI"); }

        public void ShowLeaderboardUI() { Debug.Log("Social: no platform for the leaderboard UI"); }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public void Authenticate(Action<bool, string> callback) { callback?.Invoke(false, "no social platform"); }

        public bool authenticated { get { return false; } }

        public string userName { get { return null; } }

        public Texture2D image { get { return null; } }
    }
}
