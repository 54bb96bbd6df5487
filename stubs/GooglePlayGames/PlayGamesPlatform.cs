// Stand-in for GooglePlayGames.PlayGamesPlatform of Google Play Games: sign-in answers as a device does (failure when GPGS_SIGNIN_FAIL=1), reports are kept and logged.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class PlayGamesLocalUser : ILocalUser
        {
            public bool mAuthenticated;
            public string mUserName;
            public Texture2D mImage;

            /// <summary>
            /// Sign-in succeeds with the OS user name and a blank image unless GPGS_SIGNIN_FAIL is
            /// 1; the real plugin signs in through Play Games.
            /// </summary>
            public void Authenticate(Action<bool, string> callback)
            {
                if (Environment.GetEnvironmentVariable("GPGS_SIGNIN_FAIL") == "1")
                {
                    mAuthenticated = false;
                    callback?.Invoke(false, "Authentication failed");
                    return;
                }

                mAuthenticated = true;
                mUserName = Environment.UserName;
                mImage = new Texture2D(96, 96);
                callback?.Invoke(true, "");
            }

            public bool authenticated { get { return mAuthenticated; } }

            public string userName { get { return mAuthenticated ? mUserName : ""; } }

            public Texture2D image { get { return mAuthenticated ? mImage : null; } }
        }

        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Instance { get; private set; }

        readonly PlayGamesLocalUser mLocalUser = new PlayGamesLocalUser();

        public readonly PlayGamesClientConfiguration configuration;
        public readonly Dictionary<string, double> achievementProgress = new Dictionary<string, double>();
        public readonly Dictionary<string, long> leaderboardScores = new Dictionary<string, long>();

        PlayGamesPlatform(PlayGamesClientConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null)
                Instance = new PlayGamesPlatform(new PlayGamesClientConfiguration());
            Social.Active = Instance;
            return Instance;
        }

        static void Log(string message)
        {
            if (DebugLogEnabled)
                Debug.Log(" *** [Play Games Plugin] " + message);
        }

        public ILocalUser localUser { get { return mLocalUser; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!mLocalUser.mAuthenticated)
            {
                Log("ReportProgress can only be called after authentication.");
                callback?.Invoke(false);
                return;
            }

            double before;
            achievementProgress.TryGetValue(achievementID, out before);
            achievementProgress[achievementID] = Math.Max(before, progress);
            Log("ReportProgress, id=" + achievementID + ", progress=" + progress);
            callback?.Invoke(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!mLocalUser.mAuthenticated)
            {
                Log("ReportScore can only be called after authentication.");
                callback?.Invoke(false);
                return;
            }

            long best;
            if (!leaderboardScores.TryGetValue(board, out best) || score > best)
                leaderboardScores[board] = score;
            Log("ReportScore: score=" + score + ", board=" + board);
            callback?.Invoke(true);
        }

        /// <summary>
        /// This only logs, while the real plugin opens the Play Games screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Log("ShowAchievementsUI, signed in: " + mLocalUser.mAuthenticated);
        }

        public void ShowLeaderboardUI()
        {
            Log("ShowLeaderboardUI, signed in: " + mLocalUser.mAuthenticated);
        }
    }
}
