using System;
using GooglePlayGames;
using HDStore;
using JallaRo;
using TorsaZa;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class SoundSocialPurchaseTest : SceneTest
{
    static DataManager MakeDataManager()
    {
        return new GameObject("DataManager").AddComponent<DataManager>();
    }

    [Fact]
    public void SoundLoadsOnceAndPlaysByTheSavedSettings()
    {
        DataManager DM = MakeDataManager();
        // Load counters are shared across tests, so ids are taken relative to the count before
        // Initialize.
        int firstMusic = ANAMusic.loadCount + 1;
        int effectLoads = AndroidNativeAudio.loadCount;

        SoundManager.instance.Initialize();
        // The second Initialize must not load again; the counts below match a single load.
        SoundManager.instance.Initialize();

        // Five music tracks get ids firstMusic to firstMusic + 4; from a count of 7 the ids are 8
        // to 12.
        Assert.Equal(firstMusic + 4, ANAMusic.loadCount);
        // One effect load for each eSound from Door to Gamble inclusive.
        Assert.Equal(eSound.Gamble - eSound.Door + 1, AndroidNativeAudio.loadCount - effectLoads);
        Assert.True(DM.mBGMFlag);
        Assert.True(DM.mSoundFlag);
        Assert.Equal(1, PlayerPrefs.GetInt("BGM"));
        Assert.Equal(1, PlayerPrefs.GetInt("Sound"));

        int title = firstMusic, village = firstMusic + 4;
        SoundManager.instance.PlayBGM(eSound.TitleBGM);
        Assert.True(ANAMusic.isPlaying(title));
        SoundManager.instance.PlayBGM(eSound.VillageBGM);
        Assert.False(ANAMusic.isPlaying(title));
        Assert.True(ANAMusic.isPlaying(village));

        // With BGM off, replaying the current track leaves it playing, but switching stops it and
        // starts nothing.
        DM.mBGMFlag = false;
        SoundManager.instance.PlayBGM(eSound.VillageBGM);
        Assert.True(ANAMusic.isPlaying(village));
        SoundManager.instance.PlayBGM(eSound.TitleBGM);
        Assert.False(ANAMusic.isPlaying(village));
        Assert.False(ANAMusic.isPlaying(title));

        int plays = AndroidNativeAudio.playCount;
        SoundManager.instance.SoundPlay(eSound.ButtonClick);
        Assert.Equal(plays + 1, AndroidNativeAudio.playCount);
        DM.mSoundFlag = false;
        // With sound off, SoundPlay does not reach the native player.
        SoundManager.instance.SoundPlay(eSound.ButtonClick);
        Assert.Equal(plays + 1, AndroidNativeAudio.playCount);
    }

    [Fact]
    public void StoredSettingsTurnSoundOff()
    {
        DataManager DM = MakeDataManager();
        // Stored zeros read by Initialize turn both flags off; without them the defaults become 1.
        PlayerPrefs.SetInt("BGM", 0);
        PlayerPrefs.SetInt("Sound", 0);

        SoundManager.instance.Initialize();

        Assert.False(DM.mBGMFlag);
        Assert.False(DM.mSoundFlag);
    }

    [Fact]
    public void SocialReportsOnlyWhenSignedIn()
    {
        SocialManager social = SocialManager.instance;
        social.Initialize();
        try
        {
            // Makes sign-in fail and is cleared in finally, so a failed assert cannot break
            // sign-in in later tests.
            Environment.SetEnvironmentVariable("GPGS_SIGNIN_FAIL", "1");
            social.Login();
            // The connect step completes even when the login fails.
            Assert.True(social.m_bConnectCompleteFlag);
            Assert.False(social.m_bLoginFlag);
            // Before sign-in, achievements and scores are dropped and nothing is recorded.
            social.SetAchievement("achievement_1");
            social.SetLeaderBoardScore("board_1", 10);
            Assert.Empty(PlayGamesPlatform.Instance.achievementProgress);
            Assert.Empty(PlayGamesPlatform.Instance.leaderboardScores);
            Assert.Null(social.GetProfileName());
        }
        finally
        {
            Environment.SetEnvironmentVariable("GPGS_SIGNIN_FAIL", null);
        }

        social.Login();
        Assert.True(social.m_bLoginFlag);
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);
        social.SetAchievement("achievement_1");
        social.SetLeaderBoardScore("board_1", 10);
        Assert.Equal(100.0, PlayGamesPlatform.Instance.achievementProgress["achievement_1"]);
        Assert.Equal(10L, PlayGamesPlatform.Instance.leaderboardScores["board_1"]);
        Assert.Equal(Environment.UserName, social.GetProfileName());
        Assert.NotNull(social.GetProfileImage());
    }

    [Fact]
    public void PurchaseShowsPricesAndEndsUnpaid()
    {
        DataManager DM = MakeDataManager();
        DM.LocalDataInitialize();
        Purchaser purchaser = new GameObject("Purchaser").AddComponent<Purchaser>();
        // The price reads "-" until the store has initialized, which takes one frame.
        Assert.Equal("-", purchaser.Price(Purchaser.IAPProduct.GEM_01));
        Frames(1);
        Assert.Equal("$0.01", purchaser.Price(Purchaser.IAPProduct.GEM_01));

        int cash = DM.sCash.Value;
        // The purchase stays pending for one frame and is unpaid by default, so cash and the buy
        // count stay unchanged.
        purchaser.BuyProduct(Purchaser.IAPProduct.GEM_01);
        Assert.True(StoreManager.instance.m_bNowBuyFlag);
        Assert.True(DM.misPurchasing);
        Frames(1);
        Assert.False(StoreManager.instance.m_bNowBuyFlag);
        Assert.False(DM.misPurchasing);
        Assert.Equal(cash, DM.sCash.Value);
        Assert.Equal(0, DM.vMagicStoneBuyCountList[0]);

        try
        {
            // The flag is static, so it is reset in finally to keep purchases unpaid for other
            // tests.
            UnityPurchasing.TestPaysPurchases = true;
            purchaser.BuyProduct(Purchaser.IAPProduct.GEM_01);
            Frames(1);
        }
        finally
        {
            UnityPurchasing.TestPaysPurchases = false;
        }
        Assert.False(DM.misPurchasing);
        // A paid GEM_01 adds the first magic stone entry's amount and counts one buy at index 0.
        Assert.Equal(cash + DM.mMagicStoneStoreData.GetData(0).nMagicStone, DM.sCash.Value);
        Assert.Equal(1, DM.vMagicStoneBuyCountList[0]);
    }
}
