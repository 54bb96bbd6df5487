/*
 * Builds the current monster for the treasure, world and dragon raid dungeons. Each change method
 * reads the level row and the monster info, then fills mMonsterData with stats scaled by monster
 * level. It sets the attribute sprite, switches the boss or stage UI only while this dungeon is
 * the one on screen, and rebinds the Spine visuals. Treasure and world reroll to avoid repeating
 * the last prefab, while the raid reads fixed per-difficulty state and persisted HP. The same
 * partial class also holds rune bonus lookup, the world-boss quadrant touch check, DPS tiering and
 * the bottom damage ranking.
 */
using System;
using UnityEngine;

public partial class DungeonObject : MonoBehaviour
{
    //보물 던전 몬스터가 바뀔때마다 실행하는 것
    void TreasureMonsterChange()
    {
        //몬스터 보물 영웅바둑이 층 나누면 대입함
        HDStruct.TreasureDungeonMonData data = DM.mTreasureDungeonData.GetMonsterInfo(DM.mTreasureSelectFloor - 1, mDungeonData.sDungeonLevel.Value - 1);

        //몬스터 바둑이 중에 몇마리를 랜덤으로 함
        int monsterIndex = UnityEngine.Random.Range(data.MonsterIndex.Min, data.MonsterIndex.Max + 1);

        //그럼 몬스터 인덱스(몇마리 중 1마리) 몬스터 바둑이를 불러옴
        HDStruct.MonsterInfoData monsterInfo = DataManager.instance.mMonsterData.GetData(monsterIndex);

        //보물 던젼은 동일해도 출력
        int incCount = 0;

        //백업 같음 다시 하고 무한루프 막기용
        while (MonsterBackupName.Equals(monsterInfo.PrefabName))
        {
            //10회 이상 나오면 루프 멈춤
            if (incCount > 10)
                break;

            // Random.Range with ints excludes its upper bound, hence the +1 so Max can be drawn.
            // The guard breaks once incCount reaches 11, so at most 11 rerolls happen. If every
            // monster in the range shares the backup prefab, as when Min equals Max, the repeat is
            // kept.
            monsterIndex = UnityEngine.Random.Range(data.MonsterIndex.Min, data.MonsterIndex.Max + 1);
            monsterInfo = DataManager.instance.mMonsterData.GetData(monsterIndex);

            incCount++;
        }

        // The next change compares against this name, so it must be stored after the reroll loop
        // and not before.
        MonsterBackupName = monsterInfo.PrefabName;

        // Only this dungeon type clears the boss-failed flag here; other types keep whatever value
        // they had.
        if (mDungeonData.mDungeonType == HDDefine.DungeonType.NormalDungeon3)
            mBossFailed = false;

        //몬스터 바둑이 이름 넣는거
        mMonsterData.MonsterName = HDTextLanguage.TextManager.instance.GetText(monsterInfo.MonsterName);

        //보상을 값이랑 종류 넣는거
        mMonsterData.mRewardType = HDDefine.RewardType.Gold;
        // The reward is the table's base gold; GoldLevelPerAcc is stored separately below and is
        // not applied in this method.
        mMonsterData.mRewardValue = monsterInfo.Gold;

        //HP 넣는거
        mMonsterData.MaxHP = monsterInfo.Hp + (long)((float)data.nMonsterLevel * monsterInfo.HpLevelPerAcc);
        // The new monster always starts at full health. For example, Hp 1000, level 5 and
        // HpLevelPerAcc 200 give 1000 + (long)(5 * 200f) = 2000; the float product is truncated,
        // not rounded.
        mMonsterData.HP = mMonsterData.MaxHP;

        //리미트 타입 마지막 공격 횟수도 있지만 시간으로 함
        mMonsterData.BossMonsterLimitTime = data.nLimitTime;

        //몬스터 공격력 넣는거
        mMonsterData.nMinDPS = data.nMinDPS;
        // GetDPSPlusPercent compares mLongDPS against nMinDPS and nMaxDPS, so these thresholds
        // choose its percent tier; nMidDPS is not read there.
        mMonsterData.nMidDPS = data.nMidDPS;
        mMonsterData.nMaxDPS = data.nMaxDPS;

        //몬스터 젹치 넣는거 층 마다 몇퍼 올라감
        mMonsterData.Exp = monsterInfo.Exp;
        //증가 공식
        if (monsterInfo.ExpLevelPerAcc != 0)
        {
            // Integer division makes the bonus step, so level 25 with ExpLevelPerAcc 10 gives 2
            // steps times Common.DungeonFloorExp, and levels 20 to 29 all earn the same bonus. The
            // != 0 check above keeps this division from throwing.
            int expBonusPercent = (mDungeonData.sDungeonLevel.Value / monsterInfo.ExpLevelPerAcc) * Common.DungeonFloorExp;
            // With Exp 200 and expBonusPercent 10, 200 * 0.01 * 10 = 20, so
            // Exp becomes 220. CeilToInt rounds any fractional bonus up.
            mMonsterData.Exp += Mathf.CeilToInt(mMonsterData.Exp * 0.01f * expBonusPercent);
        }

        //방어력 증가
        mMonsterData.Def = monsterInfo.Def + (int)((float)data.nMonsterLevel * monsterInfo.DefLevelPerAcc);

        //회피 증가
        mMonsterData.Dex = monsterInfo.Dex + (int)((float)data.nMonsterLevel * monsterInfo.DexLevelPerAcc);

        //몬스터 체력 증가
        isHealer = monsterInfo.isHealer;
        // Heal uses the same linear level scaling as Def and Dex, with the float product truncated
        // by the int cast.
        mMonsterData.Heal = monsterInfo.Heal + (int)((float)data.nMonsterLevel * monsterInfo.HealLevelPerAcc);
        mMonsterData.HealTime = monsterInfo.HealSec;

        //속성 넣는거
        mMonsterData.AttributeType = monsterInfo.attributeType;
        // Both bounds are assigned before the local struct is copied into mMonsterData, so this
        // monster carries an attribute count range of 0 to 0.
        HDStruct.MiniMax attributeCount;
        attributeCount.Min = attributeCount.Max = 0;
        mMonsterData.AttributeCount = attributeCount;

        //골드 증가
        mMonsterData.GoldLevelPerAcc = monsterInfo.GoldLevelPerAcc;

        // Resetting the heal timer keeps a healer from inheriting the previous monster's partly
        // elapsed cooldown.
        HealCoolTime = 0.0f;

        //속성 이미지 넣는거
        switch (mMonsterData.AttributeType)
        {
            // This switch sets the shared sprite even when another dungeon is on screen, unlike
            // AttributeSpriteSetting(false), which returns early in that case. An attribute not
            // listed leaves the previous sprite in place.
            case HDDefine.AttributeType.Fire:
                DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_1";
                break;

            case HDDefine.AttributeType.Water:
                DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_2";
                break;

            case HDDefine.AttributeType.Thunder:
                DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_3";
                break;

            case HDDefine.AttributeType.Earth:
                DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_4";
                break;

            case HDDefine.AttributeType.Dark:
                DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_5";
                break;

            case HDDefine.AttributeType.Light:
                DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_6";
                break;

            case HDDefine.AttributeType.Neutral:
                DM.GM.mMonsterAttributeSprite.spriteName = "ui_dungeon_29";
                break;
        }


        // Boss rows turn on the boss stage flag and timer, and other rows tear the boss UI down.
        if (data.bisBoss)
        {
            mBossStageFlag = true;
            // The start sound also needs the town view to be active, on top of this dungeon being
            // the one viewed.
            if (DM.mNowViewDungeon == mDungeonType && DM.mTownView)
            {
                JallaRo.SoundManager.instance.SoundPlay(JallaRo.eSound.BossStart, 1);
            }
            // The remaining boss time is refilled to the full limit for every new boss.
            mBossMonsterLimitTime = mMonsterData.BossMonsterLimitTime;
            if (DM.mNowViewDungeon == mDungeonData.mDungeonType)
            {
                // Inside this branch the condition is already true, so the effect is always
                // switched on here.
                BossEffect.SetActive(DM.mNowViewDungeon == mDungeonData.mDungeonType);
                DM.GM.StartBossLabelEffect();

                DM.GM.StageTitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_BossText"));
                DM.GM.StageLabel.text = DM.mTreasureSelectFloor.ToString();
                DM.GM.PublicBossReTryButtonObject.SetActive(false);
                DM.GM.PublicBossTimeSlider.gameObject.SetActive(true);
                // Remaining time has just been set equal to the limit, so the slider starts at 0
                // and fills as mBossMonsterLimitTime is counted down.
                DM.GM.PublicBossTimeSlider.value = 1.0f - (mBossMonsterLimitTime / mMonsterData.BossMonsterLimitTime);
                DM.GM.MonsterNameLabel.text = mMonsterData.MonsterName;
            }
        }
        else
        {
            //보스 이펙트 끔
            BossEffect.SetActive(false);

            // Stage UI is written only when the player is looking at this dungeon; otherwise only
            // the effect above changes.
            if (DM.mNowViewDungeon == mDungeonData.mDungeonType)
            {
                DM.GM.PublicBossReTryButtonObject.SetActive(false);

                DM.GM.PublicBossTimeSlider.gameObject.SetActive(false);
                DM.GM.StageTitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Stage"));
                DM.GM.StageLabel.text = DM.mTreasureSelectFloor.ToString();
                DM.GM.MonsterNameLabel.text = mMonsterData.MonsterName;
            }

            // For NormalDungeon3 the time slider stays visible even for non-boss monsters, and
            // this runs whether or not the dungeon is on screen.
            if (mDungeonData.mDungeonType == HDDefine.DungeonType.NormalDungeon3)
            {
                DM.GM.PublicBossReTryButtonObject.SetActive(false);
                DM.GM.PublicBossTimeSlider.gameObject.SetActive(true);
            }
        }

        if (DM.mNowViewDungeon == mDungeonData.mDungeonType)
        {
            // The HP bar is set to full because HP was set equal to MaxHP above.
            DM.GM.PublicHPSlider.value = 1.0f;
            // The #,##0 format adds group separators, so 1234567 shows as "1,234,567 HP".
            DM.GM.HpLabel.text = string.Format("{0:#,##0} HP", mMonsterData.HP);
        }

        // All three special Spine objects get the same monster. The skeleton asset is swapped and
        // reinitialised only when SkeletonDataFileName is non-empty, but skin and idle animation
        // are applied every time.
        for (int i = 0; i < 3; ++i)
        {
            if(!string.IsNullOrEmpty(SkeletonDataFileName) )
            {
                SpecialMonsterSpineObjects[i].skeletonDataAsset = DataManager.instance.GetSkeletonDataAsset(monsterInfo.PrefabName);
                SpecialMonsterSpineObjects[i].Initialize(true);
            }

            HDModel.HDUtil.SpineSkinChange(SpecialMonsterSpineObjects[i], monsterInfo.PrefabSkinName);
            Util.instance.PlaySpineAnimation(SpecialMonsterSpineObjects[i], "idle", true, idlespeed);
        }

        // Alpha is reset to fully opaque on all three renderers, so a monster faded out earlier
        // reappears visible.
        mSpecialMonsterRenderer[0].skeleton.a = 1.0f;
        mSpecialMonsterRenderer[1].skeleton.a = 1.0f;
        mSpecialMonsterRenderer[2].skeleton.a = 1.0f;
    }

