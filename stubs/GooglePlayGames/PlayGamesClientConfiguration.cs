// Stand-in for GooglePlayGames.BasicApi.PlayGamesClientConfiguration of Google Play Games: the sign-in options.
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public bool IsRequestingAuthCode;
        public bool IsForcingRefresh;
        public bool IsRequestingIdToken;

        public class Builder
        {
            PlayGamesClientConfiguration mConfig;

            public Builder RequestServerAuthCode(bool forceRefresh)
            {
                mConfig.IsRequestingAuthCode = true;
                mConfig.IsForcingRefresh = forceRefresh;
                return this;
            }

            public Builder RequestIdToken()
            {
                mConfig.IsRequestingIdToken = true;
                return this;
            }

            public PlayGamesClientConfiguration Build() { return mConfig; }
        }
    }
}
