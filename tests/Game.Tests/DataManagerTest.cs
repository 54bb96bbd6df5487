using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using HDDefine;
using HDModel;
using HDPopup;
using HDTextLanguage;
using LitJson;
using UnityEngine;
using Xunit;

// DataManager as the game makes it: a GameObject with the component (Awake), then LocalDataInitialize.
public abstract class DataManagerTestBase : SceneTest
{
    protected DataManager DM;

    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts from a DataManager made just
    /// for it.
    /// </summary>
    protected DataManagerTestBase()
    {
        DM = NewDataManager();
    }

    /// <summary>
    /// Each call makes its own GameObject. Tests use a second one to read back what the first
    /// saved, as the game would after a restart.
    /// </summary>
    protected static DataManager NewDataManager()
    {
        DataManager dm = new GameObject("DataManager").AddComponent<DataManager>();
        // This runs after AddComponent has run Awake. It builds the default records whose counts
        // StartUpBuildsEveryRecord checks.
        dm.LocalDataInitialize();
        return dm;
    }

    // The Game scene's script with its UI objects, kept inactive so that its Start builds no dungeons.
    protected GameScript MakeGM()
    {
        GameObject go = new GameObject("Game");
        // The object is inactive before the component is added, so Unity holds back the
        // component's Awake and Start until activation. These tests never activate it.
        go.SetActive(false);
        GameScript gm = go.AddComponent<GameScript>();
        Scenes.Fill(gm);
        // DataManager reaches the scene's UI only through this field. Combination writes
        // InventoryCountLabel through it.
        DM.GM = gm;
        return gm;
    }

    protected static JsonData ServerGet(string path)
    {
        using (var client = new HttpClient())
        {
            // Result blocks until the reply arrives. A failed request or unparsable body throws
            // and fails the calling test.
            return JsonMapper.ToObject(client.GetStringAsync(ServerUrl + path).Result);
        }
    }

    // A player registered, signed and authenticated at the server stand-in: { uuid, token, auth, access_id }.
    protected static string[] SignedPlayer()
    {
        // The player must be registered with the same server the game code calls, or the auth
        // token handed to HDAuth would mean nothing there.
        Assert.Equal(ServerUrl, Common.commonURL);
        // A fresh "N" Guid (32 hex digits, no dashes) per call registers a new player on every
        // run.
        string uuid = ServerGet("regist/?token=" + Guid.NewGuid().ToString("N") + "&country=KR")["uuid"].ToString();
        string token = ServerGet("sign/?uuid=" + uuid + "&action_count=0&token=")["token"].ToString();
        JsonData auth = ServerGet("auth/?uuid=" + uuid + "&token=" + token);
        // Order matters to callers: element 2 is the auth value that becomes HDAuth.Token.
        return new[] { uuid, token, auth["auth"].ToString(), auth["access_id"].ToString() };
    }
}

public class DataManagerTest : DataManagerTestBase
{
    [Fact]
    public void StartUpBuildsEveryRecord()
    {
        Assert.Same(DM, DataManager.instance);
        Assert.Equal(16, DM.vDungeonDataList.Count);
        // Of the 16 dungeons, only the first starts unlocked.
        Assert.True(DM.vDungeonDataList[DungeonType.NormalDungeon1].mUnlockFlag);
        Assert.Equal(1, DM.vDungeonDataList.Values.Count(d => d.mUnlockFlag));
        Assert.Equal(Common.HeroMaxCount, DM.vHeroList.Count);
        Assert.Equal(Common.HeroJobMaxCount, DM.vHeroJobList.Count);
        Assert.Equal(7, DM.vVillageDataList.Count);
        Assert.Equal(51, DM.vVillageAbilityDataList.Count);
        Assert.Equal(DM.mAchievementData.GetCount(), DM.vAchievementList.Count);
        Assert.Equal(7, DM.vWeeklyDungeonInfo.Count);
        Assert.Equal(DM.mTreasureDungeonData.GetFloorCount(), DM.vTreasureDungeonInfo.Count);
        Assert.Equal(DM.mWorldMapData.GetDifficultyCount(), DM.vWorldDungeonInfo.Count);
        Assert.Equal(DM.mLegendForgeData.GetCount(), DM.mLegendForgeInfoList.Count);
        Assert.Equal(DM.mPackageStoreData.GetCount(), DM.vPackageBuyInfo.Count);
        Assert.NotEmpty(DM.vWeaponUseInfo);
        Assert.Equal(4, DM.vDailyMissionInfoList.Count);
        Assert.Equal(Common.GoldTicketMax, DM.mGoldDungeonTicket.Value);
        Assert.Equal(0L, DM.sGold.Value);
        // The normal gamble price starts at the first entry of GambleCost.
        Assert.Equal(Common.GambleCost[0], DM.GambleNormalCost.Value);
    }