    //월드 던전 몬스터가 바귈때마다 실행하는 것
    void WorldMonsterChange()
    {
        //몬스터 레벨 데이터를 층수로 불러옴
        HDStruct.WorldDungeonMonData data = DM.mWorldMonsterData.GetMonsterInfo(mDungeonData.sDungeonLevel.Value - 1);

        //몬스터 레벨 데이터 중에서 min max 중에서 몇개를 랜덤으로 함
        int monsterIndex = UnityEngine.Random.Range(data.MonsterIndex.Min, data.MonsterIndex.Max + 1);

        //몬스터 레벨 데이터 mosnterInfo에서 불러옴
        HDStruct.MonsterInfoData monsterInfo = DataManager.instance.mMonsterData.GetData(monsterIndex);

        // Same reroll cap as the treasure version: at most 11 redraws before a repeated prefab is
        // accepted.
        int incCount = 0;

        while (MonsterBackupName.Equals(monsterInfo.PrefabName))
        {
            if (incCount > 10)
                break;

            monsterIndex = UnityEngine.Random.Range(data.MonsterIndex.Min, data.MonsterIndex.Max + 1);
            monsterInfo = DataManager.instance.mMonsterData.GetData(monsterIndex);

            incCount++;
        }

        // Saved for the repeat check on the next world monster change.
        MonsterBackupName = monsterInfo.PrefabName;

        if (mDungeonData.mDungeonType == HDDefine.DungeonType.NormalDungeon3)
            mBossFailed = false;

        //몬스터 이름 넣는거
        mMonsterData.MonsterName = HDTextLanguage.TextManager.instance.GetText(monsterInfo.MonsterName);

        //보상 값과 종류 넣는거
        mMonsterData.mRewardType = HDDefine.RewardType.Gold;
        mMonsterData.mRewardValue = monsterInfo.Gold;

        //어마아마한 hp 넣는거
        mMonsterData.MaxHP = monsterInfo.Hp + (long)((float)data.nMonsterLevel * monsterInfo.HpLevelPerAcc);
        // The world monster also starts at full health, scaled by the row's nMonsterLevel the same
        // way as in the treasure dungeon.
        mMonsterData.HP = mMonsterData.MaxHP;

        //몬스터 리미트 타입 마지막 공격횟수는안하고 live시간으로 함
        mMonsterData.BossMonsterLimitTime = data.nLimitTime;

        //몬스처 데미지 넣는거
        mMonsterData.nMinDPS = data.nMinDPS;
        mMonsterData.nMidDPS = data.nMidDPS;
        mMonsterData.nMaxDPS = data.nMaxDPS;

        //몬스터 경험치 넣는거 층마다 경험치 퍼센티지 증가
        mMonsterData.Exp = monsterInfo.Exp;
        
        if (monsterInfo.ExpLevelPerAcc != 0)
        {
            // Same bonus rule as above: ExpLevelPerAcc 5 at level 12 gives 12 / 5 = 2 steps of
            // Common.DungeonFloorExp percent.
            int expBonusPercent = (mDungeonData.sDungeonLevel.Value / monsterInfo.ExpLevelPerAcc) * Common.DungeonFloorExp;
            mMonsterData.Exp += Mathf.CeilToInt(mMonsterData.Exp * 0.01f * expBonusPercent);
        }

        //방어력 증가
        mMonsterData.Def = monsterInfo.Def + (int)((float)data.nMonsterLevel * monsterInfo.DefLevelPerAcc);

        //회피 증가
        mMonsterData.Dex = monsterInfo.Dex + (int)((float)data.nMonsterLevel * monsterInfo.DexLevelPerAcc);

        //몬스터 체력 증가
        isHealer = monsterInfo.isHealer;
        mMonsterData.Heal = monsterInfo.Heal + (int)((float)data.nMonsterLevel * monsterInfo.HealLevelPerAcc);
        mMonsterData.HealTime = monsterInfo.HealSec;

        //속성 넣는거
        mMonsterData.AttributeType = monsterInfo.attributeType;
        HDStruct.MiniMax attributeCount;
        // The attribute count range is zeroed here too, so world monsters never carry an attribute
        // count.
        attributeCount.Max = attributeCount.Min = 0;
        mMonsterData.AttributeCount = attributeCount;

        //골드 넣는거
        mMonsterData.GoldLevelPerAcc = monsterInfo.GoldLevelPerAcc;

        // The heal cooldown restarts at zero for each new world monster.
        HealCoolTime = 0.0f;

        // As in the treasure path, the sprite is written regardless of which dungeon is being
        // viewed.
        switch (mMonsterData.AttributeType)
        {
            case HDDefine.AttributeType.Fire:
                DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_1";
                break;

            case HDDefine.AttributeType.Water:
                DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_2";
                break;

            case HDDefine.AttributeType.Thunder:
                DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_3";
                break;

            case HDDefine.AttributeType.Earth:
                DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_4";
                break;

            case HDDefine.AttributeType.Dark:
                DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_5";
                break;

            case HDDefine.AttributeType.Light:
                DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_6";
                break;

            case HDDefine.AttributeType.Neutral:
                DM.GM.mMonsterAttributeSprite.spriteName = "ui_dungeon_29";
                break;
        }


        //보스소환인가??
        if (data.bisBoss)
        {
            // A world boss starts the quadrant touch check that GetWorldTouchCorrespond evaluates.
            mBossStageFlag = true;
            // The touch wait time is refilled from Common.WorldDungeonTouchRandomTime for each new
            // boss.
            mWorldTouchWaitTime = Common.WorldDungeonTouchRandomTime;
            // Copying the old target into the user's choice makes the loop below draw a different
            // quadrant. It also means the player's old tap no longer matches, so
            // GetWorldTouchCorrespond stays false until a new tap.
            mWorldTouchUserIndex = mWorldTouchIndex;

            while (mWorldTouchIndex == mWorldTouchUserIndex)
            {
                // Range(0, 4) yields 0 to 3, one per quadrant, matching the four WorldTouchSprites
                // and WorldTouchParticles entries.
                mWorldTouchIndex = (HDDefine.WorldMonsterTouchType)UnityEngine.Random.Range(0, 4);
            }

            // All four markers are hidden first so that only the newly chosen quadrant is shown.
            for (int i = 0; i < 4; ++i)
            {
                WorldTouchSprites[i].gameObject.SetActive(false);
            }

            // The enum value doubles as the array index, so the quadrant enum order must match the
            // sprite and particle array order.
            WorldTouchSprites[(int)mWorldTouchIndex].gameObject.SetActive(true);
            WorldTouchParticles[(int)mWorldTouchIndex].Play();

            // The boss start sound needs both this dungeon in view and the town view active.
            if (DM.mNowViewDungeon == mDungeonType && DM.mTownView)
            {
                JallaRo.SoundManager.instance.SoundPlay(JallaRo.eSound.BossStart, 1);
            }
            // The boss timer is refilled to the row's full nLimitTime before the slider is drawn.
            mBossMonsterLimitTime = mMonsterData.BossMonsterLimitTime;
            if (DM.mNowViewDungeon == mDungeonData.mDungeonType)
            {
                BossEffect.SetActive(DM.mNowViewDungeon == mDungeonData.mDungeonType);
                DM.GM.StartBossLabelEffect();

                //보스 이 표시됨
                DM.GM.StageTitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_BossText"));

                // The world stage label is the 1-based map stage and the floor, so stage index 0
                // on level 12 shows "1-12".
                DM.GM.StageLabel.text =  string.Format("{0}-{1}", DM.mWorldMapNowStageIndex + 1, mDungeonData.sDungeonLevel.Value.ToString());
                DM.GM.PublicBossReTryButtonObject.SetActive(false);

                DM.GM.PublicBossTimeSlider.gameObject.SetActive(true);
                DM.GM.PublicBossTimeSlider.value = 1.0f - (mBossMonsterLimitTime / mMonsterData.BossMonsterLimitTime);

                DM.GM.MonsterNameLabel.text = mMonsterData.MonsterName;
            }
        }
        else
        {
            //보스 효과 끔
            BossEffect.SetActive(false);

            if (DM.mNowViewDungeon == mDungeonData.mDungeonType)
            {
                DM.GM.PublicBossReTryButtonObject.SetActive(false);

                DM.GM.PublicBossTimeSlider.gameObject.SetActive(false);
                DM.GM.StageTitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_Stage"));
                // The same "stage-floor" label is used for normal world monsters, under the
                // regular stage title.
                DM.GM.StageLabel.text = string.Format("{0}-{1}", DM.mWorldMapNowStageIndex + 1, mDungeonData.sDungeonLevel.Value.ToString());
                DM.GM.MonsterNameLabel.text = mMonsterData.MonsterName;
            }
        }

        // The HP bar and label are reset only for the viewed dungeon, using the full HP set above.
        if (DM.mNowViewDungeon == mDungeonData.mDungeonType)
        {
            DM.GM.PublicHPSlider.value = 1.0f;
            DM.GM.HpLabel.text = string.Format("{0:#,##0} HP", mMonsterData.HP);
        }

        // The three special Spine objects are refreshed the same way as in the treasure path.
        for (int i = 0; i < 3; ++i)
        {
            if (!string.IsNullOrEmpty(SkeletonDataFileName))
            {
                SpecialMonsterSpineObjects[i].skeletonDataAsset = DataManager.instance.GetSkeletonDataAsset(monsterInfo.PrefabName);
                SpecialMonsterSpineObjects[i].Initialize(true);
            }

            HDModel.HDUtil.SpineSkinChange(SpecialMonsterSpineObjects[i], monsterInfo.PrefabSkinName);
            Util.instance.PlaySpineAnimation(SpecialMonsterSpineObjects[i], "idle", true, idlespeed);
        }

        // The special renderers are made fully opaque again for the new world monster.
        mSpecialMonsterRenderer[0].skeleton.a = 1.0f;
        mSpecialMonsterRenderer[1].skeleton.a = 1.0f;
        mSpecialMonsterRenderer[2].skeleton.a = 1.0f;
    }

