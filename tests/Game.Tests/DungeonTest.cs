using System;
using System.Collections.Generic;
using HDDefine;
using HDPopup;
using HDStruct;
using HDTextLanguage;
using UnityEngine;
using Xunit;

// The Game scene as the start builds it, with its dungeons fighting frame after frame. A tenth of
// a second passes per frame to keep the fights short.
public class DungeonTest : SceneTest
{
    readonly DataManager DM;
    readonly GameScript GM;

    public DungeonTest()
    {
        // At 0.1 s per frame, N seconds of game time is N * 10 frames.
        Time.deltaTime = 0.1f;
        DM = new GameObject("DataManager").AddComponent<DataManager>();
        DM.LocalDataInitialize();
        // The result and repair popups open through this manager.
        new GameObject("PopupManager").AddComponent<PopupManager>();
        Scenes.BuildGame();
        // One frame runs Start, which builds the dungeons and sets DM.GM.
        Player.Frame();
        GM = DM.GM;
    }

    public override void Dispose()
    {
        // The default 1/60 is restored so later tests run at normal speed.
        Time.deltaTime = 1f / 60f;
        base.Dispose();
    }

    DungeonObject Normal1 { get { return DM.mDungeonObjectList[DungeonType.NormalDungeon1]; } }

    // A weapon from the first gamble put into a party slot through the dungeon data, as the
    // inventory would.
    int Equip(DungeonObject dungeon, int slot)
    {
        // A Gamble1 draw can give any grade its odds allow.
        int index = DM.BuyItem(ItemGambleType.Gamble1);
        dungeon.mDungeonData.mUseEquipIndex[slot] = index;
        dungeon.DungeonEquipInfoRefresh(false, false, true);
        return index;
    }

    static bool Tap(Component under, string name)
    {
        return under.transform.Find(name).GetComponent<UIButton>().Tap();
    }

    static void FramesUntil(Func<bool> done, int max = 3000)
    {
        // The final assert fails the test when max frames pass without the condition holding. The
        // default 3000 frames is 300 s of game time.
        for (int i = 0; i < max && !done(); i++) Player.Frame();
        Assert.True(done());
    }

    [Fact]
    public void NormalDungeonFightsFloorByFloorAndRetriesAFailedBoss()
    {
        DungeonObject dungeon = Normal1;
        DM.sAutoRepairTicket.Value = 10;
        int weapon = Equip(dungeon, 0);
        Assert.True(dungeon.mLongDPS > 0);

        FramesUntil(() => dungeon.mMonsterData.HP < dungeon.mMonsterData.MaxHP);
        // The label uses thousands separators: 12345 shows as "12,345 HP".
        Assert.Equal(string.Format("{0:#,##0} HP", dungeon.mMonsterData.HP), GM.HpLabel.text);
        FramesUntil(() => dungeon.mDungeonData.sDungeonLevel.Value == 2 && dungeon.mDungeonState == DungeonState.Playing);
        Assert.True(DM.sGold.Value > 0);
        Assert.True(dungeon.mDungeonData.mPartyExp > 0);
        Assert.Equal("2", GM.StageLabel.text);
        Assert.Equal(string.Format(Common.numberFormat, dungeon.mLongDPS), GM.mBottomDPSLabel.text);

        // Floor 5 is a boss floor; without a weapon its time runs out.
        FramesUntil(() => dungeon.mDungeonData.sDungeonLevel.Value == 5 && dungeon.mDungeonState == DungeonState.Playing);
        Assert.Equal(Text("Common_BossText"), GM.StageTitleLabel.text);
        Assert.True(GM.PublicBossTimeSlider.gameObject.activeSelf);
        // Without a weapon the boss cannot be beaten. 400 frames is 40 s of game time.
        dungeon.mDungeonData.mUseEquipIndex[0] = -1;
        dungeon.DungeonEquipInfoRefresh();
        FramesUntil(() => GM.PublicBossReTryButtonObject.activeSelf, 400);
        Assert.Equal(Text("Common_Stage"), GM.StageTitleLabel.text);
        Assert.Equal(5, dungeon.mDungeonData.sDungeonLevel.Value);

        dungeon.mDungeonData.mUseEquipIndex[0] = weapon;
        dungeon.DungeonEquipInfoRefresh();
        int items = DM.vItemList.Count;
        Assert.True(Tap(dungeon, "BossChallengeButton"));
        Assert.Equal(Text("Common_BossText"), GM.StageTitleLabel.text);
        Assert.False(GM.PublicBossReTryButtonObject.activeSelf);

        FramesUntil(() => dungeon.mDungeonData.sDungeonLevel.Value == 6, 300);
        Assert.Equal(6, dungeon.mDungeonData.sDungeonBestLevel.Value);
        // The first clear of the boss floor gives one weapon.
        Assert.Equal(items + 1, DM.vItemList.Count);
        Assert.Contains(string.Format(Text("FloorFirstClearRewardText"), 5), Toasts());
    }