    [Fact]
    public void SaveAndReadBringTheSameValuesBack()
    {
        DM.addGold(12345);
        DM.addCash(67);
        DM.vDungeonDataList[DungeonType.NormalDungeon2].sDungeonLevel.Value = 9;
        UniversalObject weapon = DM.GetInventoryItem(DM.BuyItemSelectGrade((Grade)2));
        DM.vVillageDataList[BuildingType.Market].mBuildNowTime = 60f;
        DM.vRuneItemList.Add(new HDStruct.RuneItem { nRuneIndex = 1, nUniqueIndex = 7 });
        DM.SaveDataFile();

        // A fresh manager, so every value asserted below can only have come from the save.
        DataManager loaded = NewDataManager();
        loaded.ReadDataFile(false);
        // A second read must not add entries again: the single item and single rune asserted below
        // depend on that.
        loaded.ReadDataFile(false);

        Assert.True(loaded.LoadDataFileCompleteFlag);
        Assert.Equal(12345L, loaded.sGold.Value);
        Assert.Equal(67, loaded.sCash.Value);
        Assert.Equal(9, loaded.vDungeonDataList[DungeonType.NormalDungeon2].sDungeonLevel.Value);
        UniversalObject back = Assert.Single(loaded.vItemList);
        Assert.Equal(weapon.UniversalIndex, back.UniversalIndex);
        Assert.Equal(weapon.ItemInfoIndex, back.ItemInfoIndex);
        // Grade counts from 0 and sGrade from 1, so (Grade)2 is stored as 3.
        Assert.Equal(3, back.stat.sGrade.Value);
        Assert.Equal(weapon.stat.sMinAtt.Value, back.stat.sMinAtt.Value);
        // Attack speed is a float, so it is compared to 3 decimal places.
        Assert.Equal(weapon.stat.sAttSpeed.Value, back.stat.sAttSpeed.Value, 3);
        Assert.Equal(weapon.vSkill[0].nSkillIndex, back.vSkill[0].nSkillIndex);
        // The unique index counter is saved so items made after a load get indexes that are not in
        // use.
        Assert.Equal(DM.mUniqueItemIndex, loaded.mUniqueItemIndex);
        Assert.Equal(60f, loaded.vVillageDataList[BuildingType.Market].mBuildNowTime);
        Assert.Equal(7, Assert.Single(loaded.vRuneItemList).nUniqueIndex);
    }

    [Fact]
    public void NotSaveFlagWritesNothing()
    {
        DM.NotSaveFlag = true;
        DM.SaveDataFile();
        Assert.False(PlayerPrefs.HasKey("SaveData"));
    }

    [Fact]
    public void CorruptSaveLeavesTheDefaults()
    {
        // This is valid Base64 whose bytes are not a save. The read must fail and leave every
        // default in place.
        PlayerPrefs.SetString("SaveData", Convert.ToBase64String(new byte[64]));

        DM.ReadDataFile(false);

        Assert.False(DM.LoadDataFileCompleteFlag);
        Assert.Equal(0L, DM.sGold.Value);
        Assert.Empty(DM.vItemList);
        Assert.Equal(1, DM.vDungeonDataList[DungeonType.NormalDungeon1].sDungeonLevel.Value);
    }