    /// <summary>
    /// Sets up the dragon raid boss from today's per-difficulty settings, so no random pick or
    /// reroll happens.
    /// </summary>
    void DragonRaidMonsterChange()
    {
        // The raid row is keyed by difficulty and today's dragon skill type for that difficulty;
        // it supplies the limit time and level scaling.
        HDStruct.DragonRaidMonData data = DM.mDragonRaidData.GetData(DM.mDifficultyType, DM.mTodayDragonSkillType[(int)DM.mDifficultyType]);
        // The monster index comes from today's table for the current difficulty, so the same
        // difficulty always yields the same monster within the day.
        HDStruct.MonsterInfoData monsterInfo = DataManager.instance.mMonsterData.GetData(DM.mTodayDragonMonsterIndex[(int)DM.mDifficultyType]);

        // Stored so that a later treasure or world change does not repeat this prefab.
        MonsterBackupName = monsterInfo.PrefabName;

        // The boss-failed flag is cleared for every raid start, not only for one dungeon type.
        mBossFailed = false;

        mMonsterData.MonsterName = HDTextLanguage.TextManager.instance.GetText(monsterInfo.MonsterName);

        mMonsterData.mRewardType = HDDefine.RewardType.Gold;

        mMonsterData.mRewardValue = monsterInfo.Gold;

        // HP comes from the per-difficulty values in DM rather than a fresh MaxHP. A raid boss can
        // therefore reappear partly damaged, as the slider below reflects.
        mMonsterData.MaxHP = DM.sDragonsMaxHp[(int) DM.mDifficultyType].Value;
        mMonsterData.HP = DM.sDragonsNowHp[(int)DM.mDifficultyType].Value;

        // The limit time is taken from the raid row instead of the monster info.
        mMonsterData.BossMonsterLimitTime = data.nLimitTime;

        //몬스터 경험치 넣는거 층마다 경험치 퍼센티지 증가
        mMonsterData.Exp = monsterInfo.Exp;
        //증가 공식
        if (monsterInfo.ExpLevelPerAcc != 0)
        {
            // The experience bonus still follows mDungeonData's floor level, not the raid
            // difficulty.
            int expBonusPercent = (mDungeonData.sDungeonLevel.Value / monsterInfo.ExpLevelPerAcc) * Common.DungeonFloorExp;
            mMonsterData.Exp += Mathf.CeilToInt(mMonsterData.Exp * 0.01f * expBonusPercent);
        }

        //방어력 증가
        mMonsterData.Def = monsterInfo.Def + (int)((float)data.nMonsterLevel * monsterInfo.DefLevelPerAcc);

        //회피 증가
        mMonsterData.Dex = monsterInfo.Dex + (int)((float)data.nMonsterLevel * monsterInfo.DexLevelPerAcc);

        //몬스터 체력 증가
        isHealer = monsterInfo.isHealer;
        // Heal scales with the raid row's nMonsterLevel like Def and Dex.
        mMonsterData.Heal = monsterInfo.Heal + (int)((float)data.nMonsterLevel * monsterInfo.HealLevelPerAcc);
        mMonsterData.HealTime = monsterInfo.HealSec;

        //속성 넣는거
        mMonsterData.AttributeType = monsterInfo.attributeType;
        HDStruct.MiniMax attributeCount;
        attributeCount.Max = attributeCount.Min = 0;
        // The raid boss also gets a 0 to 0 attribute count range.
        mMonsterData.AttributeCount = attributeCount;

        //골드 넣는거
        mMonsterData.GoldLevelPerAcc = monsterInfo.GoldLevelPerAcc;

        // The heal cooldown starts fresh for the raid boss.
        HealCoolTime = 0.0f;

        // A raid monster is always a boss, so the flag is set without checking the row.
        mBossStageFlag = true;
        // The world touch markers are hidden because the raid starts no quadrant check.
        // GetWorldTouchCorrespond also requires the WorldDungeon type.
        for (int i = 0; i < 4; ++i)
        {
            WorldTouchSprites[i].gameObject.SetActive(false);
        }

        
        // The start sound plays only when the raid is viewed in the town view.
        if (DM.mNowViewDungeon == mDungeonType && DM.mTownView)
        {
            JallaRo.SoundManager.instance.SoundPlay(JallaRo.eSound.BossStart, 1);
        }
        // The remaining time is refilled from the raid row's limit.
        mBossMonsterLimitTime = mMonsterData.BossMonsterLimitTime;
        if (DM.mNowViewDungeon == mDungeonData.mDungeonType)
        {
            // The condition is true inside this branch, so the boss effect is always enabled here.
            BossEffect.SetActive(DM.mNowViewDungeon == mDungeonData.mDungeonType);
            DM.GM.StartBossLabelEffect();

            //보스 이 표시됨
            DM.GM.StageTitleLabel.ForceText(HDTextLanguage.TextManager.instance.GetText("Common_BossText"));

            // The raid reuses the world "stage-floor" label format.
            DM.GM.StageLabel.text = string.Format("{0}-{1}", DM.mWorldMapNowStageIndex + 1, mDungeonData.sDungeonLevel.Value.ToString());
            DM.GM.PublicBossReTryButtonObject.SetActive(false);

            DM.GM.PublicBossTimeSlider.gameObject.SetActive(true);
            // The slider starts at 0 because the remaining time was just set to the full limit.
            DM.GM.PublicBossTimeSlider.value = 1.0f - (mBossMonsterLimitTime / mMonsterData.BossMonsterLimitTime);

            // The name label shows a dragon name chosen by today's attribute instead of
            // mMonsterData.MonsterName, which is still set above.
            switch (DM.mTodayDragonAttributeType[(int)DM.mDifficultyType])
            {
                case HDDefine.AttributeType.Fire:
                    DM.GM.MonsterNameLabel.text = HDTextLanguage.TextManager.instance.GetText("FireDragonText");
                    break;

                case HDDefine.AttributeType.Water:
                    DM.GM.MonsterNameLabel.text = HDTextLanguage.TextManager.instance.GetText("WaterDragonText");
                    break;

                case HDDefine.AttributeType.Thunder:
                    DM.GM.MonsterNameLabel.text = HDTextLanguage.TextManager.instance.GetText("ThunderDragonText");
                    break;

                case HDDefine.AttributeType.Earth:
                    DM.GM.MonsterNameLabel.text = HDTextLanguage.TextManager.instance.GetText("EarthDragonText");
                    break;

                case HDDefine.AttributeType.Dark:
                    DM.GM.MonsterNameLabel.text = HDTextLanguage.TextManager.instance.GetText("DarkDragonText");
                    break;

                case HDDefine.AttributeType.Light:
                    DM.GM.MonsterNameLabel.text = HDTextLanguage.TextManager.instance.GetText("LightDragonText");
                    break;

                case HDDefine.AttributeType.Neutral:
                    DM.GM.MonsterNameLabel.text = HDTextLanguage.TextManager.instance.GetText("NeutralDragonText");
                    break;
            }

            // Unlike the other modes, the bar shows stored HP against max, so 300 of 1200 draws a
            // quarter-full bar.
            DM.GM.PublicHPSlider.value = (float)mMonsterData.HP / (float)mMonsterData.MaxHP;
            DM.GM.HpLabel.text = string.Format("{0:#,##0} HP", mMonsterData.HP);
        }

        // The raid draws on the main MonsterSpineObject with the shared "dragonraid" skeleton, not
        // on the three special objects.
        MonsterSpineObject.skeletonDataAsset = DataManager.instance.GetSkeletonDataAsset("dragonraid");
        MonsterSpineObject.Initialize(true);

        // The skin is picked from today's attribute, so one skeleton covers all seven dragons.
        switch (DM.mTodayDragonAttributeType[(int)DM.mDifficultyType])
        {
            case HDDefine.AttributeType.Fire:
                HDModel.HDUtil.SpineSkinChange(MonsterSpineObject, "dragon6");
                break;

            case HDDefine.AttributeType.Water:
                HDModel.HDUtil.SpineSkinChange(MonsterSpineObject, "dragon2");
                break;

            case HDDefine.AttributeType.Thunder:
                HDModel.HDUtil.SpineSkinChange(MonsterSpineObject, "dragon4");
                break;

            case HDDefine.AttributeType.Earth:
                HDModel.HDUtil.SpineSkinChange(MonsterSpineObject, "dragon1");
                break;

            case HDDefine.AttributeType.Dark:
                HDModel.HDUtil.SpineSkinChange(MonsterSpineObject, "dragon5");
                break;

            case HDDefine.AttributeType.Light:
                HDModel.HDUtil.SpineSkinChange(MonsterSpineObject, "dragon3");
                break;

            case HDDefine.AttributeType.Neutral:
                HDModel.HDUtil.SpineSkinChange(MonsterSpineObject, "dragon7");
                break;
        }

        // The dragon variant reads today's attribute and updates the sprite without checking which
        // dungeon is viewed.
        AttributeSpriteSetting(true);

        // The raid dragon loops the "waiting" animation rather than "idle".
        Util.instance.PlaySpineAnimation(MonsterSpineObject, "waiting", true, idlespeed);

        // The main renderer is made opaque again for the raid boss.
        mMonsterRenderer.skeleton.a = 1.0f;
    }