    [Fact]
    public void SkillSlotHitsForThirtyTimesTheDpsAndTheWeaponSkillRunsItsCoolAndRetainTime()
    {
        DungeonObject dungeon = Normal1;
        Equip(dungeon, 0);
        DungeonEquipObject slot = dungeon.mDungeonEquipObjects[0];
        SkillInfo skill = slot.mUO.vSkill[0].mSkillInfo;
        dungeon.mMonsterData.HP = dungeon.mMonsterData.MaxHP = 1000000;

        Assert.True(Tap(dungeon, "SkillSlot1"));
        // The tolerance of 30 allows for rounding of the DPS times 30.
        Assert.Equal(1000000 - dungeon.mLongDPS * 30, dungeon.mMonsterData.HP, 30.0);

        // Repair tickets keep the weapon from staying broken through the long waits below.
        DM.sAutoRepairTicket.Value = 10;
        Assert.Equal(SkillUseState.Waiting, dungeon.mSkillUseState[0]);
        // The cooldown converted to frames, stopped 5 frames early: 20 s is 200 frames, so this
        // runs 195. A tap then must not fire the skill.
        Frames((int)(skill.mCoolTime * 10) - 5);
        Assert.True(slot.mUBackgroundButton.Tap());
        Player.Frame();
        Assert.Equal(SkillUseState.Waiting, dungeon.mSkillUseState[0]);
        Frames(10);
        Assert.Equal(SkillUseState.Ready, dungeon.mSkillUseState[0]);
        Assert.True(slot.mSkillUsePossibleEffect.activeSelf);

        Assert.True(slot.mUBackgroundButton.Tap());
        Player.Frame();
        Assert.Equal(SkillUseState.Using, dungeon.mSkillUseState[0]);
        Assert.False(slot.mSkillUsePossibleEffect.activeSelf);
        // The retain time is counted in frames the same way: 5 frames before its end the skill is
        // still running.
        Frames((int)(skill.mRetainTime * 10) - 5);
        Assert.Equal(SkillUseState.Using, dungeon.mSkillUseState[0]);
        Assert.True(dungeon.SkillUsingSprites[0].fillAmount > 0);
        Frames(10);
        Assert.Equal(SkillUseState.Waiting, dungeon.mSkillUseState[0]);
        Assert.Equal(0f, dungeon.SkillUsingSprites[0].fillAmount);
    }

    [Fact]
    public void EquipmentSlotShowsItsWeaponBreaksAndIsRepairedThroughItsPopup()
    {
        DungeonObject dungeon = Normal1;
        int index = Equip(dungeon, 0);
        DungeonEquipObject slot = dungeon.mDungeonEquipObjects[0];
        UniversalObject weapon = DM.GetInventoryItem(index);
        Assert.Same(weapon, slot.mUO);
        Assert.Equal(index, slot.mObjectIndex);
        Assert.Equal("LV." + weapon.stat.sLevel.Value, slot.LevelLabel.text);
        Assert.Equal(weapon.stat.sDurability.Value + "/" + weapon.stat.sDurabilityMax.Value, slot.DurabilityLabel.text);
        Assert.Equal("star" + weapon.stat.sGrade.Value, slot.StarSprite.spriteName);
        Assert.False(slot.RuneRectBasic.gameObject.activeSelf);

        weapon.vRuneSlot.Add(new RuneItem { eRuneType = RuneType.Rectangle, nRuneReinforce = new SecValueInt32 { Value = 2 } });
        slot.InventorySetting(index, true);
        Assert.True(slot.RuneRectBasic.gameObject.activeSelf);
        Assert.Equal(DM.GetRuneSpriteName(RuneType.Rectangle, 2), slot.RuneSprite.spriteName);

        // Every second use counts; with no repair ticket the weapon stays broken.
        weapon.stat.sDurability.Value = 1;
        slot.UseDurability(1);
        Assert.Equal(1, weapon.stat.sDurability.Value);
        slot.UseDurability(1);
        Assert.Equal(0, weapon.stat.sDurability.Value);
        Assert.True(slot.mRepairObject.activeSelf);
        Assert.Contains(Text("WeaponIsBreakText"), Toasts());
        Assert.Equal("0/" + weapon.stat.sDurabilityMax.Value, slot.DurabilityLabel.text);

        Assert.True(slot.mUBackgroundButton.Tap());
        RepairPopup repair = PopupManager.instance.GetPopup<RepairPopup>(PopupType.RepairPopup);
        Assert.Equal("0/" + weapon.stat.sDurabilityMax.Value, repair.DurabilityLabel.text);
        // Five more than the repair cost, so the exact charge can be seen in what is left.
        DM.addGold(weapon.stat.sSellCost.Value + 5);
        Assert.True(Tap(repair, "RepairButton"));
        Assert.Equal(weapon.stat.sDurabilityMax.Value, weapon.stat.sDurability.Value);
        Assert.Equal(5, DM.sGold.Value);
        Assert.False(slot.mRepairObject.activeSelf);
        Assert.Null(PopupManager.instance.GetPopup<RepairPopup>(PopupType.RepairPopup));
    }