    [Fact]
    public void CloudLoadSuccessReadsSavesAndQuitsAfterTwoSeconds()
    {
        DM.addGold(999);
        DM.SaveDataFile();
        // These are the raw bytes behind the stored string, still in the encrypted form
        // DecryptFile takes.
        byte[] cloud = Convert.FromBase64String(PlayerPrefs.GetString("SaveData"));
        // The key is removed so the restarted read below can only see what the callback wrote.
        PlayerPrefs.DeleteKey("SaveData");

        DataManager device = NewDataManager();
        device.mLoadConfirmToken = "loadToken";
        device.CloudLoadDataCallback(HDModel.CloudResultCode.LoadSuccess, cloud);

        Assert.Equal("loadToken", device.mServerConfirmToken);
        Assert.Equal(string.Empty, device.mLoadConfirmToken);
        // Saving stays off until the quit, so the state in play cannot overwrite the loaded data.
        Assert.True(device.NotSaveFlag);
        Assert.Contains(Text("LoadSuccessReStart"), TextPopups());
        DataManager restarted = NewDataManager();
        restarted.ReadDataFile(false);
        Assert.Equal(999L, restarted.sGold.Value);

        // At the default 1/60 s per frame, 100 frames is about 1.67 s, still short of the two
        // seconds.
        Frames(100);
        Assert.False(Player.QuitRequested);
        // 130 frames in total is about 2.17 s, past the two seconds.
        Frames(30);
        Assert.True(Player.QuitRequested);
    }

    // Cloud data cut short after its gold: a failed load that leaves the state in play as it was.
    [Fact]
    public void CloudLoadThatDoesNotReadThroughFailsAndKeepsTheStateInPlay()
    {
        System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
        DM.addGold(555);
        DM.SaveDataFile();
        // This reaches the private cipher methods so the plain save can be cut and sealed again.
        // The result decrypts cleanly but ends partway.
        byte[] save = (byte[])typeof(DataManager).GetMethod("DecryptFile", hidden).Invoke(DM, new object[] { Convert.FromBase64String(PlayerPrefs.GetString("SaveData")) });
        byte[] cloud = (byte[])typeof(DataManager).GetMethod("EncryptFile", hidden).Invoke(DM, new object[] { save.Take(100).ToArray() });
        // With the key removed, the 999 read after the restart can only be the state in play,
        // written back by the failed load.
        PlayerPrefs.DeleteKey("SaveData");

        DataManager device = NewDataManager();
        device.addGold(999);
        device.CloudLoadDataCallback(HDModel.CloudResultCode.LoadSuccess, cloud);

        Assert.Equal(999L, device.sGold.Value);
        Assert.Contains(Text("LoadFailedText"), TextPopups());
        Assert.DoesNotContain(Text("LoadSuccessReStart"), TextPopups());
        Assert.False(device.NotSaveFlag);
        DataManager restarted = NewDataManager();
        restarted.ReadDataFile(false);
        Assert.Equal(999L, restarted.sGold.Value);
        // 130 frames is past the two seconds after which a successful load quits.
        Frames(130);
        Assert.False(Player.QuitRequested);
    }

    [Fact]
    public void CloudTimeoutsShowTheirToastsUnlessAnswered()
    {
        DM.savingTimeoutProcess();
        DM.loadingTimeoutProcess();
        // The save answer arrives two frames after both timers start. The load is never answered.
        Frames(2);
        DM.CloudSaveDataCallback(HDModel.CloudResultCode.SaveSuccess);

        WaitFor(() => !DM.loadingflag, 14);

        Assert.Contains(Text("LoadFailedText"), Toasts());
        Assert.DoesNotContain(Text("SaveFailedText"), Toasts());
        Assert.Contains(Text("SaveSuccessedText"), TextPopups());
        // The touch block raised for the cloud calls is released once the load times out.
        Assert.False(DM.mTouchBlockFlag);
    }

    [Fact]
    public void CurrenciesAndGoodsAreAddedAndUsed()
    {
        DM.addGold(100);
        Assert.True(DM.useGold(100));
        DM.addCash(50);
        // Cash is counted as magic stone: 50 gained and 20 used show up in the two totals below.
        Assert.True(DM.useCash(20));
        DM.addRebirthPoint(5);
        Assert.True(DM.useRebirthPoint(5));
        DM.addMagicPowderPoint(8);
        Assert.True(DM.useMagicPowderPoint(3));
        DM.addVillagePoint(150);
        DM.addAttributeGoods(AttributeGoodsType.Stone, AttributeType.Fire, 4);
        DM.addAttributeGoodsFromField((AttributeGoodsType)1, AttributeType.Water, 6);
        Assert.True(DM.useAttributeGoods(AttributeGoodsType.Stone, AttributeType.Fire, 4));
        DM.addRefund(PaymentType.MagicStone, 30);
        // The refund drops to 20 (30 added, 10 used).
        DM.useRefund(PaymentType.MagicStone, 10);

        Assert.Equal(0L, DM.sGold.Value);
        Assert.Equal(30, DM.sCash.Value);
        Assert.Equal(50L, DM.sGetTotalMagicStone.Value);
        Assert.Equal(20L, DM.sUseTotalMagicStone.Value);
        Assert.Equal(0, DM.sRebirthPoint.Value);
        Assert.Equal(5, DM.sMagicPowderPoint.Value);
        Assert.Equal(150, DM.sVillagePoint.Value);
        // Village points advance the VillagePoint achievement one for one.
        Assert.Equal(150, DM.vAchievementList[AchievementType.VillagePoint].nNowCompleteCount);
        Assert.Equal(0, DM.getAttributeGoods(AttributeGoodsType.Stone, AttributeType.Fire));
        Assert.Equal(6, DM.getAttributeGoods((AttributeGoodsType)1, AttributeType.Water));
        Assert.Equal(20, DM.getRefund(PaymentType.MagicStone, 0));
    }