    /// <summary>
    /// Picks one of three values by comparing mLongDPS with the current monster's DPS thresholds;
    /// the array must hold at least three entries.
    /// </summary>
    float GetDPSPlusPercent(float[] percent)
    {
        if(mLongDPS < mMonsterData.nMinDPS)
        {
            // Below nMinDPS the first entry is used, so with min 100 and max 500 a DPS of 50
            // returns percent[0].
            return percent[0];
        }
        else if(mLongDPS > mMonsterData.nMaxDPS)
        {
            return percent[2];
        }

        // Values equal to either bound fall through to here, so DPS 100 or 500 returns percent[1],
        // while 600 returned percent[2] above.
        return percent[1];
    }

    /// <summary>
    /// Returns a percent from the unit's first rune slot only, giving 0 when there are no slots or
    /// the rune does not match the requested ability.
    /// </summary>
    public float GetRuneAbilityValue( HDDefine.RuneGetAbilityType rType, UniversalObject UO )
    {
        if ( UO.vRuneSlot.Count > 0 )
        {
            switch ( rType )
            {
                case HDDefine.RuneGetAbilityType.AttackUp:
                    // Each requested ability is served only by its own rune shapes, so an AttackUp
                    // request ignores Pentagon, Hexagon, Circle and Star runes.
                    switch ( UO.vRuneSlot[ 0 ].eRuneType )
                    {
                        case HDDefine.RuneType.Triangle:
                            switch ( UO.vRuneSlot[ 0 ].eRuneAbilityType )
                            {
                                case HDDefine.RuneAbilityType.Triangle_4AttackUp:
                                case HDDefine.RuneAbilityType.Triangle_6AttackUp:
                                    // The 4 and 6 variants share one check, so either accepts a
                                    // grade 4 or grade 6 unit.
                                    if ( UO.stat.sGrade.Value == 4 || UO.stat.sGrade.Value == 6 )
                                    {
                                        // The stored value is a fraction and is scaled to a
                                        // percent, so 0.15 returns 15.
                                        return UO.vRuneSlot[ 0 ].sRuneAbilityValue.Value * 100.0f;
                                    }
                                    break;

                                case HDDefine.RuneAbilityType.Triangle_5AttackUp:
                                case HDDefine.RuneAbilityType.Triangle_7AttackUp:
                                    // The 5 and 7 variants accept a grade 5 or grade 7 unit, and
                                    // any other grade gives 0.
                                    if ( UO.stat.sGrade.Value == 5 || UO.stat.sGrade.Value == 7 )
                                    {
                                        return UO.vRuneSlot[ 0 ].sRuneAbilityValue.Value * 100.0f;
                                    }
                                    break;
                            }
                            break;

                        case HDDefine.RuneType.Rectangle:
                            // The rune's offset from Rectangle_FireAttackUp must equal the unit's
                            // attribute value, so those abilities have to be declared in the same
                            // order as AttributeType.
                            if ( (int)UO.stat.mAttributeType == ( (int)UO.vRuneSlot[ 0 ].eRuneAbilityType - (int)HDDefine.RuneAbilityType.Rectangle_FireAttackUp ) )
                            {
                                return UO.vRuneSlot[ 0 ].sRuneAbilityValue.Value * 100.0f;
                            }
                            break;
                    }
                    break;

                case HDDefine.RuneGetAbilityType.CriticalUp:
                    switch ( UO.vRuneSlot[ 0 ].eRuneType )
                    {
                        case HDDefine.RuneType.Pentagon:
                            switch ( UO.vRuneSlot[ 0 ].eRuneAbilityType )
                            {
                                case HDDefine.RuneAbilityType.Pentagon_4CriticalUp:
                                case HDDefine.RuneAbilityType.Pentagon_6CriticalUp:
                                    // As with Triangle, the Pentagon 4 and 6 variants accept grade
                                    // 4 or 6.
                                    if ( UO.stat.sGrade.Value == 4 || UO.stat.sGrade.Value == 6 )
                                    {
                                        return UO.vRuneSlot[ 0 ].sRuneAbilityValue.Value * 100.0f;
                                    }
                                    break;

                                case HDDefine.RuneAbilityType.Pentagon_5CriticalUp:
                                case HDDefine.RuneAbilityType.Pentagon_7CriticalUp:
                                    // The Pentagon 5 and 7 variants accept grade 5 or 7.
                                    if ( UO.stat.sGrade.Value == 5 || UO.stat.sGrade.Value == 7 )
                                    {
                                        return UO.vRuneSlot[ 0 ].sRuneAbilityValue.Value * 100.0f;
                                    }
                                    break;
                            }
                            break;

                        case HDDefine.RuneType.Hexagon:
                            // The Hexagon match uses the same offset-from-Fire rule, starting at
                            // Hexagon_FireCriticalUp.
                            if ( (int)UO.stat.mAttributeType == ( (int)UO.vRuneSlot[ 0 ].eRuneAbilityType - (int)HDDefine.RuneAbilityType.Hexagon_FireCriticalUp ) )
                            {
                                return UO.vRuneSlot[ 0 ].sRuneAbilityValue.Value * 100.0f;
                            }
                            break;
                    }
                    break;

                case HDDefine.RuneGetAbilityType.AttackMaxUp:
                    switch ( UO.vRuneSlot[ 0 ].eRuneType )
                    {
                        case HDDefine.RuneType.Circle:
                            switch ( UO.vRuneSlot[ 0 ].eRuneAbilityType )
                            {
                                case HDDefine.RuneAbilityType.Circle_4MaxAttackUp:
                                case HDDefine.RuneAbilityType.Circle_6MaxAttackUp:
                                    // Circle max-attack runes follow the same grade pairing as the
                                    // other grade-based shapes.
                                    if ( UO.stat.sGrade.Value == 4 || UO.stat.sGrade.Value == 6 )
                                    {
                                        return UO.vRuneSlot[ 0 ].sRuneAbilityValue.Value * 100.0f;
                                    }
                                    break;

                                case HDDefine.RuneAbilityType.Circle_5MaxAttackUp:
                                case HDDefine.RuneAbilityType.Circle_7MaxAttackUp:
                                    // The Circle 5 and 7 variants accept grade 5 or 7.
                                    if ( UO.stat.sGrade.Value == 5 || UO.stat.sGrade.Value == 7 )
                                    {
                                        return UO.vRuneSlot[ 0 ].sRuneAbilityValue.Value * 100.0f;
                                    }
                                    break;
                            }
                            break;

                        case HDDefine.RuneType.Star:
                            // Star runes match by attribute offset from Star_FireMaxAttackUp.
                            if ( (int)UO.stat.mAttributeType == ( (int)UO.vRuneSlot[ 0 ].eRuneAbilityType - (int)HDDefine.RuneAbilityType.Star_FireMaxAttackUp ) )
                            {
                                return UO.vRuneSlot[ 0 ].sRuneAbilityValue.Value * 100.0f;
                            }
                            break;
                    }
                    break;
            }
        }

        // No slot, an unknown ability type or a failed grade or attribute match all end here.
        return 0.0f;
    }