    [Theory]
    [InlineData(DungeonType.GoldDungeon)]
    [InlineData(DungeonType.FireDungeon)]
    [InlineData(DungeonType.TreasureDungeon)]
    [InlineData(DungeonType.WorldDungeon)]
    [InlineData(DungeonType.DragonRaid)]
    public void SpecialDungeonRunEndsInItsResultPopupWithItsRewards(DungeonType type)
    {
        DM.vDeckStorage[DM.mDeckType].ItemIndexs[0] = DM.BuyItemSelectGrade((Grade)2);
        DM.mWeeklySelectFloor = 1;
        DM.mTreasureSelectFloor = 1;
        // Short floors and a 500 HP dragon keep each run short enough to win.
        DM.sDragonsMaxHp[(int)DM.mDifficultyType].Value = DM.sDragonsNowHp[(int)DM.mDifficultyType].Value = 500;

        DungeonObject dungeon = DM.JoinSpecialDungeon(type);
        DM.TeleportDungeon(type);
        Assert.Equal(type, DM.mNowViewDungeon);
        Assert.True(GM.SpecialDungeonBottomBlock.activeSelf);
        // Special dungeons take their weapons from the deck, not from the dungeon data.
        Assert.Equal(dungeon.mDungeonEquipObjects[0].mObjectIndex, DM.vDeckStorage[DM.mDeckType].ItemIndexs[0]);

        if (type == DungeonType.WorldDungeon)
        {
            // The boss floor shows a corner to touch; a touch before it counts for nothing.
            Assert.True(Tap(dungeon, "WorldLeftTopTouch"));
            FramesUntil(() => Array.Exists(dungeon.WorldTouchSprites, s => s.activeSelf));
            string[] corners = { "WorldLeftTopTouch", "WorldRightTopTouch", "WorldLeftBottomTouch", "WorldRightBottomTouch" };
            // The corner to touch is the one whose sprite is active.
            Assert.True(Tap(dungeon, corners[Array.FindIndex(dungeon.WorldTouchSprites, s => s.activeSelf)]));
        }

        SpecialDungeonResultPopup popup = null;
        FramesUntil(() => (popup = PopupManager.instance.GetPopup<SpecialDungeonResultPopup>(PopupType.SpecialDungeonResultPopup)) != null);
        Assert.True(popup.mSuccessFlag);
        Assert.Equal(Text("SpecialDungeonClearText"), popup.ResultLabel.text);
        // Gold started at 0, so it must equal the popup's reward.
        Assert.Equal(popup.mGold, DM.sGold.Value);
        switch (type)
        {
            case DungeonType.FireDungeon:
                Assert.True(popup.mStone >= 3);
                Assert.Equal(popup.mStone, DM.vAttributeStone[AttributeType.Fire].Value);
                Assert.True(DM.vWeeklyDungeonInfo[type][0].bClearFlag);
                break;
            case DungeonType.TreasureDungeon:
                Assert.True(DM.vTreasureDungeonInfo[0].bClearFlag);
                Assert.True(popup.mGold > 0);
                break;
            case DungeonType.DragonRaid:
                Assert.True(DM.mDragonRaidClearFlag[(int)DM.mDifficultyType]);
                Assert.Equal(0, DM.sDragonsNowHp[(int)DM.mDifficultyType].Value);
                Assert.True(popup.mGold > 0);
                break;
            case DungeonType.GoldDungeon:
                Assert.True(popup.mGold > 0);
                break;
        }

        Assert.True(Tap(popup, "ResultOkButton"));
        // OK returns the view to the first normal dungeon.
        Assert.Equal(DungeonType.NormalDungeon1, DM.mNowViewDungeon);
        Assert.False(GM.SpecialDungeonBottomBlock.activeSelf);
    }