    [Fact]
    public void UsingMoreThanHeldIsRefusedAndChangesNothing()
    {
        DM.addGold(10);
        DM.addCash(10);
        DM.addRebirthPoint(10);
        DM.addMagicPowderPoint(10);
        DM.addAttributeGoods((AttributeGoodsType)1, AttributeType.Dark, 10);

        Assert.False(DM.useGold(11));
        Assert.False(DM.useCash(11));
        Assert.False(DM.useRebirthPoint(11));
        Assert.False(DM.useMagicPowderPoint(11));
        Assert.False(DM.useAttributeGoods((AttributeGoodsType)1, AttributeType.Dark, 11));

        Assert.Equal(10L, DM.sGold.Value);
        Assert.Equal(10, DM.sCash.Value);
        // A refused cash use adds nothing to the used total.
        Assert.Equal(0L, DM.sUseTotalMagicStone.Value);
        Assert.Equal(10, DM.sRebirthPoint.Value);
        Assert.Equal(10, DM.sMagicPowderPoint.Value);
        Assert.Equal(10, DM.getAttributeGoods((AttributeGoodsType)1, AttributeType.Dark));
    }

    /// <summary>
    /// Rules every rolled weapon keeps. Each stat lies in its info's range, with max attack at
    /// least min attack. Durability starts full. Max level comes from MaxLevel at sGrade - 1, and
    /// there are always 7 skill slots.
    /// </summary>
    void AssertRolled(UniversalObject uo, int grade)
    {
        HDStruct.WeaponInfo info = DM.mWeaponData.GetWeaponInfo(uo.ItemInfoIndex);
        Assert.Equal(grade, uo.stat.sGrade.Value);
        Assert.InRange(uo.stat.sMinAtt.Value, info.mAtt.Min, info.mAtt.Max);
        Assert.InRange(uo.stat.sMaxAtt.Value, uo.stat.sMinAtt.Value, info.mAtt.Max);
        Assert.InRange(uo.stat.sAttSpeed.Value, info.mAttSpeed.Min, info.mAttSpeed.Max);
        Assert.InRange(uo.stat.sDurability.Value, info.mDurability.Min, info.mDurability.Max);
        Assert.Equal(uo.stat.sDurability.Value, uo.stat.sDurabilityMax.Value);
        Assert.Equal(Common.MaxLevel[grade - 1], uo.stat.sMaxLevel.Value);
        Assert.Equal(7, uo.vSkill.Count);
    }

    static int[] Odds(ItemGambleType type)
    {
        switch (type)
        {
            case ItemGambleType.Gamble1: return Common.Gamble1Per;
            case ItemGambleType.Gamble2: return Common.Gamble2Per;
            case ItemGambleType.Gamble3: return Common.Gamble3Per;
            case ItemGambleType.Normal: return Common.NormalGamblePer;
            // Only the odds-drawn types are passed here. Any other type falls through to the best
            // table.
            default: return Common.BestGamblePer;
        }
    }