    /// <summary>
    /// Each quadrant handler is ignored unless this is the world dungeon during a boss.
    /// </summary>
    public void ClickWorldLeftTopTouch()
    {
        if (mDungeonType != HDDefine.DungeonType.WorldDungeon || !mBossStageFlag)
            return;

        // WorldTouchPos is a quarter of the rect from its centre, so a 400 by 300 rect gives
        // (-100, 75) for the top-left tap.
        WorldTouchPos = new Vector2(WorldTouchRect.width * -0.25f, WorldTouchRect.height * 0.25f);
        // Recording the choice is what GetWorldTouchCorrespond compares against the boss's random
        // quadrant.
        mWorldTouchUserIndex = HDDefine.WorldMonsterTouchType.LeftTop;
    }

    public void ClickWorldRightTopTouch()
    {
        if (mDungeonType != HDDefine.DungeonType.WorldDungeon || !mBossStageFlag)
            return;

        // The top-right tap is offset to (+width/4, +height/4).
        WorldTouchPos = new Vector2(WorldTouchRect.width * 0.25f, WorldTouchRect.height * 0.25f);
        mWorldTouchUserIndex = HDDefine.WorldMonsterTouchType.RightTop;
    }

    public void ClickWorldLeftBottomTouch()
    {
        if (mDungeonType != HDDefine.DungeonType.WorldDungeon || !mBossStageFlag)
            return;

        // The bottom-left tap is offset to (-width/4, -height/4).
        WorldTouchPos = new Vector2(WorldTouchRect.width * -0.25f, WorldTouchRect.height * -0.25f);
        mWorldTouchUserIndex = HDDefine.WorldMonsterTouchType.LeftBottom;
    }