    // The rules beneath the jobs.

    [Theory]
    [InlineData(AttributeType.Water, AttributeType.Fire, true, false)]
    [InlineData(AttributeType.Earth, AttributeType.Fire, false, true)]
    [InlineData(AttributeType.Fire, AttributeType.Water, false, true)]
    [InlineData(AttributeType.Light, AttributeType.Dark, true, false)]
    [InlineData(AttributeType.Fire, AttributeType.Neutral, false, false)]
    public void SlotMarksItsWeaponStrongOrWeakAgainstTheMonster(AttributeType weapon, AttributeType monster, bool up, bool down)
    {
        Equip(Normal1, 0);
        DungeonEquipObject slot = Normal1.mDungeonEquipObjects[0];
        slot.mUO.stat.mAttributeType = weapon;

        slot.AttributeUDSetting(monster);

        Assert.Equal(up, slot.AttributeUpObject.activeSelf);
        Assert.Equal(down, slot.AttributeDownObject.activeSelf);
        // Emptied, also on a slot made without rune widgets, it marks nothing.
        slot.RuneSprite = null;
        slot.RuneRectBasic = null;
        slot.Empty();
        slot.AttributeUDSetting(monster);
        Assert.False(slot.AttributeUpObject.activeSelf || slot.AttributeDownObject.activeSelf);
    }

    // The second dungeon's first slot is hero 5's: only its job's water bonus counts, not hero 0's.
    [Fact]
    public void AHitInTheSecondDungeonTakesTheElementBonusOfItsOwnHero()
    {
        // Meeting the open condition of the second dungeon unlocks it on the next frame.
        DM.vDungeonDataList[DungeonType.NormalDungeon1].sDungeonBestLevel.Value = Common.DungeonOpenCondition[1, 0];
        Player.Frame();
        DungeonObject second = DM.mDungeonObjectList[DungeonType.NormalDungeon2];
        UniversalObject weapon = DM.GetInventoryItem(Equip(second, 0));
        weapon.stat.mAttributeType = AttributeType.Water;
        // Fixed attack, no critical hits, no skills, no monster Dex and huge HP keep each hit the
        // same size, so two hits can be compared exactly.
        weapon.stat.sMinAtt.Value = weapon.stat.sMaxAtt.Value = 10000;
        weapon.stat.sCriticalPercent.Value = 0;
        weapon.stat.sDurability.Value = weapon.stat.sDurabilityMax.Value = 100000;
        weapon.vSkill.ForEach(s => s.nSkillIndex = -1);
        weapon.InitAbility();
        second.DungeonEquipInfoRefresh();
        second.mMonsterData.Dex = 0;
        second.mMonsterData.HP = second.mMonsterData.MaxHP = 100000000;
        Func<long> hit = () =>
        {
            long hp = second.mMonsterData.HP;
            FramesUntil(() => second.mMonsterData.HP != hp, 100);
            return hp - second.mMonsterData.HP;
        };

        long plain = hit();
        DM.addCash(DM.mHeroJobData.GetData(5).mOpenCost);
        Assert.True(DM.BuyHeroJob(5));
        // The job given to hero 0 must not change a hit in the second dungeon.
        DM.UseHeroJob(0, 5);
        Assert.Equal(plain, hit());
        DM.UseHeroJob(5, 5);
        Assert.True(hit() > plain);
    }

    [Fact]
    public void LockedDungeonTellsItsConditionsAndOpensWhenTheyHold()
    {
        DungeonObject second = DM.mDungeonObjectList[DungeonType.NormalDungeon2];
        Assert.Equal(DungeonState.Lock, second.mDungeonState);
        Assert.True(second.mLockSprite.activeSelf);

        Assert.True(Tap(second, "LockButton"));
        Assert.Contains(second.mDungeonLockLabel.text, Toasts());
        Assert.Contains(string.Format(Text("DungeonOpenText1"), Text("ItemDungeonTitleText"), Common.DungeonOpenCondition[1, 0]), second.mDungeonLockLabel.text);

        DM.vDungeonDataList[DungeonType.NormalDungeon1].sDungeonBestLevel.Value = Common.DungeonOpenCondition[1, 0];
        Player.Frame();
        Assert.Equal(DungeonState.Playing, second.mDungeonState);
        Assert.False(second.mLockSprite.activeSelf);
        Assert.Contains(Text("NewDungeonOpenText"), Toasts());
        Assert.True(Tap(second, "LockButton"));
        // After opening, tapping the lock adds no new toast.
        Assert.Single(Toasts().FindAll(t => t == second.mDungeonLockLabel.text));
    }

