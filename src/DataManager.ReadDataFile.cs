/*
 * Rebuilds DataManager's in-memory game state from one saved binary blob, taken from Base64 text
 * stored in PlayerPrefs under "SaveData" or from a byte array passed in with ServerDataFlag set.
 * The bytes go through DecryptFile, and a BinaryReader then reads each field in a fixed order. The
 * fields cover currencies and counters, the weapon inventory, dungeon, village, hero and
 * achievement state, rankings, packages, tutorial and daily-mission progress, tickets, decks,
 * runes, world-map and dragon-raid state, and ad timers. Field names and types are not stored, and
 * many sections carry a count prefix, so the read order must match the writer's exactly. Several
 * values are rebuilt from lookup tables such as mWeaponData, mSkillData, mRuneData and Common
 * rather than read. Any exception stops the load and clears LoadDataFileCompleteFlag, but fields
 * already assigned keep their new values.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using GUIAnimator;
using HDDefine;

public partial class DataManager : MonoBehaviour {

    // 게임 데이터 파일 읽기
    public void ReadDataFile( bool ServerDataFlag = false, byte[] data = null)
    {
        // Decoding, decrypting, reading past the end of the stream, a bad table index and an
        // out-of-range DateTime all land in the catch below. Nothing assigned before the failing
        // read is rolled back, so a partial load leaves a mix of old and new state.
        try
        {

            byte[] bytes;

            // The flag picks the source: false decodes the local save from PlayerPrefs, true uses
            // the caller's bytes as they are, without Base64 decoding.
            if (!ServerDataFlag)
            {
                // Text that is not valid Base64 makes Convert.FromBase64String throw a
                // FormatException, which ends the load through the catch.
                bytes = System.Convert.FromBase64String(PlayerPrefs.GetString("SaveData"));
            }
            else
            {
                bytes = data;
            }

            // Both the stream and the reader are disposed when the block ends, including when a
            // read throws partway through.
            using (MemoryStream memory = new MemoryStream(DecryptFile(bytes)))
            using (BinaryReader reader = new BinaryReader(memory))
            {

                // Optional strings are stored behind a boolean presence flag. When the flag is
                // false no string follows in the stream, and UniqueID keeps whatever value it had
                // before this call.
                bool bIsReadStringID = reader.ReadBoolean();

                if (bIsReadStringID == true)
                {
                    UniqueID = reader.ReadString();
                }

                // Same presence-flag pattern: a false flag leaves mServerConfirmToken unchanged
                // and consumes no string bytes.
                bool bIsHaveServerToken = reader.ReadBoolean();

                if (bIsHaveServerToken == true)
                {
                    mServerConfirmToken = reader.ReadString();
                }


                // From here on each ReadInt32 consumes 4 bytes, each ReadInt64 8 and each
                // ReadBoolean 1, so adding, removing or reordering any read shifts every later
                // field and corrupts the rest of the load.
                sActionCount.Value = reader.ReadInt32();
                sAbusingCount.Value = reader.ReadInt32();
                FirstFlag = reader.ReadBoolean();

                // Of the five currency values read here, gold alone is stored as a 64-bit integer;
                // the following four are Int32.
                sGold.Value = reader.ReadInt64();
                sCash.Value = reader.ReadInt32();
                sRebirthPoint.Value = reader.ReadInt32();
                sVillagePoint.Value = reader.ReadInt32();
                sMagicPowderPoint.Value = reader.ReadInt32();

                mSpecialTicket.Value = reader.ReadInt32();
                // The timer is stored as integer thousandths and scaled back to a float, so a
                // stored 12500 becomes 12.5f.
                SpecialTicketTime = reader.ReadInt32() * 0.001f;
                // The charge flag is derived rather than stored: it is true while the ticket count
                // is below Common.SpecialTicketMax and false at or above it.
                SpecialTicketChargeFlag = mSpecialTicket.Value < Common.SpecialTicketMax;

                sTotalPlayLongTime.Value = reader.ReadInt64();
                mMagicDungeonRewardGetTime.Value = reader.ReadInt64();                
                sItemInventoryValue.Value = reader.ReadInt32();
                sGuideMissionOrder.Value = reader.ReadInt32();
                sGuideMissionNowValue.Value = reader.ReadInt32();


                // This counter is a plain int, unlike the wrapped .Value fields around it.
                mUniqueItemIndex = reader.ReadInt32();



                DeckBackUp = reader.ReadInt32();


                sMagicStoneDaily30.Value = reader.ReadInt32();
                sMagicStoneDaily150.Value = reader.ReadInt32();

                sGambleNormal.Value = reader.ReadInt32();
                // A negative stored count is clamped to zero, so a saved -3 loads as 0; only the
                // two gamble counters get this check here.
                if (sGambleNormal.Value < 0)
                {
                    sGambleNormal.Value = 0;
                }
                sGambleBest.Value = reader.ReadInt32();
                if (sGambleBest.Value < 0)
                {
                    sGambleBest.Value = 0;
                }
                // The number of entries comes from the length of the in-memory sGambleDefines
                // array, not from the stream, so the save must hold exactly that many Int32
                // values.
                for (int i = 0; i < sGambleDefines.Length; i++)
                {
                    sGambleDefines[i].Value = reader.ReadInt32();
                }

                sAutoRepairTicket.Value = reader.ReadInt32();
                sRefundGold.Value = reader.ReadInt32();
                sRefundMagicStone.Value = reader.ReadInt32();
                sRefundMagicPowder.Value = reader.ReadInt32();

                // Dates are stored as DateTime tick counts; a value outside the DateTime range
                // throws ArgumentOutOfRangeException and aborts the load.
                mLastDateMagicStoneDaily30 = new System.DateTime(reader.ReadInt64());
                mLastDateMagicStoneDaily150 = new System.DateTime(reader.ReadInt64());

                sGiftMagicStoneTimeBackup.Value = reader.ReadInt64();
                
                sMacroCheckCount.Value = reader.ReadInt32();
                
                // As with the gamble entries, the array length in memory sets how many Int32
                // values are consumed.
                for (int i = 0; i < sGradeTierBackup.Length; i++)
                {
                    sGradeTierBackup[i].Value = reader.ReadInt32();
                }
                

                // BoolState
                reader.ReadBoolean();
                // These three booleans are read and discarded only to keep the stream position
                // aligned with the saved layout.
                reader.ReadBoolean();
                reader.ReadBoolean();

                // Restored from ticks, like the other dates in this method.
                mLastSaveDateTime = new System.DateTime(reader.ReadInt64());


                // UniversalItem
                int nCount = reader.ReadInt32();
                // The inventory is emptied before rebuilding so items from an earlier load do not
                // survive; the item count read just above says how many records follow.
                vItemList.Clear();

                for (int i = 0; i < nCount; i++)
                {
                    UniversalObject universalObject = new UniversalObject();

                    universalObject.ItemInfoIndex = reader.ReadInt32();
                    universalObject.UniversalIndex = reader.ReadInt32();
                                        
                    // Sprite name, display name, attribute stone range, sell cost and legend flag
                    // come from this static weapon record, not from the save, so only the item's
                    // index is trusted for them.
                    HDStruct.WeaponInfo weaponInfo = mWeaponData.GetWeaponInfo(universalObject.ItemInfoIndex);
                    universalObject.SpriteName = weaponInfo.mSpriteName;
                    universalObject.UniversalName = weaponInfo.mName;

                    universalObject.eDungeonType = (HDDefine.DungeonType)reader.ReadInt32();

                    universalObject.stat.sMinAtt.Value = reader.ReadInt64();
                    universalObject.stat.sMaxAtt.Value = reader.ReadInt64();
                    // Attack speed and critical percent are stored as thousandths, so a stored
                    // 1500 becomes 1.5f.
                    universalObject.stat.sAttSpeed.Value = reader.ReadInt32() * 0.001f;
                    universalObject.stat.sCriticalDamage.Value = reader.ReadInt32();
                    universalObject.stat.sCriticalPercent.Value = reader.ReadInt32() * 0.001f;
                    universalObject.stat.sDurability.Value = reader.ReadInt32();
                    universalObject.stat.sDurabilityMax.Value = reader.ReadInt32();
                    universalObject.stat.sGrade.Value = reader.ReadInt32();
                    universalObject.stat.sReinforcement.Value = reader.ReadInt32();
                    universalObject.stat.sReinforceSuccessAccPercent.Value = reader.ReadInt32();
                    universalObject.stat.sLevel.Value = reader.ReadInt32();
                    universalObject.stat.sExp.Value = reader.ReadInt32();

                    universalObject.stat.mAttributeType = (AttributeType)reader.ReadInt32();
                    universalObject.stat.mLock = reader.ReadBoolean();
                    universalObject.stat.mUseFlag = reader.ReadBoolean();

                    // 강화 가능 수치
                    universalObject.stat.sMaxReinforcement.Value = Common.MaxReinforceValue[universalObject.stat.sGrade.Value - 1];

                    // 무기 강화 가능 능력치
                    universalObject.stat.sReinforceAccPercent.Value = Common.ReinforceAbilityValue[universalObject.stat.sGrade.Value - 1] * universalObject.stat.sReinforcement.Value;

                    // Grade is stored 1-based while the Common tables are 0-based, hence the "- 1"
                    // in the lookups above and below: grade 1 uses element 0, and a stored grade
                    // of 0 gives index -1 and throws into the catch.
                    universalObject.stat.sAttributeStoneMin.Value = weaponInfo.mAttributeStone.Min;
                    universalObject.stat.sAttributeStoneMax.Value = weaponInfo.mAttributeStone.Max;
                    universalObject.stat.sSellCost.Value = weaponInfo.mSellCost;

                    // Max level comes from the grade table; the experience cap comes from the
                    // level table for this grade and the loaded level.
                    universalObject.stat.sMaxLevel.Value = Common.MaxLevel[universalObject.stat.sGrade.Value - 1];
                    universalObject.stat.sExpMax.Value = mWeaponeLevelData.GetWeaponInfo((Grade)(universalObject.stat.sGrade.Value - 1),                    
                                                                                                                universalObject.stat.sLevel.Value).mExp;

                    universalObject.stat.mLegendFlag = weaponInfo.mLegendFlag;

                    // Each item carries its own skill count, followed by that many three-field
                    // skill records.
                    int nSkillCount = reader.ReadInt32();

                    for (int j = 0; j < nSkillCount; j++)
                    {
                        HDStruct.SkillItem skillItem = new HDStruct.SkillItem();

                        skillItem.nSkillIndex = reader.ReadInt32();
                        skillItem.mLevel = reader.ReadInt32();
                        skillItem.mAbility = reader.ReadInt32() * 0.001f;

                        // A skill index of -1 marks an empty slot and skips the skill table
                        // lookup. Otherwise the first slot (j == 0) is looked up as
                        // SkillUseType.FIRST and every later slot as SECOND.
                        if (skillItem.nSkillIndex != -1)
                        {
                            skillItem.mSkillInfo = mSkillData.GetData((Grade)( universalObject.stat.sGrade.Value - 1 ),
                                                                                   universalObject.stat.sTier.Value,
                                                                                   (j == 0 ? SkillUseType.FIRST : SkillUseType.SECOND), 
                                                                                   skillItem.nSkillIndex );
                        }

                        // Skills at positions from (int)Skill.Max upward are still read, keeping
                        // the stream aligned, but are dropped instead of added.
                        if ( j < (int)Skill.Max )
                        {
                            universalObject.vSkill.Add(skillItem);
                        }
                    }

                    // Rune slots start empty here and are refilled further down, in the section
                    // that attaches runes to items by their inventory position.
                    universalObject.vRuneSlot.Clear();                                       
                    
                    // InitAbility runs only after every stat and skill of the item is set, so it
                    // sees the complete loaded values.
                    universalObject.InitAbility();


                    vItemList.Add(universalObject);
                }


                // DungeonData
                nCount = reader.ReadInt32();

                // Each entry is addressed by the loop counter cast to DungeonType, while the
                // stored dungeon type is read into mDungeonType separately, so the two are not
                // compared.
                for (int i = 0; i < nCount; i++)
                {

                    vDungeonDataList[(HDDefine.DungeonType)i].mDungeonType = (HDDefine.DungeonType)reader.ReadInt32();
                    vDungeonDataList[(HDDefine.DungeonType)i].sDungeonLevel.Value = reader.ReadInt32();
                    vDungeonDataList[(HDDefine.DungeonType)i].sDungeonBestLevel.Value = reader.ReadInt32();
                    vDungeonDataList[(HDDefine.DungeonType)i].mMonsterIndex = reader.ReadInt32();

                    // Five equip slots per dungeon, with no count prefix in the stream.
                    for (int j = 0; j < 5; j++)
                    {
                        vDungeonDataList[(HDDefine.DungeonType)i].mUseEquipIndex[j] = reader.ReadInt32();
                    }

                    // The open flags are read in a second five-slot pass so each equip index can
                    // be checked. A closed slot is forced to -1, and so is an open slot whose
                    // index GetInventoryItem does not find; for example, a saved 42 with no
                    // inventory item 42 becomes -1. This depends on the inventory already being
                    // rebuilt above.
                    for (int j = 0; j < 5; j++)
                    {
                        vDungeonDataList[(HDDefine.DungeonType)i].mOpenEquipFlag[j] = reader.ReadBoolean();

                        if (vDungeonDataList[(HDDefine.DungeonType)i].mOpenEquipFlag[j] == false)
                        {
                            vDungeonDataList[(HDDefine.DungeonType)i].mUseEquipIndex[j] = -1;
                        }
                        else
                        {
                            UniversalObject uo = instance.GetInventoryItem( vDungeonDataList[(HDDefine.DungeonType)i].mUseEquipIndex[j] );

                            if( uo == null )
                            {
                                vDungeonDataList[(HDDefine.DungeonType)i].mUseEquipIndex[j] = -1;
                            }
                        }
                    }


                    // Party level is wrapped in .Value, while party experience, max experience and
                    // play time are plain fields.
                    vDungeonDataList[(HDDefine.DungeonType)i].mPartyLevel.Value = reader.ReadInt32();
                    vDungeonDataList[(HDDefine.DungeonType)i].mPartyExp = reader.ReadInt32();
                    vDungeonDataList[(HDDefine.DungeonType)i].mPartyMaxExp = reader.ReadInt32();

                    vDungeonDataList[(HDDefine.DungeonType)i].mUnlockFlag = reader.ReadBoolean();
                    vDungeonDataList[(HDDefine.DungeonType)i].mPlayTime = reader.ReadInt32();
                }

                // 어택아이템 중복 체크
                ItemCopyCheck();

                // Stone
                var stoneCount = reader.ReadInt32();

                // The single stone count drives both this loop and the powder loop below, so both
                // sections hold the same number of entries and there is no separate powder count.
                for (int i = 0; i < stoneCount; i++)
                {
                    vAttributeStone[(AttributeType)i].Value = reader.ReadInt32();
                }

                // Powder
                for (int i = 0; i < stoneCount; i++)
                {
                    vAttributePowder[(AttributeType)i].Value = reader.ReadInt32();
                }

                // TownStructureLevel
                var tsLevelCount = reader.ReadInt32();

                // Each town structure stores a level followed by an image index, and both go into
                // parallel arrays at the same position.
                for (int i = 0; i < tsLevelCount; i++)
                {
                    TownStructureLevel[i] = reader.ReadInt32();
                    TownStructureLevelImageIndex[i] = reader.ReadInt32();
                }
                
                // VillageAbilityList
                var villAbilCount = reader.ReadInt32();

                for (int i = 0; i < villAbilCount; i++)
                {
                    // Village abilities are addressed by the loop counter cast to
                    // VillageAbilityType.
                    vVillageAbilityDataList[(HDDefine.VillageAbilityType)i].mLevel = reader.ReadInt32();
                }

                // VillageStructureList
                var villageStructCount = reader.ReadInt32();

                for (int i = 0; i < villageStructCount; i++)
                {
                    // Experience is read here as Int32 and replaced later by an Int64 value from
                    // the second village section.
                    vVillageDataList[(HDDefine.BuildingType)i].mNowExp = reader.ReadInt32();
                    vVillageDataList[(HDDefine.BuildingType)i].mBuildNowTime = reader.ReadInt32();
                    vVillageDataList[(HDDefine.BuildingType)i].mLevel = reader.ReadInt32();
                    vVillageDataList[(HDDefine.BuildingType)i].BuildingFlag = reader.ReadBoolean();
                    
                }

                // HeroList
                var HeroCount = reader.ReadInt32();

                // Hero entries are addressed by position in vHeroList.
                for (int i = 0; i < HeroCount; i++)
                {
                    vHeroList[i].nLevel = reader.ReadInt32();
                    vHeroList[i].nUseJobIndex = reader.ReadInt32();
                }

                var HeroJobCount = reader.ReadInt32();
                // This loop is bounded by the in-memory list rather than the saved count. Jobs
                // past the saved count get defaults: closed, no hero (-1), and reinforce 0 below
                // index 24 or 4 from 24 on. For example, with 20 saved jobs and 30 in memory, jobs
                // 0–19 are read, 20–23 get 0 and 24–29 get 4.
                for (int i = 0; i < vHeroJobList.Count; i++)
                {
                    if (i < HeroJobCount)
                    {
                        vHeroJobList[i].bIsOpened = reader.ReadBoolean();
                        vHeroJobList[i].nReinforce = reader.ReadInt32();
                        vHeroJobList[i].nUseHeroIndex = reader.ReadInt32();
                    }
                    else
                    {
                        vHeroJobList[i].bIsOpened = false;
                        if (i < 24)
                        {
                            vHeroJobList[i].nReinforce = 0;
                        }
                        else
                        {
                            vHeroJobList[i].nReinforce = 4;
                        }
                        vHeroJobList[i].nUseHeroIndex = -1;
                    }
                }

                var WeaponSlotCount = reader.ReadInt32();
                // Slot states are written by position into OpenWeaponSlotState.
                for (int i = 0; i < WeaponSlotCount; i++)
                {
                    OpenWeaponSlotState[i] = reader.ReadBoolean();
                }

                var AchiementCount = reader.ReadInt32();
                for (int i = 0; i < AchiementCount; i++)
                {
                    // Achievements are addressed by the loop counter cast to AchievementType, each
                    // with an order and a completion count.
                    vAchievementList[(AchievementType)i].nOrder = reader.ReadInt32();
                    vAchievementList[(AchievementType)i].nNowCompleteCount = reader.ReadInt32();
                }

                var LegendForgeCount = reader.ReadInt32();
                for (int i = 0; i < LegendForgeCount; i++)
                {
                    // Each legend forge entry holds a get count and a reinforce level.
                    mLegendForgeInfoList[i].nGetCount = reader.ReadInt32();
                    mLegendForgeInfoList[i].nReinforce = reader.ReadInt32();
                }

                // 무기 수집 데이터.
                var WeaponUseInfoCount = reader.ReadInt32();
                // Saved entries beyond the length of vWeaponUseInfo are still read, three Int32
                // values each, and thrown away, so the stream stays aligned even when the save
                // holds more entries than the list.
                for (int i = 0; i < WeaponUseInfoCount; i++)
                {
                    if (vWeaponUseInfo.Count > i)
                    {
                        vWeaponUseInfo[i].nGetCount = reader.ReadInt32();
                        vWeaponUseInfo[i].nSellCount = reader.ReadInt32();
                        vWeaponUseInfo[i].nReinforceCount = reader.ReadInt32();
                    }
                    else
                    {
                        reader.ReadInt32();
                        reader.ReadInt32();
                        reader.ReadInt32();
                    }
                }

                // 마석 구매 수량.
                var MagicStoneBuyCountListCount = reader.ReadInt32();
                for(int i = 0; i < MagicStoneBuyCountListCount; i++)
                {
                    // Purchase counts are written by position into vMagicStoneBuyCountList.
                    vMagicStoneBuyCountList[i] = reader.ReadInt32();
                }


                // Buff times are stored for every DungeonType below WorldMap, with no count
                // prefix. Each Int32 is copied into longTime by way of fTime, and fTime is then
                // reset to 0. The Int64 buff section read later overwrites these longTime values.
                for( int i = 0; i < (int)HDDefine.DungeonType.WorldMap; i++ )
                {

                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADHammer].fTime = reader.ReadInt32();
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADHammer].longTime = (long)vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADHammer].fTime;
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADHammer].fTime = 0;

                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.GoldSword].fTime = reader.ReadInt32();
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.GoldSword].longTime = (long)vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.GoldSword].fTime;
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.GoldSword].fTime = 0;

                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADGoldSword].fTime = reader.ReadInt32();
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADGoldSword].longTime = (long)vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADGoldSword].fTime;
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADGoldSword].fTime = 0;

                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.AutoRepair].fTime = reader.ReadInt32();
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.AutoRepair].longTime = (long)vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.AutoRepair].fTime;
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.AutoRepair].fTime = 0;

                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.Attribute].fTime = reader.ReadInt32();
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.Attribute].longTime = (long)vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.Attribute].fTime;
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.Attribute].fTime = 0;
                    
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADAttribute].fTime = reader.ReadInt32();
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADAttribute].longTime = (long)vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADAttribute].fTime;
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADAttribute].fTime = 0;
                
                    
                }

                // Rankings for dungeon types below TreasureMap are read first. Each stores floor,
                // party level, previous and current rank, and five members, each with an item pair
                // and a hero triple.
                for (int i = 0; i < (int)HDDefine.DungeonType.TreasureMap; i++)
                {
                    vRankingList[(HDDefine.DungeonType)i].nFloor.Value = reader.ReadInt32();
                    vRankingList[(HDDefine.DungeonType)i].nPartyLevel.Value = reader.ReadInt32();
                    vRankingList[(HDDefine.DungeonType)i].nPrevRanking = reader.ReadInt32();
                    vRankingList[(HDDefine.DungeonType)i].nNowRanking = reader.ReadInt32();

                    for ( int j = 0; j < 5; j++)
                    {
                        vRankingList[(HDDefine.DungeonType)i].vUOs[j].ItemInfoIndex = reader.ReadInt32();
                        vRankingList[(HDDefine.DungeonType)i].vUOs[j].UniversalIndex = reader.ReadInt32();

                        vRankingList[(HDDefine.DungeonType)i].vHeroInfo[j].nUseJobIndex = reader.ReadInt32();
                        vRankingList[(HDDefine.DungeonType)i].vHeroInfo[j].nLevel = reader.ReadInt32();
                        vRankingList[(HDDefine.DungeonType)i].vHeroInfo[j].nReinforce = reader.ReadInt32();
                    }
                }

                // The total ranking score range is stored as two Int32 values, min then max.
                vTotalRankingScore.Min = reader.ReadInt32();
                vTotalRankingScore.Max = reader.ReadInt32();

                var SentdInfoCount = reader.ReadInt32();
                for (int i = 0; i < SentdInfoCount; i++)
                {
                    // Entries are addressed by the loop counter cast to DungeonType.
                    vSentdInfo[(HDDefine.DungeonType)i] = reader.ReadInt32();
                }

                var PackageBuyInfoCount = reader.ReadInt32();
                for (int i = 0; i < PackageBuyInfoCount; i++)
                {
                    vPackageBuyInfo[i] = reader.ReadBoolean();
                }

                // 패키지 조건 데이터
                vPackageConditionList.Clear();
                // The condition list was cleared just above and is rebuilt from the saved records.
                // Each record's nIndex is its position in the saved order, not a value read from
                // the stream.
                var PackageConditionCount = reader.ReadInt32();
                for (int i = 0; i < PackageConditionCount; i++)
                {
                    HDStruct.PackageConditionProduct productData = new HDStruct.PackageConditionProduct();
                    productData.nIndex = i;
                    productData.eConditionType = (PackageConditionType)reader.ReadInt32();
                    productData.nConditionValue = reader.ReadInt32();
                    productData.eRewardType = (RewardType)reader.ReadInt32();
                    productData.nRewardCount = reader.ReadInt32();
                    vPackageConditionList.Add(productData);
                    
                }


                // Review and tutorial progress flags follow as a fixed run of fields.
                mReviewFlag = reader.ReadBoolean();
                mTutorialMainProgressIndex = reader.ReadInt32();
                mTutorialCompleteFlag = reader.ReadBoolean();
                mTutorialTownCompleteFlag = reader.ReadBoolean();
                mTutorialJobCompleteFlag = reader.ReadBoolean();

                // GPGS 업적 데이터.
                var GPAchivementCount = reader.ReadInt32();
                for (int i = 0; i < GPAchivementCount; i++)
                {
                    // Each completion flag is written into the element at the same position in the
                    // collection returned by GetData().
                    mGPAchivementData.GetData()[i].bCompleteFlag = reader.ReadBoolean();
                }

                // 구매한 히어로 리스트 백업 변수.
                var PackageHeroBuyBackupListCount = reader.ReadInt32();
                // The backup list of bought heroes is cleared and rebuilt from the saved indices.
                vPackageHeroBuyBackupList.Clear();
                for (int i = 0; i < PackageHeroBuyBackupListCount; i++)
                {
                    int buyHeroIndex = reader.ReadInt32();
                    vPackageHeroBuyBackupList.Add( buyHeroIndex );
                }
                

                // This call cannot reach the local reader, so it does not move the stream. It runs
                // with the state loaded so far, and any of the fields below that it assigns are
                // then replaced by the values read from the save.
                VersionUpInitailize();

                sGetTotalMagicStone.Value = reader.ReadInt64();
                sUseTotalMagicStone.Value = reader.ReadInt64();
                InfiniteAutoRepairFlag = reader.ReadBoolean();

                mJuniorRewardCompleteFlag = reader.ReadBoolean();
                mJuniorRewardGetCount = reader.ReadInt32();
                // Junior and 7-day attendance reward dates are restored from ticks.
                mJuniorRewardLastGotDate = new System.DateTime(reader.ReadInt64());

                mAttend7RewardGetCount = reader.ReadInt32();
                mAttend7RewardLastGotDate = new System.DateTime(reader.ReadInt64());

                mDailyMissionClearCount = reader.ReadInt32();
                mDailyMissionTotalClearCount = reader.ReadInt32();
                mDialyMissionTotalGetRewardFlag = reader.ReadBoolean();

                mDailyMissionDate = new System.DateTime(reader.ReadInt64());
                mDailyMissionStageUpFlag = reader.ReadBoolean();
                
                var DailyMissionInfoCount = reader.ReadInt32();

                // The saved count indexes vDailyMissionInfoList by position.
                for ( int i = 0; i < DailyMissionInfoCount; i++)
                {
                    vDailyMissionInfoList[i].nCompleteCount = reader.ReadInt32();
                    vDailyMissionInfoList[i].bGetFlag = reader.ReadBoolean();
                }

                sBuyTotalMagicStone.Value = reader.ReadInt64();

                // The item-management settings are stored as Int32 values, and the remaining time
                // as Int64.
                ItemManageGoldSwordFlag.Value = reader.ReadInt32();
                ItemManageAttributeFlag.Value = reader.ReadInt32();
                ItemManageStar1Flag.Value = reader.ReadInt32();
                ItemManageStar2Flag.Value = reader.ReadInt32();
                ItemManageStar3Flag.Value = reader.ReadInt32();
                ItemManageRemainingLongTime.Value = reader.ReadInt64();

                FirstUpdateEquipManageFreeFlag = reader.ReadBoolean();

                FirstUpdateTicketFreeFlag = reader.ReadBoolean();

                mGoldDungeonTicket.Value = reader.ReadInt32();
                // Unlike the special-ticket timer, this uses integer division, so a stored 2500
                // becomes 2, not 2.5.
                GoldTicketTime = reader.ReadInt32() / 1000;
                GoldTicketChargeFlag = mGoldDungeonTicket.Value < Common.GoldTicketMax;

                mTreasureDungeonTicket.Value = reader.ReadInt32();
                TreasureTicketTime = reader.ReadInt32() / 1000;
                TreasureTicketChargeFlag = mTreasureDungeonTicket.Value < Common.TreasureTicketMax;

                // While FirstUpdateTicketFreeFlag is false, the gold and treasure tickets are
                // filled to their maximum with timers at the create time and charging off. The
                // flag is then set so this block does not run again while it stays set.
                if (FirstUpdateTicketFreeFlag == false)
                {
                    mGoldDungeonTicket.Value = Common.GoldTicketMax;
                    GoldTicketTime = Common.GoldTicketCreateTime;
                    GoldTicketChargeFlag = false;

                    mTreasureDungeonTicket.Value = Common.TreasureTicketMax;
                    TreasureTicketTime = Common.TreasureTicketCreateTime;
                    TreasureTicketChargeFlag = false;

                    FirstUpdateTicketFreeFlag = true;
                }

                var DeckStorageInfoCount = reader.ReadInt32();

                // Each deck type stores five slots, with a hero index and an item index
                // interleaved per slot.
                for (int i = 0; i < DeckStorageInfoCount; i++)
                {
                    for ( int j = 0; j < 5; j++ )
                    {
                        vDeckStorage[(HDDefine.DeckType)i].HeroIndexs[j] = reader.ReadInt32();
                        vDeckStorage[(HDDefine.DeckType)i].ItemIndexs[j] = reader.ReadInt32();
                    }
                }

                var WeekDungeonLinkCount = reader.ReadInt32();
                // Weekly dungeons are addressed from FireDungeon upward, so i = 0 is FireDungeon
                // and i = 1 is the next enum value. Each carries its own link count.
                for (int i = 0; i < WeekDungeonLinkCount; i++)
                {
                    var LinkCount = reader.ReadInt32();
                    for (int j = 0; j < LinkCount ; j++)
                    {
                        vWeeklyDungeonInfo[HDDefine.DungeonType.FireDungeon + i][j].bClearFlag = reader.ReadBoolean();
                        vWeeklyDungeonInfo[HDDefine.DungeonType.FireDungeon + i][j].nFloor = reader.ReadInt32();
                    }
                }

                var TreasureCount = reader.ReadInt32();
                for( int i = 0; i < TreasureCount; i++ )
                {
                    vTreasureDungeonInfo[i].bClearFlag = reader.ReadBoolean();
                    vTreasureDungeonInfo[i].nFloor = reader.ReadInt32();
                }

                // Hammer counts for four levels follow as plain Int32 values.
                sReinforceHammer3.Value = reader.ReadInt32();
                sReinforceHammer4.Value = reader.ReadInt32();
                sReinforceHammer5.Value = reader.ReadInt32();
                sReinforceHammer6.Value = reader.ReadInt32();

                var WorldRankingCount = reader.ReadInt32();
                for (int i = 0; i < WorldRankingCount; i++)
                {
                    // World rankings are keyed from TreasureMap upward, so i = 0 maps to TreasureMap.
                    // They are separate from the rankings below TreasureMap read earlier.
                    vRankingList[HDDefine.DungeonType.TreasureMap + i].nFloor.Value = reader.ReadInt32();
                    vRankingList[HDDefine.DungeonType.TreasureMap + i].nPartyLevel.Value = reader.ReadInt32();
                    vRankingList[HDDefine.DungeonType.TreasureMap + i].nPrevRanking = reader.ReadInt32();
                    vRankingList[HDDefine.DungeonType.TreasureMap + i].nNowRanking = reader.ReadInt32();

                    for (int j = 0; j < 5; j++)
                    {
                        vRankingList[HDDefine.DungeonType.TreasureMap + i].vUOs[j].ItemInfoIndex = reader.ReadInt32();
                        vRankingList[HDDefine.DungeonType.TreasureMap + i].vUOs[j].UniversalIndex = reader.ReadInt32();

                        vRankingList[HDDefine.DungeonType.TreasureMap + i].vHeroInfo[j].nUseJobIndex = reader.ReadInt32();
                        vRankingList[HDDefine.DungeonType.TreasureMap + i].vHeroInfo[j].nLevel = reader.ReadInt32();
                        vRankingList[HDDefine.DungeonType.TreasureMap + i].vHeroInfo[j].nReinforce = reader.ReadInt32();
                    }
                }

                // This flag is read here but only checked after the world ticket and rune gamble
                // fields below, because the data between them is needed first.
                Update16FirstFreeFlag = reader.ReadBoolean();

                // Rune counters are restored here, ahead of the rune lists further down.
                mUniqueRuneItemIndex = reader.ReadInt32();
                sRuneInventoryValue.Value = reader.ReadInt32();

                ItemManageGoldSword2Flag.Value = reader.ReadInt32();
                ItemManageGoldSword3Flag.Value = reader.ReadInt32();
                ItemManageAttribute2Flag.Value = reader.ReadInt32();
                ItemManageAttribute3Flag.Value = reader.ReadInt32();

                mWorldDungeonTicket.Value = reader.ReadInt32();
                // Integer division again: stored thousandths become whole units with the fraction
                // dropped.
                WorldTicketTime = reader.ReadInt32() / 1000;
                WorldTicketChargeFlag = mWorldDungeonTicket.Value < Common.WorldTicketMax;

                sNormalRuneGamble.Value = reader.ReadInt32();
                sBestRuneGamble.Value = reader.ReadInt32();

                // Same one-time refill pattern as the gold and treasure tickets: the world ticket
                // is filled to max, and the flag is then set so the refill does not repeat while
                // it stays set.
                if( Update16FirstFreeFlag == false )
                {
                    mWorldDungeonTicket.Value = Common.WorldTicketMax;
                    WorldTicketTime = Common.WorldTicketCreateTime;
                    WorldTicketChargeFlag = false;

                    Update16FirstFreeFlag = true;
                }

                var WordldDungeonInfoCount = reader.ReadInt32();
                // World dungeon data nests three counts, by difficulty, then link, then area, and
                // each area stores a clear flag and a star count.
                for (int i = 0; i < WordldDungeonInfoCount; i++)
                {
                    var LinkCount = reader.ReadInt32();
                    for (int j = 0; j < LinkCount; j++)
                    {
                        var AreaCount = reader.ReadInt32();

                        for(int k = 0; k < AreaCount; k++ )
                        {
                            vWorldDungeonInfo[(HDDefine.WorldMapDifficultyType)i][j][k].bClearFlag = reader.ReadBoolean();
                            vWorldDungeonInfo[(HDDefine.WorldMapDifficultyType)i][j][k].nStar = reader.ReadInt32();
                        }
                    }
                }

                var AllRuneInfoCount = reader.ReadInt32();
                vRuneItemList.Clear();
                // The loose rune list is rebuilt from scratch. Reinforcement and ability value
                // come from the mRuneData entry for the rune index rather than the save, with
                // fresh SecValue wrappers for each rune. The float cooldown starts at zero.
                for( int i = 0; i < AllRuneInfoCount; i++)
                {
                    HDStruct.RuneItem Info = new HDStruct.RuneItem();

                    Info.nRuneIndex = reader.ReadInt32();
                    Info.nUniqueIndex = reader.ReadInt32();
                    Info.nUseItemIndex = reader.ReadInt32();
                    var Data = mRuneData.GetData(Info.nRuneIndex);
                    Info.eRuneType = Data.eRuneType;
                    Info.eRuneAbilityType = (RuneAbilityType)reader.ReadInt32();
                    Info.nRuneReinforce = new SecValueInt32();
                    Info.nRuneReinforce.Value = Data.nRuneReinforce;
                    Info.sRuneAbilityValue = new SecValueFloat();
                    Info.sRuneAbilityValue.Value = Data.sRuneAbilityValue.Value;
                    Info.UpgradeCoolTime = reader.ReadInt64();
                    Info.UpgradeFloatCoolTime = 0;
                    Info.bUpgradeFlag = reader.ReadBoolean();
                    Info.bUseFlag = reader.ReadBoolean();
                    Info.bLockFlag = reader.ReadBoolean();

                    vRuneItemList.Add(Info);
                    // Runes saved mid-upgrade restart their cooldown, but only after being added
                    // to vRuneItemList.
                    if (Info.bUpgradeFlag == true)
                    {
                        RuneCoolTimeStart(Info);
                    }
                }

                var LinkRuneItemListCount = reader.ReadInt32();
                // The outer index i picks the owning item by position in vItemList, so groups
                // follow inventory order. Each rune takes its owner's UniversalIndex and is marked
                // in use, and no upgrade fields are stored for it. An i at or beyond the inventory
                // count throws into the catch.
                for(int i = 0; i < LinkRuneItemListCount; i++ )
                {
                    var Count = reader.ReadInt32();
                    for(int j = 0; j < Count; j++ )
                    {
                        HDStruct.RuneItem Info = new HDStruct.RuneItem();

                        Info.nRuneIndex = reader.ReadInt32();
                        Info.nUniqueIndex = reader.ReadInt32();
                        Info.nUseItemIndex = vItemList[i].UniversalIndex;
                        var Data = mRuneData.GetData(Info.nRuneIndex);
                        Info.eRuneType = Data.eRuneType;
                        Info.eRuneAbilityType = (RuneAbilityType)reader.ReadInt32();
                        Info.nRuneReinforce = new SecValueInt32();
                        Info.nRuneReinforce.Value = Data.nRuneReinforce;
                        Info.sRuneAbilityValue = new SecValueFloat();
                        Info.sRuneAbilityValue.Value = Data.sRuneAbilityValue.Value;                        
                        Info.bLockFlag = reader.ReadBoolean();
                        Info.bUseFlag = true;

                        vItemList[i].vRuneSlot.Add(Info);
                    }
                }

                var WordldDungeonRewardInfoCount = reader.ReadInt32();
                // Each world-map link stores three reward flags, read in order.
                for (int i = 0; i < WordldDungeonRewardInfoCount; i++)
                {
                    var LinkCount = reader.ReadInt32();
                    for (int j = 0; j < LinkCount; j++)
                    {
                        vWorldDungeonRewardInfo[(HDDefine.WorldMapDifficultyType)i][j].bGetRewardFlag1 = reader.ReadBoolean();
                        vWorldDungeonRewardInfo[(HDDefine.WorldMapDifficultyType)i][j].bGetRewardFlag2 = reader.ReadBoolean();
                        vWorldDungeonRewardInfo[(HDDefine.WorldMapDifficultyType)i][j].bGetRewardFlag3 = reader.ReadBoolean();
                    }
                }

                // Dragon raid fields are parallel arrays indexed by the same position i, one set
                // per saved entry.
                mDragonRaidDate = new System.DateTime(reader.ReadInt64());
                var DragonPlayCountCount = reader.ReadInt32();
                for (int i = 0; i < DragonPlayCountCount; i++)
                {
                    mDragonTodayPlayCount[i] = reader.ReadInt32();
                    mTodayDragonMonsterIndex[i] = reader.ReadInt32();
                    sDragonsNowHp[i].Value = reader.ReadInt64();
                    sDragonsMaxHp[i].Value = reader.ReadInt64();
                    mTodayDragonAttributeType[i] = (HDDefine.AttributeType)reader.ReadInt32();
                    mTodayDragonSkillType[i] = (HDDefine.DragonSkillType)reader.ReadInt32();
                    mDragonRaidRewardIndex[i] = reader.ReadInt32();
                    mDragonRaidRuneType[i] = (HDDefine.RuneType)reader.ReadInt32();
                    mDragonRaidClearFlag[i] = reader.ReadBoolean();
                    mDragonInvincibilityType[i] = (HDDefine.AttributeType)reader.ReadInt32();
                }

                // version
                reader.ReadInt32();

                // This second village section replaces the experience read earlier as Int32 with a
                // 64-bit value for each building.
                var VillageStructureCount = reader.ReadInt32();

                for (int i = 0; i < VillageStructureCount; i++)
                {
                    vVillageDataList[(HDDefine.BuildingType)i].mNowExp = reader.ReadInt64();
                }

                // These Int64 buff times overwrite the longTime values taken from the earlier
                // Int32 section, so they are the ones kept after a full load.
                for (int i = 0; i < (int)HDDefine.DungeonType.WorldMap; i++)
                {                    
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADHammer].longTime = reader.ReadInt64();
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.GoldSword].longTime = reader.ReadInt64();
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADGoldSword].longTime = reader.ReadInt64();
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.AutoRepair].longTime = reader.ReadInt64();
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.Attribute].longTime = reader.ReadInt64();
                    vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADAttribute].longTime = reader.ReadInt64();
                }

                // Daily hammer counts are followed by their last-claim dates, restored from ticks.
                sDailyHammer4.Value = reader.ReadInt32();
                sDailyHammer5.Value = reader.ReadInt32();
                sDailyHammer6.Value = reader.ReadInt32();

                mLastDatesDailyHammer4 = new System.DateTime(reader.ReadInt64());
                mLastDatesDailyHammer5 = new System.DateTime(reader.ReadInt64());
                mLastDatesDailyHammer6 = new System.DateTime(reader.ReadInt64());

                // There is no count prefix here: the save holds one transcend value per inventory
                // item, in the order items were rebuilt above.
                for (int i = 0; i < vItemList.Count; i++)
                {
                    vItemList[i].stat.sTranscendExp.Value = reader.ReadInt32();
                }

                // Each free reward here is saved as a date, a today-count and a wait date; hammer
                // ads add a finish count as well.
                FreeMagicStoneDate = new System.DateTime(reader.ReadInt64());
                sFreeMagicStoneFactoryTodayCount.Value = reader.ReadInt32();
                FreeMagicStoneFactoryWaitDate = new System.DateTime(reader.ReadInt64());

                FreeGambleDate = new System.DateTime(reader.ReadInt64());
                sFreeGambleFactoryTodayCount.Value = reader.ReadInt32();
                FreeGambleFactoryWaitDate = new System.DateTime(reader.ReadInt64());

                mAttend28RewardGetCount = reader.ReadInt32();
                mAttend28RewardLastGotDate = new System.DateTime(reader.ReadInt64());

                GetAchievementCount.Value = reader.ReadInt32();

                FreeMagicVideoADDate = new System.DateTime(reader.ReadInt64());
                sFreeMagicVideoADTodayCount.Value = reader.ReadInt32();
                FreeMagicVideoADWaitDate = new System.DateTime(reader.ReadInt64());

                FreeGoldADDate = new System.DateTime(reader.ReadInt64());
                sFreeGoldADTodayCount.Value = reader.ReadInt32();
                FreeGoldADWaitDate = new System.DateTime(reader.ReadInt64());

                FreeHammerADDate = new System.DateTime(reader.ReadInt64());
                sFreeHammerADTodayCount.Value = reader.ReadInt32();
                sFreeHammerADFinishCount.Value = reader.ReadInt32();
                FreeHammerADWaitDate = new System.DateTime(reader.ReadInt64());

                FreeTicketADDate = new System.DateTime(reader.ReadInt64());
                sFreeTicketADTodayCount.Value = reader.ReadInt32();
                FreeTicketADWaitDate = new System.DateTime(reader.ReadInt64());

                SpecialPackageDate = new System.DateTime(reader.ReadInt64());

                // Ad counters are plain ints.
                bannerAdCount = reader.ReadInt32();
                GetADCash = reader.ReadInt32();
                VideoADCount = reader.ReadInt32();

                // The last three reads restore wrapped counters as Int32 values.
                spCount.Value = reader.ReadInt32();
                ijCount.Value = reader.ReadInt32();
                pcCount.Value = reader.ReadInt32();

                // Set only once every read got through; the catch clears it.
                LoadDataFileCompleteFlag = true;

                // The backup-load flag is cleared only on this success path; a failed load leaves
                // it as it was.
                if( m_bBackupFileLoadFlag == true )
                {
                    m_bBackupFileLoadFlag = false;
                }
            }
        }
        catch (Exception e)
        {
            // The exception is logged and swallowed, not rethrown, so callers learn that the load
            // failed only through LoadDataFileCompleteFlag.
            LoadDataFileCompleteFlag = false;
            Debug.Log("telviNo " +  e.Message + " : Create file was fail");

        }
    }

}