    public void ClickWorldRightBottomTouch()
    {
        if (mDungeonType != HDDefine.DungeonType.WorldDungeon || !mBossStageFlag)
            return;

        // The bottom-right tap is offset to (+width/4, -height/4).
        WorldTouchPos = new Vector2(WorldTouchRect.width * 0.25f, WorldTouchRect.height * -0.25f);
        mWorldTouchUserIndex = HDDefine.WorldMonsterTouchType.RightBottom;
    }

    bool GetWorldTouchCorrespond()
    {
        // True only during a world dungeon boss when the last tapped quadrant equals the one
        // chosen when the boss spawned.
        return mBossStageFlag && mDungeonType == HDDefine.DungeonType.WorldDungeon && mWorldTouchIndex == mWorldTouchUserIndex;
    }

    void BottomRankingRefresh()
    {
        // This relies on enum order: any dungeon type declared before DragonRaidDungeon shows no
        // ranking.
        if (mDungeonType < HDDefine.DungeonType.DragonRaidDungeon)
            return;

        // Each of the five slots gets a rank equal to the number of other slots scoring at least
        // as much, so 0 is the top.
        for (int i = 4; i >= 0; --i)
        {
            int rankIndex = 0;
            for (int k = 0; k < 5; ++k)
            {
                // Ties push both slots down: scores 300, 200, 200, 0, 0 give ranks 0, 2, 2, 4, 4.
                if (i != k && mDamageScore[i] <= mDamageScore[k])
                {
                    rankIndex++;
                }
            }

            if (mDamageScore[i] != 0)
            {
                // The share is truncated to a whole percent, so 200 of 700 total shows 28.
                DM.GM.mBottomRankingObject[i].Setting(rankIndex, (int)((float)mDamageScore[i] / (float)mTotalDamage * 100.0f));
            }
            else
            {
                // Zero scores skip the division, which also covers a total damage of zero.
                DM.GM.mBottomRankingObject[i].Setting(rankIndex, 0);
            }
        }
    }