    [Fact]
    public void BrokenWeaponDoesNotFightAndATicketRepairsIt()
    {
        Equip(Normal1, 0);
        DungeonEquipObject slot = Normal1.mDungeonEquipObjects[0];
        slot.mUO.stat.sDurability.Value = 0;
        // For 5 s of game time a broken weapon deals no damage and charges no skill.
        Frames(50);
        Assert.Equal(Normal1.mMonsterData.MaxHP, Normal1.mMonsterData.HP);
        Assert.Equal(SkillUseState.Waiting, Normal1.mSkillUseState[0]);
        Assert.Equal(0f, slot.mSkillSlider.value);

        DM.sAutoRepairTicket.Value = 1;
        slot.mUO.stat.sDurability.Value = 1;
        // The second use breaks the weapon. The ticket then repairs it to full at once, and one
        // ticket is spent.
        slot.UseDurability(1);
        slot.UseDurability(1);
        Assert.Equal(slot.mUO.stat.sDurabilityMax.Value, slot.mUO.stat.sDurability.Value);
        Assert.Equal(0, DM.sAutoRepairTicket.Value);
        Assert.Contains(string.Format(Text("AutoRepairUseText"), 0), Toasts());
        Assert.False(slot.mRepairObject.activeSelf);
        FramesUntil(() => Normal1.mMonsterData.HP < Normal1.mMonsterData.MaxHP, 50);
    }

    [Fact]
    public void GivingUpTheBossKeepsTheFloorUntilTheChallengeIsTakenAgain()
    {
        DungeonObject dungeon = Normal1;
        dungeon.mDungeonData.sDungeonLevel.Value = dungeon.mDungeonData.sDungeonBestLevel.Value = 5;
        // The reset puts the dungeon on its boss floor, 5.
        dungeon.DungeonReset();
        Assert.Equal(Text("Common_BossText"), GM.StageTitleLabel.text);
        Equip(dungeon, 0);

        // Tapping challenge during the boss gives it up. The floor then keeps paying gold without
        // moving on.
        Assert.True(Tap(dungeon, "BossChallengeButton"));
        Assert.Equal(Text("Common_Stage"), GM.StageTitleLabel.text);
        Assert.True(GM.PublicBossReTryButtonObject.activeSelf);
        long gold = DM.sGold.Value;
        FramesUntil(() => DM.sGold.Value > gold && dungeon.mDungeonState == DungeonState.Playing, 600);
        Assert.Equal(5, dungeon.mDungeonData.sDungeonLevel.Value);
        Assert.Equal(Text("Common_Stage"), GM.StageTitleLabel.text);

        Assert.True(Tap(dungeon, "BossChallengeButton"));
        Assert.Equal(Text("Common_Challenge"), GM.BossReTryButtonLabel.text);
        Assert.Equal(Text("Common_BossText"), GM.StageTitleLabel.text);
    }

    [Fact]
    public void DragonOutlastingTheLimitTimeFailsTheRaidAndKeepsItsWounds()
    {
        DM.vDeckStorage[DM.mDeckType].ItemIndexs[0] = DM.BuyItem(ItemGambleType.Gamble1);
        // 100,000,000 HP is more than one weapon can take within the limit. 700 frames is 70 s of
        // game time.
        DM.sDragonsMaxHp[(int)DM.mDifficultyType].Value = DM.sDragonsNowHp[(int)DM.mDifficultyType].Value = 100000000;
        DM.JoinSpecialDungeon(DungeonType.DragonRaid);
        DM.TeleportDungeon(DungeonType.DragonRaid);

        SpecialDungeonResultPopup popup = null;
        FramesUntil(() => (popup = PopupManager.instance.GetPopup<SpecialDungeonResultPopup>(PopupType.SpecialDungeonResultPopup)) != null, 700);
        Assert.False(popup.mSuccessFlag);
        Assert.Equal(Text("SpecialDungeonFailText"), popup.ResultLabel.text);
        Assert.Equal(0, popup.mGold);
        Assert.False(DM.mDragonRaidClearFlag[(int)DM.mDifficultyType]);
        // The damage dealt stays: HP is below its max yet above zero.
        Assert.InRange(DM.sDragonsNowHp[(int)DM.mDifficultyType].Value, 1, 100000000 - 1);
    }
}