    [Theory]
    [InlineData(ItemGambleType.Gamble1)]
    [InlineData(ItemGambleType.Best)]
    [InlineData(ItemGambleType.GambleBonus)]
    [InlineData(ItemGambleType.Mix)]
    [InlineData(ItemGambleType.Tutorial)]
    public void BuyItemStoresAWeaponOfItsGrade(ItemGambleType type)
    {
        int index = DM.BuyItem(type, (Grade)3);

        UniversalObject uo = DM.GetInventoryItem(index);
        Assert.Same(uo, Assert.Single(DM.vItemList));
        // The counter starts at 0 and moves one past each stored index.
        Assert.Equal(index + 1, DM.mUniqueItemIndex);
        int grade = uo.stat.sGrade.Value;
        if (type == ItemGambleType.Gamble1 || type == ItemGambleType.Best)
        {
            // Odds-drawn types may land on any grade whose chance is above zero.
            Assert.True(Odds(type)[grade - 1] > 0);
        }
        else
        {
            // Other types keep the requested grade, stored one higher: (Grade)3 becomes 4.
            Assert.Equal(4, grade);
        }
        if (type == ItemGambleType.Tutorial)
        {
            // The tutorial draw gives a fixed weapon rather than a rolled one, with 211 as its min
            // attack.
            Assert.Equal(211L, uo.stat.sMinAtt.Value);
        }
        else
        {
            AssertRolled(uo, grade);
        }
        Assert.Equal(1, DM.vWeaponUseInfo[DM.mWeaponData.GetWeaponInfo(uo.ItemInfoIndex).mGroup].nGetCount);
        Assert.Equal(1, DM.vAchievementList[AchievementType.ItemGet].nNowCompleteCount);
    }

    [Theory]
    [InlineData(ItemGambleType.Gamble2)]
    [InlineData(ItemGambleType.Normal)]
    [InlineData(ItemGambleType.Mix)]
    [InlineData(ItemGambleType.Define5)]
    [InlineData(ItemGambleType.GambleBonus)]
    public void BuyNetworkItemBuildsAWeaponWithoutStoringIt(ItemGambleType type)
    {
        UniversalObject uo = DM.BuyNetworkItem(type, (Grade)2);

        Assert.Empty(DM.vItemList);
        // A network draw stores nothing and leaves the counter where it was.
        Assert.Equal(0, DM.mUniqueItemIndex);
        int grade = uo.stat.sGrade.Value;
        if (type == ItemGambleType.Gamble2 || type == ItemGambleType.Normal)
        {
            Assert.True(Odds(type)[grade - 1] > 0);
        }
        else
        {
            Assert.Equal(3, grade);
        }
        AssertRolled(uo, grade);
    }

    [Fact]
    public void ChosenDrawsGiveThatWeaponOrGradeAndBossDropGivesNone()
    {
        UniversalObject legend = DM.BuyNetworkLegendItem(21);
        int selected = DM.BuyItemSelect(21);
        int graded = DM.BuyItemSelectGrade(Grade.Star5);

        AssertRolled(legend, 7);
        Assert.True(legend.stat.mLegendFlag);
        Assert.Equal(21, DM.GetInventoryItem(selected).ItemInfoIndex);
        // The legend draw and the chosen draw both count toward the first forge entry.
        Assert.Equal(2, DM.mLegendForgeInfoList[0].nGetCount);
        AssertRolled(DM.GetInventoryItem(graded), 5);
        Assert.Equal(2, DM.vItemList.Count);
        // BossDrop makes no weapon on either path and leaves the inventory as it was.
        Assert.Equal(-1, DM.BuyItem(ItemGambleType.BossDrop));
        Assert.Null(DM.BuyNetworkItem(ItemGambleType.BossDrop));
        Assert.Equal(2, DM.vItemList.Count);
    }

    [Fact]
    public void CombinationConsumesTwoWeaponsAndGivesOneOfTheNextGrade()
    {
        // Combination writes to the inventory label, so the scene script must be set.
        MakeGM();
        int first = DM.BuyItemSelectGrade(Grade.Star1);
        int second = DM.BuyItemSelectGrade(Grade.Star1);

        // Before the tutorial is done, combining gives the fixed tutorial weapon one grade up,
        // whatever its inputs.
        int tutorial = DM.CombinationProcess(first, second);

        UniversalObject made = Assert.Single(DM.vItemList);
        Assert.Equal(tutorial, made.UniversalIndex);
        Assert.Equal(2, made.stat.sGrade.Value);
        Assert.Equal(211L, made.stat.sMinAtt.Value);
        Assert.Null(DM.GetInventoryItem(first));
        Assert.Equal(Common.WeaponCombinationPerExp, DM.vVillageDataList[BuildingType.ForgeHouse].mNowExp);
        Assert.Equal(1, DM.vDailyMissionInfoList[(int)DailyMissionType.Mix].nCompleteCount);
        Assert.Equal(1, DM.vAchievementList[AchievementType.ItemCombination].nNowCompleteCount);

        DM.mTutorialCompleteFlag = true;
        // After the tutorial, a real roll follows: two sGrade 2 weapons give sGrade 3.
        int mixed = DM.CombinationProcess(tutorial, DM.BuyItemSelectGrade((Grade)1));

        AssertRolled(DM.GetInventoryItem(mixed), 3);
        Assert.Single(DM.vItemList);
        Assert.Equal("1/0", DM.GM.InventoryCountLabel.text);
    }