    /// <summary>
    /// Points the shared attribute sprite at today's dragon attribute or at the current monster's
    /// attribute.
    /// </summary>
    void AttributeSpriteSetting(bool dragon = false, HDDefine.AttributeType type = HDDefine.AttributeType.Neutral)
    {
        
        if (dragon)
        {
            switch (DM.mTodayDragonAttributeType[(int)DM.mDifficultyType])
            {
                case HDDefine.AttributeType.Fire:
                    DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_1";
                    break;

                case HDDefine.AttributeType.Water:
                    DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_2";
                    break;

                case HDDefine.AttributeType.Thunder:
                    DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_3";
                    break;

                case HDDefine.AttributeType.Earth:
                    DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_4";
                    break;

                case HDDefine.AttributeType.Dark:
                    DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_5";
                    break;

                case HDDefine.AttributeType.Light:
                    DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_6";
                    break;

                case HDDefine.AttributeType.Neutral:
                    DM.GM.mMonsterAttributeSprite.spriteName = "ui_dungeon_29";
                    break;
            }
        }
        else
        {
            // The non-dragon path changes the sprite only while this dungeon is on screen.
            if (DM.mNowViewDungeon != mDungeonData.mDungeonType)
                return;
            switch (mMonsterData.AttributeType)
            {
                case HDDefine.AttributeType.Fire:
                    DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_1";
                    break;

                case HDDefine.AttributeType.Water:
                    DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_2";
                    break;

                case HDDefine.AttributeType.Thunder:
                    DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_3";
                    break;

                case HDDefine.AttributeType.Earth:
                    DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_4";
                    break;

                case HDDefine.AttributeType.Dark:
                    DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_5";
                    break;

                case HDDefine.AttributeType.Light:
                    DM.GM.mMonsterAttributeSprite.spriteName = "ui_attribute_6";
                    break;

                case HDDefine.AttributeType.Neutral:
                    DM.GM.mMonsterAttributeSprite.spriteName = "ui_dungeon_29";
                    break;
            }
        }

    }

    /// <summary>
    /// Only the main Spine object is toggled; the three special monster objects are not affected.
    /// </summary>
    public void MonsterActive(bool active)
    {
        MonsterSpineObject.gameObject.SetActive(active);
    }
}
