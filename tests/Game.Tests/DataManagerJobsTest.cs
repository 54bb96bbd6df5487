using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using HDDefine;
using HDModel;
using HDPopup;
using HDTextLanguage;
using LitJson;
using TorsaZa;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DataManagerJobsTest : DataManagerTestBase
{
    // Count, maximum and create time of each ticket.
    SecValueInt32 Ticket(SelectDungeonType type, out int max, out float createTime)
    {
        switch (type)
        {
            case SelectDungeonType.SpecialDungeon: max = Common.SpecialTicketMax; createTime = Common.SpecialTicketCreateTime; return DM.mSpecialTicket;
            case SelectDungeonType.GoldDungeon: max = Common.GoldTicketMax; createTime = Common.GoldTicketCreateTime; return DM.mGoldDungeonTicket;
            case SelectDungeonType.TreasureDungeon: max = Common.TreasureTicketMax; createTime = Common.TreasureTicketCreateTime; return DM.mTreasureDungeonTicket;
            default: max = Common.WorldTicketMax; createTime = Common.WorldTicketCreateTime; return DM.mWorldDungeonTicket;
        }
    }

    [Theory]
    [InlineData(SelectDungeonType.SpecialDungeon)]
    [InlineData(SelectDungeonType.GoldDungeon)]
    [InlineData(SelectDungeonType.TreasureDungeon)]
    [InlineData(SelectDungeonType.WorldDungeon)]
    public void TicketsAreUsedAndRechargeUpToTheMaximum(SelectDungeonType type)
    {
        SecValueInt32 ticket = Ticket(type, out int max, out float createTime);
        // Fill to the maximum first, so the steps below start from a known count.
        DM.AddTicket(max - ticket.Value, type);

        DM.UseTicket(2, type);
        Assert.Equal(max - 2, ticket.Value);

        // Half a period gives nothing. After 1.5 periods the count has risen by one, and ten more
        // periods only reach the maximum.
        DM.MinusTicketTime(createTime * 0.5f, type);
        Assert.Equal(max - 2, ticket.Value);
        DM.MinusTicketTime(createTime, type);
        Assert.Equal(max - 1, ticket.Value);
        DM.MinusTicketTime(createTime * 10, type);
        Assert.Equal(max, ticket.Value);

        // A ticket added above the maximum stays, but time then adds none.
        DM.AddTicket(1, type);
        Assert.Equal(max + 1, ticket.Value);
        DM.MinusTicketTime(createTime * 3, type);
        Assert.Equal(max + 1, ticket.Value);
    }

    // The Game scene as the start builds it, over this test's DataManager.
    static void StartGameScene()
    {
        new GameObject("PopupManager").AddComponent<PopupManager>();
        Scenes.BuildGame();
        Player.Frame();
    }

    [Fact]
    public void AUsedTicketComesBackOverFramesUpToTheCap()
    {
        StartGameScene();
        DM.UseTicket(1, SelectDungeonType.GoldDungeon);
        // Each frame now advances ten seconds of game time. Time is static, so the finally block
        // restores the 1/60 s step for later tests.
        Time.deltaTime = 10f;
        try
        {
            // The cast floors, so this relies on the gold period being a whole multiple of ten
            // seconds; one frame short of it still leaves the ticket missing.
            Frames((int)(Common.GoldTicketCreateTime / 10f) - 1);
            Assert.Equal(Common.GoldTicketMax - 1, DM.mGoldDungeonTicket.Value);
            Frames(1);
            Assert.Equal(Common.GoldTicketMax, DM.mGoldDungeonTicket.Value);
            Assert.False(DM.GoldTicketChargeFlag);
            // At the cap, 400 more frames add nothing, and the timer is expected to rest at a full
            // period rather than run down.
            Frames(400);
            Assert.Equal(Common.GoldTicketMax, DM.mGoldDungeonTicket.Value);
            Assert.Equal(Common.GoldTicketCreateTime, DM.GoldTicketTime);
        }
        finally
        {
            Time.deltaTime = 1f / 60f;
        }
    }

    // An hour and ten minutes away: the special charge fills up, the world charge gives four
    // tickets and keeps what is left of its period.
    [Fact]
    public void TheGameSceneStartGivesTheTicketsOfTheTimeAway()
    {
        // All world tickets are used, so the count after the load is only what the time away gave.
        DM.UseTicket(Common.WorldTicketMax, SelectDungeonType.WorldDungeon);
        DM.Update16FirstFreeFlag = true;
        DM.SpecialTicketTime = 100f;
        DM.WorldTicketTime = 300f;
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        // The save is stamped 4200 s (1 h 10 min) back and the clock is then set to now, so the
        // reload sees the gap.
        HDTime.TimeInitialize(now - 4200);
        DM.SaveDataFile();
        HDTime.TimeInitialize(now);

        // A new DataManager reads the file, as at game start; it grants the tickets only when the
        // Game scene starts.
        DM = NewDataManager();
        DM.ReadDataFile(false);
        Assert.True(DM.SpecialTicketChargeFlag);
        StartGameScene();

        Assert.Equal(Common.SpecialTicketMax, DM.mSpecialTicket.Value);
        Assert.False(DM.SpecialTicketChargeFlag);
        // These asserts fit a 1200 s world period. The 300 s left gives one ticket and the other
        // 3900 s give three more, leaving 300 s into the next period, so 900 s remain. The range
        // allows a second of clock drift.
        Assert.Equal(4, DM.mWorldDungeonTicket.Value);
        Assert.InRange(DM.WorldTicketTime, 899f, 900f);
    }

    [Fact]
    public void BuildingGainsExpLevelsUpAndCompletes()
    {
        GameScript gm = MakeGM();
        DM.BuildingInfoRefresh();
        HDStruct.VillageInfo forge = DM.vVillageDataList[BuildingType.ForgeHouse];
        VillageInfoData table = DM.mVillageData.GetData(BuildingType.ForgeHouse);
        Assert.Equal(table.mExp, forge.mExp);

        // Seven more than the level needs, so the surplus 7 should carry over as mNowExp after the
        // level-up.
        DM.BuidingExpUp(BuildingType.ForgeHouse, (int)forge.mExp + 7);
        Assert.True(gm.TownQuickMenuNotiObjects[(int)BuildingType.ForgeHouse].gameObject.activeSelf);

        DM.BuildingLevelUp(BuildingType.ForgeHouse);
        Assert.Equal(7, forge.mNowExp);
        Assert.True(forge.BuildingFlag);
        Assert.Equal(forge.mBuildTime, forge.mBuildNowTime);
        Assert.True(gm.ConstructionParents[(int)BuildingType.ForgeHouse].activeSelf);
        Assert.True(PlayerPrefs.HasKey("SaveData"));

        DM.BuidComplete(BuildingType.ForgeHouse);
        Assert.Equal(1, forge.mLevel);
        Assert.False(forge.BuildingFlag);
        Assert.False(DM.mBuildingConstructionFlag);
        Assert.Equal(0f, forge.mBuildNowTime);
        Assert.Equal(table.mExp + table.mLevelPerExp, forge.mExp);
        Assert.False(gm.ConstructionParents[(int)BuildingType.ForgeHouse].activeSelf);
        // Completing the building raises one town structure to level 1 and gives the first point
        // step.
        Assert.Equal(1, DM.TownStructureLevel.Sum());
        Assert.Equal(Common.TownStructurePoint[0], DM.sVillagePoint.Value);
        Assert.True(DM.mTouchBlockFlag);

        // The structure that rose is found by its level, then set to level 5 with image index 1.
        int structure = Array.IndexOf(DM.TownStructureLevel, 1);
        DM.TownStructureLevel[structure] = 5;
        DM.TownStructureLevelImageIndex[structure] = 1;
        // The asserts expect this size halved, 284 x 200 to 142 x 100.
        gm.TownUpgradeStructures[structure].width = 284;
        gm.TownUpgradeStructures[structure].height = 200;
        DM.SettingTownStructure(structure, true);
        Assert.Equal("ui_townstructure5_1", gm.TownUpgradeStructures[structure].spriteName);
        Assert.Equal(142, gm.TownUpgradeStructures[structure].width);
        Assert.Equal(100, gm.TownUpgradeStructures[structure].height);

        DM.BuildingAbilityLevelUp(VillageAbilityType.Star2WeaponAttUp);
        DM.BuildingAbilityLevelUp(VillageAbilityType.Star2WeaponAttUp);
        VillageAbilityInfoData ability = DM.mVillageAbilityData.GetData(VillageAbilityType.Star2WeaponAttUp);
        // After two levels the value is twice the per-level amount, while the cost shown is that
        // of the third level: base plus three steps.
        Assert.Equal(2 * ability.mLevelPerAbility, DM.GetBuildingAbilityValue(VillageAbilityType.Star2WeaponAttUp));
        Assert.Equal(ability.mCost + 3 * ability.mLevelPerCost, DM.vVillageAbilityDataList[VillageAbilityType.Star2WeaponAttUp].mCost);
        Assert.Equal(2, DM.GetBuildingAbilityUpgradeCount(BuildingType.LegendLab));
    }

    [Fact]
    public void VillagePointsStopAtTheMaximum()
    {
        MakeGM();
        DM.sVillagePoint.Value = 10;
        DM.vVillageDataList[BuildingType.HeroHouse].mLevel = 743;
        DM.VillagePointInit();
        Assert.Equal(10, DM.sVillagePoint.Value);
        DM.vVillageDataList[BuildingType.Market].mLevel = 2;
        DM.VillagePointInit();
        Assert.Equal(Common.TownStructureMaxPoint + 2256800, DM.sVillagePoint.Value);
        DM.vVillageDataList[BuildingType.Market].mLevel = 200;
        DM.VillagePointInit();
        Assert.Equal(Common.VillagePointMax, DM.sVillagePoint.Value);

        for (int i = 0; i < DM.TownStructureLevel.Length; i++) DM.TownStructureLevel[i] = 12;
        DM.sVillagePoint.Value = Common.VillagePointMax - 5;
        DM.UpgradeTownStructure();
        Assert.Equal(Common.VillagePointMax, DM.sVillagePoint.Value);
        Assert.Contains(string.Format(Text("TownScoreUpText"), 5), Toasts());
        DM.UpgradeTownStructure();
        Assert.Equal(Common.VillagePointMax, DM.sVillagePoint.Value);
        Assert.Contains(Text("VillagePointMaxText"), Toasts());
    }

    [Fact]
    public void HeroJobIsBoughtWornAndReinforced()
    {
        HDStruct.HeroJobLocalData job = DM.mHeroJobData.GetData(1);
        // Exactly the open cost, so buying should leave the cash at 0.
        DM.addCash(job.mOpenCost);

        Assert.True(DM.BuyHeroJob(1));
        DM.UseHeroJob(0, 1);
        DM.HeroJobReinforceUpgrade(1);
        // Hero level 2 is expected to give twice the attack from the village hero table once
        // abilities and jobs are refreshed.
        DM.vHeroList[0].nLevel = 2;
        DM.HeroAbilityRefresh();
        DM.JobInitialize();

        Assert.Equal(0, DM.sCash.Value);
        Assert.True(DM.vHeroJobList[1].bIsOpened);
        Assert.True(DM.vHeroJobList[1].bIsUse);
        Assert.Equal(0, DM.vHeroJobList[1].nUseHeroIndex);
        Assert.Equal(job.mReinforceCost + job.mReinforceCostAcc, DM.vHeroJobList[1].nReinforceCost);
        Assert.Equal(job.mAbility1Value + job.mAbility1Acc, DM.GetJobAbilityValue(0, job.mAbility1Type, DungeonType.NormalDungeon1));
        Assert.Equal(job.mAbility2Value + job.mAbility2Acc, DM.GetJobAbilityValue(1, job.mAbility2Type, DungeonType.GoldDungeon));
        Assert.Equal(2 * DM.mVillageHeroData.GetData(DungeonType.NormalDungeon1, 0).nAttackValue, DM.vHeroList[0].nAttackValue);
        Assert.Equal("star3", DM.GetRankHeroJobGradeSpriteName(2));
        Assert.Equal("star1", DM.GetRankHeroJobGradeSpriteName(9));
    }

    [Fact]
    public void ClosedJobsAreRefusedAndGiveNothing()
    {
        // One short of the open cost: the buy fails and the cash is left as it was.
        DM.addCash(DM.mHeroJobData.GetData(2).mOpenCost - 1);

        Assert.False(DM.BuyHeroJob(2));
        Assert.False(DM.vHeroJobList[2].bIsOpened);
        Assert.Equal(DM.mHeroJobData.GetData(2).mOpenCost - 1, DM.sCash.Value);
        // Hero 5 put on the unopened job 2 gets no ability from it.
        DM.UseHeroJob(5, 2);
        Assert.Equal(0f, DM.GetJobAbilityValue(5, DM.mHeroJobData.GetData(2).mAbility1Type, DungeonType.NormalDungeon2));
        Assert.Equal(0f, DM.GetJobAbilityValue(0, DM.mHeroJobData.GetData(0).mAbility1Type, DungeonType.GoldDungeon));
    }

    [Fact]
    public void GambleDrawsFollowTheirWeights()
    {
        // Only the last weight is above zero, so it always wins. An empty table gives 0.
        Assert.Equal(2, DM.GetGambleIndex(new[] { 0, 0, 5 }));
        Assert.Equal(0, DM.GetGambleIndex(new int[0]));

        // Equal weights of 1 and 1 are expected to alternate, never giving the same tier twice in
        // a row.
        int last = DM.GetGambleRandomTier(Grade.Star1, new[] { 1, 1 });
        for (int i = 0; i < 5; i++)
        {
            int tier = DM.GetGambleRandomTier(Grade.Star1, new[] { 1, 1 });
            Assert.NotEqual(last, tier);
            last = tier;
        }
        Assert.Equal(2, DM.GetGambleRandomTier(Grade.Star5, new[] { 0, 0, 3 }));
        Assert.Equal(2, DM.GetGambleRandomTier(Grade.Star5, new[] { 0, 0, 3 }));
    }

    [Fact]
    public void GuideMissionsCountPayAndMoveOn()
    {
        GameScript gm = MakeGM();

        // The first mission counts monster kills only: the boss kill adds nothing, and the count
        // stops at the target of 10 even when 50 are added.
        DM.AddGuideCount(GuideMissionType.BossMonsterKill);
        DM.AddGuideCount(GuideMissionType.MonsterKill);
        Assert.Equal(1, DM.sGuideMissionNowValue.Value);
        DM.AddGuideCount(GuideMissionType.MonsterKill, 50);
        Assert.Equal(10, DM.sGuideMissionNowValue.Value);
        Assert.Equal("10/10", gm.GuideTitleLabel.text);

        // Paying moves on to mission 1, whose count starts from the best floor of NormalDungeon1
        // rather than 0.
        DM.GetGuideReward();
        Assert.Equal(1000L, DM.sGold.Value);
        Assert.Equal(1, DM.sGuideMissionOrder.Value);
        Assert.Equal(DM.vDungeonDataList[DungeonType.NormalDungeon1].sDungeonBestLevel.Value, DM.sGuideMissionNowValue.Value);
        Assert.Equal(string.Format(Text("GuideMission_1"), 5), gm.GuideCommentLabel.text);
        Assert.True(gm.GuideRewardSprites[1].activeSelf);

        DM.AddGuideCount(GuideMissionType.StageClear, 5);
        DM.GetGuideReward();
        Assert.Equal(10, DM.sCash.Value);

        DM.AddGuideCount(GuideMissionType.ItemCombination);
        DM.GetGuideReward();
        UniversalObject drawn = Assert.Single(DM.vItemList);
        Assert.Same(drawn, HDPopup.PopupManager.instance.GetPopup<ArtifactGamblePopup>(PopupType.GamblePopup).mItem);

        // Jump to mission 5. Its stone's attribute is the reward type's offset from
        // FireAttributeStone.
        DM.sGuideMissionOrder.Value = 5;
        DM.AddGuideCount(GuideMissionType.ItemRepair);
        DM.GetGuideReward();
        HDStruct.GuideData repair = DM.mGuideMissionData.GetData(5);
        Assert.Equal(repair.nRewardValue, DM.getAttributeGoods(AttributeGoodsType.Stone, (AttributeType)(repair.eRewardType - RewardType.FireAttributeStone)));
        Assert.False(gm.GuideUIObject.activeSelf);
    }

    [Fact]
    public void GuideRewardIsRefusedUntilMetWhenFullAndWhenAllAreDone()
    {
        MakeGM();
        // Nothing counted yet: the reward is refused with the condition toast and the order stays
        // 0.
        DM.GetGuideReward();
        Assert.Contains(Text("Common_ConditionLack"), Toasts());
        Assert.Equal(0, DM.sGuideMissionOrder.Value);

        DM.sGuideMissionOrder.Value = 2;
        DM.AddGuideCount(GuideMissionType.ItemCombination);
        // Minus the base count leaves the inventory no room, so the item reward is refused and the
        // order is kept.
        DM.sItemInventoryValue.Value = -DataManager.ItemInventoryBaseCount;
        DM.GetGuideReward();
        Assert.Contains(Text("InventoryFullText"), Toasts());
        Assert.Equal(2, DM.sGuideMissionOrder.Value);
        Assert.Empty(DM.vItemList);

        // An order equal to the mission count is past the last mission, so all are complete.
        DM.sGuideMissionOrder.Value = DM.mGuideMissionData.GetCount();
        DM.AddGuideCount(GuideMissionType.MonsterKill);
        DM.GetGuideReward();
        Assert.Contains(Text("GuideMissionAllCompleteText"), Toasts());
    }

    [Fact]
    public void DailyMissionsAndAchievementsCountAndPay()
    {
        GameScript gm = MakeGM();
        // Logged in first, as the asserts below read what reached PlayGamesPlatform.
        SocialManager.instance.Initialize();
        SocialManager.instance.Login();

        DM.addDailyMission(DailyMissionType.Mix, 5);
        DM.addDailyMission(DailyMissionType.NormalDungeon, 50);
        // Counts stop at each mission's target: 50 and then 30 more stays 50.
        DM.addDailyMission(DailyMissionType.NormalDungeon, 30);
        Assert.Equal(5, DM.vDailyMissionInfoList[(int)DailyMissionType.Mix].nCompleteCount);
        Assert.Equal(50, DM.vDailyMissionInfoList[(int)DailyMissionType.NormalDungeon].nCompleteCount);
        Assert.Equal(1, DM.mDailyMissionClearCount);

        DM.AddAchievementCount(AchievementType.ItemGet, 10);
        // A direct count keeps the higher value: 5 then 2 leaves 5. The total 15 is 10 item gets
        // plus those 5.
        DM.AddAchievementCountDirect(AchievementType.Rebirth, 5);
        DM.AddAchievementCountDirect(AchievementType.Rebirth, 2);
        Assert.Equal(5, DM.vAchievementList[AchievementType.Rebirth].nNowCompleteCount);
        Assert.Equal(15, DM.AchievementTotalCompleteCount());
        Assert.True(gm.AchievementNewSprite.activeSelf);
        Assert.True(DM.GetPossibleAchievReward());
        Assert.Equal(100.0, PlayGamesPlatform.Instance.achievementProgress["achievement_item_get_10"]);
        Assert.Equal(10L, PlayGamesPlatform.Instance.leaderboardScores[Common.LeaderBoardKeyword[1]]);

        DM.GetAchievementReward(AchievementType.ItemGet);
        DM.GetAchievementReward(AchievementType.Rebirth);
        Assert.Equal(2000L, DM.sGold.Value);
        Assert.Equal(1, DM.vAchievementList[AchievementType.ItemGet].nOrder);
        Assert.Equal(2, DM.GetAchievementCount.Value);
        Assert.False(DM.GetPossibleAchievReward());
        Assert.False(gm.AchievementNewSprite.activeSelf);
    }

    [Fact]
    public void UnmetAchievementPaysNothingAndANewDayResetsTheDailyMissions()
    {
        MakeGM();
        // 99 kills fall short of the first MonsterKill step, so the reward is refused and no gold
        // is paid.
        DM.AddAchievementCount(AchievementType.MonsterKill, 99);
        DM.GetAchievementReward(AchievementType.MonsterKill);
        Assert.Equal(0, DM.vAchievementList[AchievementType.MonsterKill].nOrder);
        Assert.Equal(0L, DM.sGold.Value);

        DM.addDailyMission(DailyMissionType.Mix, 7);
        DM.addDailyMission(DailyMissionType.Mix, 1);
        Assert.Equal(5, DM.vDailyMissionInfoList[(int)DailyMissionType.Mix].nCompleteCount);
        // A mission date a day back makes the next count reset all daily missions first. The one
        // cleared mission moves into the total, and the new count of 3 is kept.
        DM.mDailyMissionDate = HDTime.Time.AddDays(-1);
        DM.addDailyMission(DailyMissionType.MonsterKill, 3);
        Assert.Equal(0, DM.vDailyMissionInfoList[(int)DailyMissionType.Mix].nCompleteCount);
        Assert.Equal(3, DM.vDailyMissionInfoList[(int)DailyMissionType.MonsterKill].nCompleteCount);
        Assert.Equal(0, DM.mDailyMissionClearCount);
        Assert.Equal(1, DM.mDailyMissionTotalClearCount);
    }

    /// <summary>
    /// A dungeon with all its buff objects hidden, registered under its type so that buff calls
    /// show or hide them.
    /// </summary>
    DungeonObject DungeonWithBuffObjects(DungeonType type)
    {
        DungeonObject dungeon = new GameObject("Dungeon" + type).AddComponent<DungeonObject>();
        Scenes.Fill(dungeon);
        dungeon.mDungeonType = type;
        foreach (GameObject buff in dungeon.BuffObjects) buff.SetActive(false);
        DM.mDungeonObjectList[type] = dungeon;
        return dungeon;
    }

    [Fact]
    public void BuffsStackCountAndComeBackFromTheirTimes()
    {
        DungeonObject first = DungeonWithBuffObjects(DungeonType.NormalDungeon1);
        DungeonObject second = DungeonWithBuffObjects(DungeonType.NormalDungeon2);

        // Two gold buffs of 100 add up to 200 rather than restarting.
        DM.BuyBuff(DungeonType.NormalDungeon1, BuffType.GoldBuff, 100);
        DM.BuyBuff(DungeonType.NormalDungeon1, BuffType.GoldBuff, 100);
        DM.BuyBuff(DungeonType.NormalDungeon1, BuffType.AttUp, 100);
        Assert.Equal(200L, DM.vBuffData[DungeonType.NormalDungeon1][BuffType.GoldBuff].longTime);
        Assert.True(first.BuffObjects[(int)BuffType.GoldBuff].activeSelf);
        Assert.Equal(1, DM.sBuffAccCount[0].Value);
        Assert.Equal(Common.CommonBuffAcc + 0.1f, DM.BuffActiveAccValue(DungeonType.NormalDungeon1));
        Assert.Equal("x2.1", first.BuffLevelLabels[0].text);

        // Times set directly are picked up by BuffInitialize, which turns those buffs on and shows
        // only their objects.
        DM.vBuffData[DungeonType.NormalDungeon2][BuffType.DoubleItem].longTime = 50;
        DM.vBuffData[DungeonType.NormalDungeon2][BuffType.MonsterBoss].longTime = 50;
        DM.BuffInitialize();
        Assert.True(DM.vBuffData[DungeonType.NormalDungeon2][BuffType.DoubleItem].bUseFlag);
        Assert.True(second.BuffObjects[(int)BuffType.MonsterBoss].activeSelf);
        Assert.False(second.BuffObjects[(int)BuffType.GoldBuff].activeSelf);
        Assert.Equal(2, DM.sBuffAccCount[1].Value);
        Assert.Equal(1, DM.sBuffAccCount[0].Value);

        DM.addGambleTicket(ItemGambleType.Normal, 3);
        // 3 added and 1 used leave 2 normal tickets.
        DM.useGambleTicket(ItemGambleType.Normal, 1);
        DM.addGambleTicket(ItemGambleType.Best, 2);
        DM.addGambleTicket(ItemGambleType.Define1, 4);
        Assert.Equal(2, DM.sGambleNormal.Value);
        Assert.Equal(2, DM.sGambleBest.Value);
    }

    /// <summary>
    /// This player's entry in the server ranking of that dungeon, or null.
    /// </summary>
    JsonData RankingOf(DungeonType type, string nick)
    {
        JsonData list = ServerGet("ranking/?dungeon=" + type)["list"];
        for (int i = 0; i < list.Count; i++)
            if (list[i]["nick"].ToString() == nick) return list[i];
        return null;
    }

    [Fact]
    public void NewRecordsReachTheServerOnlyFromAKnownPlayer()
    {
        GameScript gm = MakeGM();
        string[] player = SignedPlayer();
        // The nick takes the first 8 characters of the player id, so this run's entries can be
        // told apart from the others on the server.
        string nick = "Ranker" + player[0].Substring(0, 8);
        DM.mNickName = nick;
        CloudSaveManager.SetAccessId(player[3]);
        try
        {
            // No UniqueID is set yet, so the record is kept locally but never sent; the end
            // asserts no NormalDungeon1 entry.
            DM.vDungeonDataList[DungeonType.NormalDungeon1].sDungeonBestLevel.Value = 5;
            DM.RebirthNewRecord();
            Assert.Equal(5, DM.vRankingList[DungeonType.NormalDungeon1].nFloor.Value);

            DM.UniqueID = player[0];
            // A player marked as abusing is not sent either, so no NormalDungeon3 entry appears.
            DM.IsAbusingUser = true;
            DM.vDungeonDataList[DungeonType.NormalDungeon3].sDungeonBestLevel.Value = 4;
            DM.TotalNewRecord();

            DM.IsAbusingUser = false;
            DM.vDungeonDataList[DungeonType.NormalDungeon2].mPartyLevel.Value = 3;
            // A refresh time of 9 is expected to be reset to 0 once the record is sent.
            gm.mRankingInfoRefreshTime = 9f;
            DM.newRecord(DungeonType.NormalDungeon2, 8);
            Assert.Equal(3, DM.vRankingList[DungeonType.NormalDungeon2].nPartyLevel.Value);
            WaitFor(() => RankingOf(DungeonType.NormalDungeon2, nick) != null);
            Assert.Equal(0f, gm.mRankingInfoRefreshTime);

            DM.vDungeonDataList[DungeonType.MagicDungeon].sDungeonBestLevel.Value = 6;
            DM.TotalNewRecord();
            WaitFor(() => RankingOf(DungeonType.MagicDungeon, nick) != null);

            Assert.Equal(8, (int)RankingOf(DungeonType.NormalDungeon2, nick)["floor"]);
            Assert.Equal(6, (int)RankingOf(DungeonType.MagicDungeon, nick)["floor"]);
            Assert.Null(RankingOf(DungeonType.NormalDungeon1, nick));
            Assert.Null(RankingOf(DungeonType.NormalDungeon3, nick));
        }
        finally
        {
            // The access id is static, so it is cleared for later tests.
            CloudSaveManager.SetAccessId(string.Empty);
        }
    }

    [Fact]
    public void ChangeLanguageSavesAndLoadsTheFirstSceneAgain()
    {
        int logoLoads = 0;
        // Counts the loads of the Logo scene, which the language change should start once.
        SceneManager.RegisterBuilder("Logo", () => logoLoads++);
        DM.addGold(77);
        try
        {
            TextManager.instance.ChangeLanguage("Korean");
            DM.ChangeLanguage();
            // Two frames, as a scene load runs at a frame after the request.
            Frames(2);

            Assert.Equal(1, logoLoads);
            Assert.Equal("Korean", PlayerPrefs.GetString("Language"));
            Assert.Equal("Korean", TextManager.instance.mLanguage);
            // After the change saving is off: the gold added below never reaches the file, which
            // keeps 77.
            Assert.True(DM.NotSaveFlag);
            DM.addGold(1);
            DM.SaveDataFile();
            DataManager next = NewDataManager();
            next.ReadDataFile(false);
            Assert.Equal(77L, next.sGold.Value);
        }
        finally
        {
            // TextManager.instance is shared, so the default language is restored for later tests.
            TextManager.instance.ChangeLanguage(TextManager.DefaultLanguage);
        }
    }

    /// <summary>
    /// The request the server recorded for that path whose body holds the marker, or null.
    /// </summary>
    JsonData Recorded(string path, string marker)
    {
        JsonData recorded = ServerGet("recorded/");
        for (int i = 0; i < recorded.Count; i++)
            if (recorded[i]["path"].ToString() == path && recorded[i]["body"].ToString().Contains(marker)) return recorded[i];
        return null;
    }

    [Fact]
    public void VocAndSuperItemReportsReachTheRecorderWithThePlayersValues()
    {
        // A fresh marker used as UniqueID tells this run's reports apart among all recorded ones.
        string marker = Guid.NewGuid().ToString("N");
        DM.UniqueID = marker;
        // Saved before reporting; the VOC body is expected to carry this cash of 4321.
        DM.addCash(4321);
        DM.SaveDataFile();

        DM.sendVOC("player@example.com", "help me");
        DM.sendGetSuperItem("Hero", "Gamble", 21, "WeaponName_21", 300);

        // Recorded paths are the host and path of each report's URL, as WWW sends other hosts to
        // the server.
        WaitFor(() => Recorded("/voc-api.example/dev/voc", marker) != null && Recorded("/hooks.slack.com/services/GAMBLE_WEBHOOK_PLACEHOLDER", marker) != null);
        string voc = Recorded("/voc-api.example/dev/voc", marker)["body"].ToString();
        Assert.Contains("player@example.com", voc);
        Assert.Contains("help me", voc);
        Assert.Contains("4321", voc);
        string item = Recorded("/hooks.slack.com/services/GAMBLE_WEBHOOK_PLACEHOLDER", marker)["body"].ToString();
        Assert.Contains("`[ItemIndex]` : 21", item);
        Assert.Contains(Text("WeaponName_21"), item);
        Assert.Contains("`[Consumed Gem]` : 300", item);
    }

    [Fact]
    public void ShakesMoveTheObjectsForTheTimeAndPutThemBack()
    {
        Transform one = new GameObject("One").transform;
        Transform two = new GameObject("Two").transform;
        Transform solo = new GameObject("Solo").transform;
        Vector3 origin1 = new Vector3(1f, 2f, 0f), origin2 = new Vector3(-3f, 4f, 0f), origin3 = new Vector3(5f, 5f, 0f);
        one.localPosition = origin1;
        two.localPosition = origin2;
        solo.localPosition = origin3;

        DM.StartCoroutine(DM.ObjectShakes(new[] { one, two }, new[] { origin1, origin2 }, 0.2f, 5f));
        DM.StartCoroutine(DM.ObjectShake(solo, 0.2f, 5f));
        // Four frames of 1/60 s are about 0.07 s, still inside the 0.2 s shake.
        Frames(4);

        Assert.NotEqual(origin1, one.localPosition);
        Assert.NotEqual(origin3, solo.localPosition);
        // Both objects in one call share one offset per frame, which the equal x and y check.
        Vector3 offset1 = one.localPosition - origin1, offset2 = two.localPosition - origin2;
        Assert.Equal(offset1.x, offset2.x, 4);
        Assert.Equal(offset1.y, offset2.y, 4);
        // The offset's squared length is at most 5² = 25, plus 0.01 for float rounding.
        Assert.True(offset1.x * offset1.x + offset1.y * offset1.y + offset1.z * offset1.z <= 25.01f);

        // In all, 16 frames of 1/60 s are about 0.27 s, past the 0.2 s, so every object should be
        // back at its origin.
        Frames(12);
        Assert.Equal(origin1, one.localPosition);
        Assert.Equal(origin2, two.localPosition);
        Assert.Equal(origin3, solo.localPosition);
    }
}
