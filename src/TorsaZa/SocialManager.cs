/*
 * Wraps Unity's Social API for sign-in, profile data, achievements and leaderboards. Only the
 * Google Play branches do anything. The instance is a lazy singleton. Login configures and
 * activates Play Games and starts authentication, which completes asynchronously in
 * AuthenticateHandler. That handler sets m_bLoginFlag and m_bConnectCompleteFlag. Achievement and
 * leaderboard calls are dropped while m_bLoginFlag is false, but the profile getters ask
 * Social.localUser directly.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using TorsaZa;

namespace TorsaZa
{
    public class SocialManager : MonoBehaviour
    {
        #region 초기화

        private static SocialManager _instance = null;
        /// <summary>
        /// Finds an existing SocialManager in the scene or creates one on a new GameObject. Only
        /// one created here is kept across scene loads.
        /// </summary>
        public static SocialManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<SocialManager>();

                    if (_instance == null)
                    {
                        GameObject container = new GameObject("SocialManager");
                        DontDestroyOnLoad(container);
                        _instance = container.AddComponent<SocialManager>();
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Within this class, AuthenticateHandler sets this flag and Initialize clears it. It gates
        /// SetAchievement, ShowAchievement, ShowLeaderboard and SetLeaderBoardScore.
        /// </summary>
        public bool m_bLoginFlag = false;
        /// <summary>
        /// Turns true once authentication has answered, whether it succeeded or failed, which lets
        /// polling code tell a pending login from a failed one.
        /// </summary>
        public bool m_bConnectCompleteFlag = false;
        public bool ShadowSaveFlag = false;
        /// <summary>
        /// While this flag is true, SetLeaderBoardScore drops every score without reporting it.
        /// </summary>
        public bool mLeaderBoardSendFailedFlag = false;

        /// <summary>
        /// Clears the login flag, so every gated call is ignored until a later successful
        /// authentication; the type branches do nothing further.
        /// </summary>
        public void Initialize(EltaLio.SocialType eSocialType = EltaLio.SocialType.GooglePlay)
        {
            m_bLoginFlag = false;
            switch (eSocialType)
            {
                case EltaLio.SocialType.GooglePlay:

                    break;
                case EltaLio.SocialType.GameCenter:

                    break;
                case EltaLio.SocialType.Facebook:

                    break;
                case EltaLio.SocialType.Kakao:

                    break;
            }
        }

        public void InitializeCallback()
        {
        }

        #endregion 초기화

        #region 로그인

        /// <summary>
        /// SocialType 에 해당하는 서버와 연결 후 인증
        /// </summary>
        /// <param name="eSocialType">Social type.</param>
        public void Login(EltaLio.SocialType eSocialType = EltaLio.SocialType.GooglePlay)
        {
            switch (eSocialType)
            {
                case EltaLio.SocialType.GooglePlay:

                    // Config를 지정하지 않을 경우 CLIENT_ID를 가져오지 못하니 꼭 해주기 바랍니다.
                    // RequestIdToken을 추가하여 FederatedLogin을 하지 않는 이상 만들어지지 않습니다.
                    PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
                        .Builder()
                            .RequestServerAuthCode(false) // 비활성
                            .RequestIdToken()
                            .Build();

                    // GooglePlayGames optional override (initialization) of default configuration.
                    PlayGamesPlatform.DebugLogEnabled = true;
                    // The configuration has to be registered before Activate so that the platform
                    // uses it. Activate makes Social route to Play Games, which is why
                    // Authenticate is called after it.
                    PlayGamesPlatform.InitializeInstance(config);
                    PlayGamesPlatform.Activate();
                    Debug.Log("TelviNo Login Start");

                    
                    // Authentication runs asynchronously, so both flags keep their old values
                    // until AuthenticateHandler runs.
                    Social.localUser.Authenticate(AuthenticateHandler);
                    break;
                case EltaLio.SocialType.GameCenter:

                    break;
                case EltaLio.SocialType.Facebook:

                    break;
                case EltaLio.SocialType.Kakao:

                    break;
            }
        }

        public void Logout(EltaLio.SocialType eSocialType = EltaLio.SocialType.GooglePlay)
        {
            switch (eSocialType)
            {
                case EltaLio.SocialType.GooglePlay:
                    if (Social.localUser.authenticated)
                    {
                    }
                    break;
                case EltaLio.SocialType.GameCenter:

                    break;
                case EltaLio.SocialType.Facebook:

                    break;
                case EltaLio.SocialType.Kakao:

                    break;
            }
        }

        #endregion

        #region 계정정보

        /// <summary>
        /// Checks Social.localUser.authenticated rather than m_bLoginFlag, and returns null for
        /// non-Google types or when not signed in.
        /// </summary>
        public Texture2D GetProfileImage(EltaLio.SocialType eSocialType = EltaLio.SocialType.GooglePlay)
        {
            switch (eSocialType)
            {
                case EltaLio.SocialType.GooglePlay:
                    if (Social.localUser.authenticated)
                    {
                        return Social.localUser.image;
                    }
                    break;
                case EltaLio.SocialType.GameCenter:

                    break;
                case EltaLio.SocialType.Facebook:

                    break;
                case EltaLio.SocialType.Kakao:

                    break;
            }

            return null;
        }

        /// <summary>
        /// Uses the same checks as GetProfileImage, returning the user name or null.
        /// </summary>
        public string GetProfileName(EltaLio.SocialType eSocialType = EltaLio.SocialType.GooglePlay)
        {
            switch (eSocialType)
            {
                case EltaLio.SocialType.GooglePlay:
                    if (Social.localUser.authenticated)
                    {
                        return Social.localUser.userName;
                    }
                    break;
                case EltaLio.SocialType.GameCenter:

                    break;
                case EltaLio.SocialType.Facebook:

                    break;
                case EltaLio.SocialType.Kakao:

                    break;
            }

            return null;
        }

        #endregion 계정정보

        #region Achievement

        /// <summary>
        /// 업적 달성
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="eSocialType"></param>
        public void SetAchievement(string Key, EltaLio.SocialType eSocialType = EltaLio.SocialType.GooglePlay)
        {
            // Calls made before login are discarded, not queued, so they must be repeated after
            // sign-in.
            if (m_bLoginFlag == false)
                return;

            // Progress 100 reports the achievement as fully complete; callbackAchievement only
            // logs the outcome.
            Social.ReportProgress(Key, 100, callbackAchievement);
        }

        private void callbackAchievement(bool result)
        {
            Debug.Log("TelviNo Achievement Report : " + result);
        }

        /// <summary>
        /// 업적UI
        /// </summary>
        /// <param name="eSocialType"></param>
        public void ShowAchievement(EltaLio.SocialType eSocialType = EltaLio.SocialType.GooglePlay)
        {
            switch (eSocialType)
            {
                case EltaLio.SocialType.GooglePlay:
                    if (m_bLoginFlag == true)
                    {
                        Social.ShowAchievementsUI();
                    }

                    break;
                case EltaLio.SocialType.GameCenter:

                    break;
                case EltaLio.SocialType.Facebook:

                    break;
                case EltaLio.SocialType.Kakao:

                    break;
            }
        }

        #endregion 업적

        #region LeaderBoard

        /// <summary>
        /// 리더보드 창 호출
        /// </summary>
        /// <param name="eSocialType"></param>
        public void ShowLeaderboard(EltaLio.SocialType eSocialType = EltaLio.SocialType.GooglePlay)
        {
            switch (eSocialType)
            {
                case EltaLio.SocialType.GooglePlay:
                    if (m_bLoginFlag == true)
                    {
                        Social.ShowLeaderboardUI();
                    }

                    break;
                case EltaLio.SocialType.GameCenter:

                    break;
                case EltaLio.SocialType.Facebook:

                    break;
                case EltaLio.SocialType.Kakao:

                    break;
            }
        }

        /// <summary>
        /// 리더보드 - 스코어 변경
        /// </summary>
        /// <param name="score">Score.</param>
        public void SetLeaderBoardScore(string key, int score)
        {
            if (m_bLoginFlag == false)
                return;

            if (mLeaderBoardSendFailedFlag)
                return;

            // The key is passed as the leaderboard id. callbackLeaderBoard only logs the result,
            // so a failed report leaves mLeaderBoardSendFailedFlag unchanged.
            Social.ReportScore(score, key, callbackLeaderBoard);
        }

        private void callbackLeaderBoard(bool result)
        {
            Debug.Log("TelviNo Leaderboard Report : " + result);
        }

        #endregion 리더보드

        #region 콜백 함수

        /// <summary>
        /// errorMessage is logged on every outcome, including success. m_bConnectCompleteFlag is
        /// set after m_bLoginFlag, so code waiting on it finds the login result already stored.
        /// </summary>
        private void AuthenticateHandler(bool result, string errorMessage)
        {
            Debug.Log("TelviNo Login " + errorMessage);

            if (result == true)
            {
                Debug.Log("TelviNo Login Success");
                m_bLoginFlag = true;
            }
            else
            {
                Debug.Log("TelviNo Login Failed");
                m_bLoginFlag = false;
            }

            m_bConnectCompleteFlag = true;
        }

        #endregion 콜백 함수
    }
}