    [Fact]
    public void Star6DrawSendsTheChatNoticeWhenChatIsAvailable()
    {
        string[] player = SignedPlayer();
        // The uuid prefix keeps notices from other runs from matching.
        string nick = "Star6Player" + player[0].Substring(0, 6);
        DM.mNickName = nick;
        HDAuth.Token = string.Empty;
        // With no token, this Star6 draw posts nothing. The single notice asserted below proves
        // that.
        DM.BuyItem(ItemGambleType.GambleBonus, Grade.Star6);
        try
        {
            HDAuth.Token = player[2];
            int index = DM.BuyItem(ItemGambleType.GambleBonus, Grade.Star6);

            Func<List<JsonData>> notices = () =>
            {
                var found = new List<JsonData>();
                JsonData messages = ServerGet("chat/")["messages"];
                for (int i = 0; i < messages.Count; i++)
                    if (messages[i]["message"].ToString().Contains(nick)) found.Add(JsonMapper.ToObject(messages[i]["message"].ToString()));
                return found;
            };
            WaitFor(() => notices().Count > 0);
            // The pause gives a duplicate notice time to arrive before the count is checked.
            System.Threading.Thread.Sleep(200);
            JsonData notice = Assert.Single(notices());
            Assert.Equal(0, (int)notice["type"]);
            Assert.Equal(nick, notice["name"].ToString());
            Assert.Equal(Grade.Star6, DM.mWeaponData.GetWeaponInfo((int)notice["index"]).mGrade);
            Assert.Equal(6, DM.GetInventoryItem(index).stat.sGrade.Value);
        }
        finally
        {
            // The token is cleared so later draws in other tests post no notices.
            HDAuth.Token = string.Empty;
        }
    }

    [Fact]
    public void SkillGambleGivesAWeaponOneSkillPerGrade()
    {
        UniversalObject uo = DM.GetInventoryItem(DM.BuyItemSelectGrade((Grade)2));

        Assert.Equal(SkillUseType.Active, uo.vSkill[0].mSkillInfo.mUseType);
        for (int i = 0; i < 7; i++)
        {
            HDStruct.SkillItem skill = uo.vSkill[i];
            // (Grade)2 is sGrade 3, so three skills are filled: the first active, the rest
            // passive.
            if (i < 3)
            {
                Assert.Equal(skill.mSkillInfo.mOrder, skill.nSkillIndex);
                Assert.Equal(1, skill.mLevel);
                // A skill's grade matches the weapon's Grade value, not its sGrade.
                Assert.Equal((Grade)2, skill.mSkillInfo.mGrade);
                Assert.InRange(skill.mAbility, skill.mSkillInfo.mAbilityPercent.Min, skill.mSkillInfo.mAbilityPercent.Max);
                if (i > 0) Assert.Equal(SkillUseType.Passive, skill.mSkillInfo.mUseType);
            }
            else
            {
                Assert.Equal(-1, skill.nSkillIndex);
                Assert.Equal(0, skill.mLevel);
            }
        }

        uo.vSkill[2].mLevel = 4;
        // The reroll of slot 2 keeps the slot's level and leaves the empty slots empty.
        DM.SkillSelectGamble(uo, 2);

        Assert.Equal(SkillUseType.Passive, uo.vSkill[2].mSkillInfo.mUseType);
        Assert.Equal(uo.vSkill[2].mSkillInfo.mOrder, uo.vSkill[2].nSkillIndex);
        Assert.Equal(4, uo.vSkill[2].mLevel);
        Assert.Equal(-1, uo.vSkill[3].nSkillIndex);
    }
}
