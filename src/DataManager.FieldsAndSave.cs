using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using HDDefine;
using UnityEngine;

public partial class DataManager : MonoBehaviour {

    public static DataManager instance;

    public GameScript GM;

    public int bannerAdCount;
    public SecValueFloat BestGambleDiscount;
    public Dictionary<int, bool> vPackageBuyInfo;
    public int DeckBackUp;
    public Dictionary<HDDefine.DungeonType, Dictionary<HDDefine.BuffType, HDStruct.BuffData>> vBuffData;
    public Dictionary<HDDefine.WorldMapDifficultyType, Dictionary<int, HDStruct.WorldDungeonRewardInfo>> vWorldDungeonRewardInfo;
    public Dictionary<HDDefine.WorldMapDifficultyType, Dictionary<int, List<HDStruct.WorldDungeonClearInfo>>> vWorldDungeonInfo;
    public Dictionary<HDDefine.DungeonType, DungeonObject> mDungeonObjectList;
    public bool FirstFlag;
    public bool FirstUpdateEquipManageFreeFlag;
    public bool FirstUpdateTicketFreeFlag;
    public System.DateTime FreeGambleDate;
    public System.DateTime FreeGambleFactoryWaitDate;
    public System.DateTime FreeGoldADDate;
    public System.DateTime FreeGoldADWaitDate;
    public System.DateTime FreeHammerADDate;
    public System.DateTime FreeHammerADWaitDate;
    public System.DateTime FreeMagicStoneDate;
    public System.DateTime FreeMagicStoneFactoryWaitDate;
    public System.DateTime FreeMagicVideoADDate;
    public System.DateTime FreeMagicVideoADWaitDate;
    public System.DateTime FreeTicketADDate;
    public System.DateTime FreeTicketADWaitDate;
    public SecValueInt32 GambleBestCost;
    public SecValueInt32 GambleBestX10Cost;
    public SecValueInt32 GambleNormalCost;
    public SecValueInt32 GamblePowderCost;
    public SecValueInt32 GetAchievementCount;
    public int GetADCash;
    public bool GoldTicketChargeFlag;
    public float GoldTicketTime = Common.GoldTicketCreateTime;
    public Dictionary<HDDefine.AchievementType, HDStruct.AchievementInfo> vAchievementList;
    public Dictionary<HDDefine.DeckType, HDStruct.Deck> vDeckStorage;
    public Dictionary<HDDefine.DungeonType, HDStruct.DungeonData> vDungeonDataList;
    public Dictionary<HDDefine.DungeonType, HDStruct.RankingData> vRankingList;
    public Dictionary<HDDefine.VillageAbilityType, HDStruct.VillageAbilityInfo> vVillageAbilityDataList;
    public Dictionary<HDDefine.BuildingType, HDStruct.VillageInfo> vVillageDataList;
    public SecValueInt32 ijCount;
    public bool InfiniteAutoRepairFlag;
    public Dictionary<HDDefine.DungeonType, int> vSentdInfo;
    public Dictionary<int, int> vMagicStoneBuyCountList;
    public HDStruct.MiniMax vTotalRankingScore = new HDStruct.MiniMax();
    public List<HDStruct.DailyMissionInfo> vDailyMissionInfoList = new List<HDStruct.DailyMissionInfo>();
    public bool IsAbusingUser;
    public SecValueInt32 ItemManageAttribute2Flag;
    public SecValueInt32 ItemManageAttribute3Flag;
    public SecValueInt32 ItemManageAttributeFlag;
    public SecValueInt32 ItemManageGoldSword2Flag;
    public SecValueInt32 ItemManageGoldSword3Flag;
    public SecValueInt32 ItemManageGoldSwordFlag;
    public SecValueInt64 ItemManageRemainingLongTime;
    public SecValueInt32 ItemManageStar1Flag;
    public SecValueInt32 ItemManageStar2Flag;
    public SecValueInt32 ItemManageStar3Flag;
    public Dictionary<HDDefine.DungeonType, List<HDStruct.DungeonClearInfo>> vWeeklyDungeonInfo;
    public Dictionary<HDDefine.RuneType, List<string>> vRuneNameList;
    public bool LoadDataFileCompleteFlag;
    public bool loadingflag;
    public Dictionary<int, long> vRankingRefreshLimitTime;
    public bool m_bBackupFileLoadFlag;
    public bool m_bNowSavingFlag;
    public HDDefine.HDCountryCode m_eCountryCode;
    public AchievementData mAchievementData;
    public HDStorageObject<EffectScript> mAttackEffectStoreage;
    public int mAttend28RewardGetCount;
    public System.DateTime mAttend28RewardLastGotDate;
    public int mAttend7RewardGetCount;
    public System.DateTime mAttend7RewardLastGotDate;
    public bool mBGMFlag;
    public bool mBuildingConstructionFlag;
    public string mCountryCode = string.Empty;
    public bool mCountryCodeFlag;
    public HDStorageObject<NormalDamageEffect> mCriticalDamageEffectStoreage;
    public int mDailyMissionClearCount;
    public System.DateTime mDailyMissionDate;
    public bool mDailyMissionStageUpFlag;
    public int mDailyMissionTotalClearCount;
    public DailyRewardData mDailyRewardData;
    public HDStorageObject<NormalDamageEffect> mDamageEffectStoreage;
    public HDDefine.DeckType mDeckType;
    public bool mDialyMissionTotalGetRewardFlag;
    public HDDefine.WorldMapDifficultyType mDifficultyType;
    public HDStorageObject<EffectScript> mDoubleAttackEffectStoreage;
    public HDDefine.AttributeType[] mDragonInvincibilityType;
    public bool[] mDragonRaidClearFlag;
    public DragonRaidData mDragonRaidData;
    public System.DateTime mDragonRaidDate;
    public int[] mDragonRaidRewardIndex;
    public HDDefine.RuneType[] mDragonRaidRuneType;
    public int[] mDragonTodayPlayCount;
    public int mDungeonCount;
    public DungeonDropPerData mDungeonDropPerData;
    public DungeonMonsterData mDungeonMonsterData;
    public HDDefine.SelectDungeonType mDungeonSelectType;
    public List<UniversalObject> mGamble10UOList;
    public GambleStore mGambleStoreData;
    public bool mGCMInitFlag;
    public SecValueInt32 mGoldDungeonTicket;
    public GPAchivementData mGPAchivementData;
    public GuideMissionData mGuideMissionData;
    public HeroJobData mHeroJobData;
    public bool misPurchasing;
    public ItemStore mItemStoreData;
    public bool mJuniorRewardCompleteFlag;
    public int mJuniorRewardGetCount;
    public System.DateTime mJuniorRewardLastGotDate;
    public System.DateTime mLastDateMagicStoneDaily150;
    public System.DateTime mLastDateMagicStoneDaily30;
    public System.DateTime mLastDatesDailyHammer4;
    public System.DateTime mLastDatesDailyHammer5;
    public System.DateTime mLastDatesDailyHammer6;
    public System.DateTime mLastSaveDateTime;
    public LegendWeaponData mLegendForgeData;
    public List<HDStruct.LegendForgeInfo> mLegendForgeInfoList;
    public int mLevelUpStructureIndex;
    public string mLoadConfirmToken = string.Empty;
    public SecValueInt64 mMagicDungeonRewardGetTime;
    public MagicStoneStore mMagicStoneStoreData;
    public MonsterData mMonsterData;
    public HDStorageObject<MoveDamageEffect> mMoveDamageEffectStorage;
    public string mNickName = string.Empty;
    public HDDefine.DungeonType mNowViewDungeon;
    public PackageStore mPackageStoreData;
    public bool mRebirthingFlag;
    public bool mReviewFlag;
    public RuneData mRuneData;
    public string mServerConfirmToken = string.Empty;
    public SkillData mSkillData;
    public bool mSoundFlag;
    public bool mSpecialDungeonMissionFailed;
    public SecValueInt32 mSpecialTicket;
    public bool mStoreBuyingFlag;
    public HDStorageObject<NormalDamageEffect> mTextEffectStoreage;
    public TicketStore mTicketStore;
    public HDDefine.AttributeType[] mTodayDragonAttributeType;
    public int[] mTodayDragonMonsterIndex;
    public HDDefine.DragonSkillType[] mTodayDragonSkillType;
    public string mToken = string.Empty;
    public bool mTouchBlockFlag;
    public HDStorageObject<ParticleLabelScript> mTownUpEffectStorage;
    public bool mTownView;
    public TreasureDungeonData mTreasureDungeonData;
    public SecValueInt32 mTreasureDungeonTicket;
    public int mTreasureSelectFloor;
    public HDStorageObject<EffectScript> mTripleAttackEffectStoreage;
    public bool mTutorialCompleteFlag;
    public bool mTutorialJobCompleteFlag;
    public int mTutorialMainProgressIndex;
    public bool mTutorialTownCompleteFlag;
    public int mUniqueItemIndex;
    public int mUniqueRuneItemIndex;
    public VillageAbilityData mVillageAbilityData;
    public VillageData mVillageData;
    public VillageHeroData mVillageHeroData;
    public Weapon mWeaponData;
    public WeaponLevelData mWeaponeLevelData;
    public WeeklyDungeonData mWeeklyDungeonData;
    public int mWeeklySelectFloor;
    public SecValueInt32 mWorldDungeonTicket;
    public bool[] mWorldMapConditionFlag;
    public WorldMapData mWorldMapData;
    public int mWorldMapNowStageIndex;
    public bool mWorldMapView;
    public WorldMonsterData mWorldMonsterData;
    public WorldRewardData mWorldRewardData;
    public HDDefine.DungeonType NewOpenDungeonType;
    public SecValueFloat NormalGambleDiscount;
    public bool NotSaveFlag;
    public bool[] OpenWeaponSlotState;
    public SecValueInt32 pcCount;
    public SecValueInt32 sAbusingCount;
    public SecValueInt32 sActionCount;
    public SecValueInt32 sAutoRepairTicket;
    public bool savingflag;
    public StringBuilder sb;
    public SecValueInt32 sBestRuneGamble;
    public SecValueInt32[] sBuffAccCount;
    public SecValueInt64 sBuyTotalMagicStone;
    public SecValueInt32 sCash;
    public Vector2 ScreenSize;
    public SecValueInt32 sDailyHammer4;
    public SecValueInt32 sDailyHammer5;
    public SecValueInt32 sDailyHammer6;
    public SecValueInt64[] sDragonsMaxHp;
    public SecValueInt64[] sDragonsNowHp;
    public Dictionary<HDDefine.AttributeType, SecValueInt32> vAttributeStone;
    public Dictionary<HDDefine.AttributeType, SecValueInt32> vAttributePowder;
    public bool ServerUseAutoSell;
    public bool ServerUseDailyFlag;
    public bool ServerUseDays3Flag;
    public bool ServerUseWeekFlag;
    public SecValueInt32 sFreeGambleFactoryTodayCount;
    public SecValueInt32 sFreeGoldADTodayCount;
    public SecValueInt32 sFreeHammerADFinishCount;
    public SecValueInt32 sFreeHammerADTodayCount;
    public SecValueInt32 sFreeMagicStoneFactoryTodayCount;
    public SecValueInt32 sFreeMagicVideoADTodayCount;
    public SecValueInt32 sFreeTicketADTodayCount;
    public SecValueInt32 sGambleBest;
    public SecValueInt32[] sGambleDefines;
    public SecValueInt32 sGambleNormal;
    public SecValueInt64 sGetTotalMagicStone;
    public SecValueInt64 sGiftMagicStoneTimeBackup;
    public SecValueInt64 sGold;
    public SecValueInt32[] sGradeTierBackup;
    public SecValueInt32 sGuideMissionNowValue;
    public SecValueInt32 sGuideMissionOrder;
    public SecValueInt32 sItemInventoryValue;
    public SecValueInt32 sMacroCheckCount;
    public SecValueInt32 sMagicPowderPoint;
    public SecValueInt32 sMagicStoneDaily150;
    public SecValueInt32 sMagicStoneDaily30;
    public SecValueInt32 sNormalRuneGamble;
    public SecValueInt32 spCount;
    public System.DateTime SpecialPackageDate;
    public bool SpecialTicketChargeFlag;
    public float SpecialTicketTime = Common.SpecialTicketCreateTime;
    public Dictionary<string, Spine.Unity.SkeletonDataAsset> vSpineData;
    public SecValueInt32 sRebirthPoint;
    public SecValueInt32 sRefundGold;
    public SecValueInt32 sRefundMagicPowder;
    public SecValueInt32 sRefundMagicStone;
    public SecValueInt32 sReinforceHammer3;
    public SecValueInt32 sReinforceHammer4;
    public SecValueInt32 sReinforceHammer5;
    public SecValueInt32 sReinforceHammer6;
    public SecValueInt32 sRuneGambleBestCost;
    public SecValueInt32 sRuneGambleNormalCost;
    public SecValueInt32 sRuneInventoryValue;
    public SecValueInt64 sTotalPlayLongTime;
    public SecValueInt64 sUseTotalMagicStone;
    public SecValueInt32 sVillagePoint;
    public SecValueInt32[] sWorldTotalStarCount;
    public bool TicketRefreshFlag;
    public int[] TownStructureLevel;
    public int[] TownStructureLevelImageIndex;
    public bool TreasureTicketChargeFlag;
    public float TreasureTicketTime = Common.TreasureTicketCreateTime;
    public string UniqueID = string.Empty;
    public bool Update16FirstFreeFlag;
    public List<int> vGambleList;
    public List<HDStruct.HeroJobInfo> vHeroJobList;
    public List<HDStruct.HeroInfo> vHeroList;
    public int VideoADCount;
    public List<UniversalObject> vInventoryItemList;
    public List<UniversalObject> vItemList;
    public List<HDStruct.NotiPoolObject> vNotiPoolList;
    public List<HDStruct.PackageConditionProduct> vPackageConditionList;
    public List<int> vPackageHeroBuyBackupList;
    public List<HDStruct.RankerPool> vRankPool;
    public List<HDStruct.RuneItem> vRuneCoolTimeList;
    public List<HDStruct.RuneItem> vRuneInventoryItemList;
    public List<HDStruct.RuneItem> vRuneItemList;
    public List<HDStruct.DungeonClearInfo> vTreasureDungeonInfo;
    public List<HDStruct.WeaponUseInfo> vWeaponUseInfo;
    public bool WorldTicketChargeFlag;
    public float WorldTicketTime = Common.WorldTicketCreateTime;

    static readonly byte[] sSaveKey = Encoding.UTF8.GetBytes("HDIdleDungeonSaveFileKey20170301");

    // 게임 데이터 파일 저장
    public void SaveDataFile()
    {
        // Every write mirrors a read of ReadDataFile, in the same order and type.
        if (NotSaveFlag == true)
        {
            return;
        }

        using (MemoryStream memory = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(memory))
            {
                writer.Write(!string.IsNullOrEmpty(UniqueID));
                if (!string.IsNullOrEmpty(UniqueID))
                {
                    writer.Write(UniqueID);
                }

                writer.Write(!string.IsNullOrEmpty(mServerConfirmToken));
                if (!string.IsNullOrEmpty(mServerConfirmToken))
                {
                    writer.Write(mServerConfirmToken);
                }

                writer.Write(sActionCount.Value);
                writer.Write(sAbusingCount.Value);
                writer.Write(FirstFlag);

                writer.Write(sGold.Value);
                writer.Write(sCash.Value);
                writer.Write(sRebirthPoint.Value);
                writer.Write(sVillagePoint.Value);
                writer.Write(sMagicPowderPoint.Value);

                writer.Write(mSpecialTicket.Value);
                writer.Write(Mathf.RoundToInt(SpecialTicketTime * 1000));

                writer.Write(sTotalPlayLongTime.Value);
                writer.Write(mMagicDungeonRewardGetTime.Value);
                writer.Write(sItemInventoryValue.Value);
                writer.Write(sGuideMissionOrder.Value);
                writer.Write(sGuideMissionNowValue.Value);

                writer.Write(mUniqueItemIndex);
                writer.Write(DeckBackUp);

                writer.Write(sMagicStoneDaily30.Value);
                writer.Write(sMagicStoneDaily150.Value);

                writer.Write(sGambleNormal.Value);
                writer.Write(sGambleBest.Value);
                for (int i = 0; i < sGambleDefines.Length; i++)
                {
                    writer.Write(sGambleDefines[i].Value);
                }

                writer.Write(sAutoRepairTicket.Value);
                writer.Write(sRefundGold.Value);
                writer.Write(sRefundMagicStone.Value);
                writer.Write(sRefundMagicPowder.Value);

                writer.Write(mLastDateMagicStoneDaily30.Ticks);
                writer.Write(mLastDateMagicStoneDaily150.Ticks);

                writer.Write(sGiftMagicStoneTimeBackup.Value);
                writer.Write(sMacroCheckCount.Value);

                for (int i = 0; i < sGradeTierBackup.Length; i++)
                {
                    writer.Write(sGradeTierBackup[i].Value);
                }

                // BoolState
                writer.Write(false);
                writer.Write(false);
                writer.Write(false);

                // mLastSaveDateTime stays the time of the save that was read: the title saves again
                // before the Game scene counts the time away from it.
                writer.Write(HDTime.Time.Ticks);

                // UniversalItem
                writer.Write(vItemList.Count);
                for (int i = 0; i < vItemList.Count; i++)
                {
                    UniversalObject universalObject = vItemList[i];

                    writer.Write(universalObject.ItemInfoIndex);
                    writer.Write(universalObject.UniversalIndex);
                    writer.Write((int)universalObject.eDungeonType);

                    writer.Write(universalObject.stat.sMinAtt.Value);
                    writer.Write(universalObject.stat.sMaxAtt.Value);
                    writer.Write(Mathf.RoundToInt(universalObject.stat.sAttSpeed.Value * 1000));
                    writer.Write(universalObject.stat.sCriticalDamage.Value);
                    writer.Write(Mathf.RoundToInt(universalObject.stat.sCriticalPercent.Value * 1000));
                    writer.Write(universalObject.stat.sDurability.Value);
                    writer.Write(universalObject.stat.sDurabilityMax.Value);
                    writer.Write(universalObject.stat.sGrade.Value);
                    writer.Write(universalObject.stat.sReinforcement.Value);
                    writer.Write(universalObject.stat.sReinforceSuccessAccPercent.Value);
                    writer.Write(universalObject.stat.sLevel.Value);
                    writer.Write(universalObject.stat.sExp.Value);

                    writer.Write((int)universalObject.stat.mAttributeType);
                    writer.Write(universalObject.stat.mLock);
                    writer.Write(universalObject.stat.mUseFlag);

                    writer.Write(universalObject.vSkill.Count);
                    for (int j = 0; j < universalObject.vSkill.Count; j++)
                    {
                        writer.Write(universalObject.vSkill[j].nSkillIndex);
                        writer.Write(universalObject.vSkill[j].mLevel);
                        writer.Write(Mathf.RoundToInt(universalObject.vSkill[j].mAbility * 1000));
                    }
                }

                writer.Write(vDungeonDataList.Count);
                for (int i = 0; i < vDungeonDataList.Count; i++)
                {
                    HDStruct.DungeonData dungeonData = vDungeonDataList[(HDDefine.DungeonType)i];

                    writer.Write((int)dungeonData.mDungeonType);
                    writer.Write(dungeonData.sDungeonLevel.Value);
                    writer.Write(dungeonData.sDungeonBestLevel.Value);
                    writer.Write(dungeonData.mMonsterIndex);
                    for (int j = 0; j < 5; j++)
                    {
                        writer.Write(dungeonData.mUseEquipIndex[j]);
                    }
                    for (int j = 0; j < 5; j++)
                    {
                        writer.Write(dungeonData.mOpenEquipFlag[j]);
                    }
                    writer.Write(dungeonData.mPartyLevel.Value);
                    writer.Write(dungeonData.mPartyExp);
                    writer.Write(dungeonData.mPartyMaxExp);
                    writer.Write(dungeonData.mUnlockFlag);
                    writer.Write(dungeonData.mPlayTime);
                }

                // Stone
                writer.Write(vAttributeStone.Count);
                for (int i = 0; i < vAttributeStone.Count; i++)
                {
                    writer.Write(vAttributeStone[(AttributeType)i].Value);
                }
                for (int i = 0; i < vAttributeStone.Count; i++)
                {
                    writer.Write(vAttributePowder[(AttributeType)i].Value);
                }

                writer.Write(TownStructureLevel.Length);
                for (int i = 0; i < TownStructureLevel.Length; i++)
                {
                    writer.Write(TownStructureLevel[i]);
                    writer.Write(TownStructureLevelImageIndex[i]);
                }

                writer.Write(vVillageAbilityDataList.Count);
                for (int i = 0; i < vVillageAbilityDataList.Count; i++)
                {
                    writer.Write(vVillageAbilityDataList[(HDDefine.VillageAbilityType)i].mLevel);
                }

                writer.Write(vVillageDataList.Count);
                for (int i = 0; i < vVillageDataList.Count; i++)
                {
                    writer.Write((int)vVillageDataList[(HDDefine.BuildingType)i].mNowExp);
                    writer.Write((int)vVillageDataList[(HDDefine.BuildingType)i].mBuildNowTime);
                    writer.Write(vVillageDataList[(HDDefine.BuildingType)i].mLevel);
                    writer.Write(vVillageDataList[(HDDefine.BuildingType)i].BuildingFlag);
                }

                writer.Write(vHeroList.Count);
                for (int i = 0; i < vHeroList.Count; i++)
                {
                    writer.Write(vHeroList[i].nLevel);
                    writer.Write(vHeroList[i].nUseJobIndex);
                }

                writer.Write(vHeroJobList.Count);
                for (int i = 0; i < vHeroJobList.Count; i++)
                {
                    writer.Write(vHeroJobList[i].bIsOpened);
                    writer.Write(vHeroJobList[i].nReinforce);
                    writer.Write(vHeroJobList[i].nUseHeroIndex);
                }

                writer.Write(OpenWeaponSlotState.Length);
                for (int i = 0; i < OpenWeaponSlotState.Length; i++)
                {
                    writer.Write(OpenWeaponSlotState[i]);
                }

                writer.Write(vAchievementList.Count);
                for (int i = 0; i < vAchievementList.Count; i++)
                {
                    writer.Write(vAchievementList[(AchievementType)i].nOrder);
                    writer.Write(vAchievementList[(AchievementType)i].nNowCompleteCount);
                }

                writer.Write(mLegendForgeInfoList.Count);
                for (int i = 0; i < mLegendForgeInfoList.Count; i++)
                {
                    writer.Write(mLegendForgeInfoList[i].nGetCount);
                    writer.Write(mLegendForgeInfoList[i].nReinforce);
                }

                writer.Write(vWeaponUseInfo.Count);
                for (int i = 0; i < vWeaponUseInfo.Count; i++)
                {
                    writer.Write(vWeaponUseInfo[i].nGetCount);
                    writer.Write(vWeaponUseInfo[i].nSellCount);
                    writer.Write(vWeaponUseInfo[i].nReinforceCount);
                }

                writer.Write(vMagicStoneBuyCountList.Count);
                for (int i = 0; i < vMagicStoneBuyCountList.Count; i++)
                {
                    writer.Write(vMagicStoneBuyCountList[i]);
                }

                for (int i = 0; i < (int)HDDefine.DungeonType.WorldMap; i++)
                {
                    writer.Write((int)vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADHammer].fTime);
                    writer.Write((int)vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.GoldSword].fTime);
                    writer.Write((int)vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADGoldSword].fTime);
                    writer.Write((int)vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.AutoRepair].fTime);
                    writer.Write((int)vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.Attribute].fTime);
                    writer.Write((int)vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADAttribute].fTime);
                }

                for (int i = 0; i < (int)HDDefine.DungeonType.TreasureMap; i++)
                {
                    WriteRanking(writer, vRankingList[(HDDefine.DungeonType)i]);
                }

                writer.Write(vTotalRankingScore.Min);
                writer.Write(vTotalRankingScore.Max);

                writer.Write(vSentdInfo.Count);
                for (int i = 0; i < vSentdInfo.Count; i++)
                {
                    writer.Write(vSentdInfo[(HDDefine.DungeonType)i]);
                }

                writer.Write(vPackageBuyInfo.Count);
                for (int i = 0; i < vPackageBuyInfo.Count; i++)
                {
                    writer.Write(vPackageBuyInfo[i]);
                }

                writer.Write(vPackageConditionList.Count);
                for (int i = 0; i < vPackageConditionList.Count; i++)
                {
                    writer.Write((int)vPackageConditionList[i].eConditionType);
                    writer.Write(vPackageConditionList[i].nConditionValue);
                    writer.Write((int)vPackageConditionList[i].eRewardType);
                    writer.Write(vPackageConditionList[i].nRewardCount);
                }

                writer.Write(mReviewFlag);
                writer.Write(mTutorialMainProgressIndex);
                writer.Write(mTutorialCompleteFlag);
                writer.Write(mTutorialTownCompleteFlag);
                writer.Write(mTutorialJobCompleteFlag);

                writer.Write(mGPAchivementData.GetData().Count);
                for (int i = 0; i < mGPAchivementData.GetData().Count; i++)
                {
                    writer.Write(mGPAchivementData.GetData()[i].bCompleteFlag);
                }

                writer.Write(vPackageHeroBuyBackupList.Count);
                for (int i = 0; i < vPackageHeroBuyBackupList.Count; i++)
                {
                    writer.Write(vPackageHeroBuyBackupList[i]);
                }

                writer.Write(sGetTotalMagicStone.Value);
                writer.Write(sUseTotalMagicStone.Value);
                writer.Write(InfiniteAutoRepairFlag);

                writer.Write(mJuniorRewardCompleteFlag);
                writer.Write(mJuniorRewardGetCount);
                writer.Write(mJuniorRewardLastGotDate.Ticks);
                writer.Write(mAttend7RewardGetCount);
                writer.Write(mAttend7RewardLastGotDate.Ticks);

                writer.Write(mDailyMissionClearCount);
                writer.Write(mDailyMissionTotalClearCount);
                writer.Write(mDialyMissionTotalGetRewardFlag);
                writer.Write(mDailyMissionDate.Ticks);
                writer.Write(mDailyMissionStageUpFlag);

                writer.Write(vDailyMissionInfoList.Count);
                for (int i = 0; i < vDailyMissionInfoList.Count; i++)
                {
                    writer.Write(vDailyMissionInfoList[i].nCompleteCount);
                    writer.Write(vDailyMissionInfoList[i].bGetFlag);
                }

                writer.Write(sBuyTotalMagicStone.Value);

                writer.Write(ItemManageGoldSwordFlag.Value);
                writer.Write(ItemManageAttributeFlag.Value);
                writer.Write(ItemManageStar1Flag.Value);
                writer.Write(ItemManageStar2Flag.Value);
                writer.Write(ItemManageStar3Flag.Value);
                writer.Write(ItemManageRemainingLongTime.Value);
                writer.Write(FirstUpdateEquipManageFreeFlag);
                writer.Write(FirstUpdateTicketFreeFlag);

                writer.Write(mGoldDungeonTicket.Value);
                writer.Write((int)(GoldTicketTime * 1000));
                writer.Write(mTreasureDungeonTicket.Value);
                writer.Write((int)(TreasureTicketTime * 1000));

                writer.Write(vDeckStorage.Count);
                for (int i = 0; i < vDeckStorage.Count; i++)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        writer.Write(vDeckStorage[(HDDefine.DeckType)i].HeroIndexs[j]);
                        writer.Write(vDeckStorage[(HDDefine.DeckType)i].ItemIndexs[j]);
                    }
                }

                writer.Write(vWeeklyDungeonInfo.Count);
                for (int i = 0; i < vWeeklyDungeonInfo.Count; i++)
                {
                    List<HDStruct.DungeonClearInfo> links = vWeeklyDungeonInfo[HDDefine.DungeonType.FireDungeon + i];
                    writer.Write(links.Count);
                    for (int j = 0; j < links.Count; j++)
                    {
                        writer.Write(links[j].bClearFlag);
                        writer.Write(links[j].nFloor);
                    }
                }

                writer.Write(vTreasureDungeonInfo.Count);
                for (int i = 0; i < vTreasureDungeonInfo.Count; i++)
                {
                    writer.Write(vTreasureDungeonInfo[i].bClearFlag);
                    writer.Write(vTreasureDungeonInfo[i].nFloor);
                }

                writer.Write(sReinforceHammer3.Value);
                writer.Write(sReinforceHammer4.Value);
                writer.Write(sReinforceHammer5.Value);
                writer.Write(sReinforceHammer6.Value);

                writer.Write(vRankingList.Count - (int)HDDefine.DungeonType.TreasureMap);
                for (int i = (int)HDDefine.DungeonType.TreasureMap; i < vRankingList.Count; i++)
                {
                    WriteRanking(writer, vRankingList[(HDDefine.DungeonType)i]);
                }

                writer.Write(Update16FirstFreeFlag);
                writer.Write(mUniqueRuneItemIndex);
                writer.Write(sRuneInventoryValue.Value);

                writer.Write(ItemManageGoldSword2Flag.Value);
                writer.Write(ItemManageGoldSword3Flag.Value);
                writer.Write(ItemManageAttribute2Flag.Value);
                writer.Write(ItemManageAttribute3Flag.Value);

                writer.Write(mWorldDungeonTicket.Value);
                writer.Write((int)(WorldTicketTime * 1000));

                writer.Write(sNormalRuneGamble.Value);
                writer.Write(sBestRuneGamble.Value);

                writer.Write(vWorldDungeonInfo.Count);
                for (int i = 0; i < vWorldDungeonInfo.Count; i++)
                {
                    Dictionary<int, List<HDStruct.WorldDungeonClearInfo>> stages = vWorldDungeonInfo[(HDDefine.WorldMapDifficultyType)i];
                    writer.Write(stages.Count);
                    for (int j = 0; j < stages.Count; j++)
                    {
                        writer.Write(stages[j].Count);
                        for (int k = 0; k < stages[j].Count; k++)
                        {
                            writer.Write(stages[j][k].bClearFlag);
                            writer.Write(stages[j][k].nStar);
                        }
                    }
                }

                writer.Write(vRuneItemList.Count);
                for (int i = 0; i < vRuneItemList.Count; i++)
                {
                    HDStruct.RuneItem Info = vRuneItemList[i];
                    writer.Write(Info.nRuneIndex);
                    writer.Write(Info.nUniqueIndex);
                    writer.Write(Info.nUseItemIndex);
                    writer.Write((int)Info.eRuneAbilityType);
                    writer.Write(Info.UpgradeCoolTime);
                    writer.Write(Info.bUpgradeFlag);
                    writer.Write(Info.bUseFlag);
                    writer.Write(Info.bLockFlag);
                }

                writer.Write(vItemList.Count);
                for (int i = 0; i < vItemList.Count; i++)
                {
                    writer.Write(vItemList[i].vRuneSlot.Count);
                    for (int j = 0; j < vItemList[i].vRuneSlot.Count; j++)
                    {
                        HDStruct.RuneItem Info = vItemList[i].vRuneSlot[j];
                        writer.Write(Info.nRuneIndex);
                        writer.Write(Info.nUniqueIndex);
                        writer.Write((int)Info.eRuneAbilityType);
                        writer.Write(Info.bLockFlag);
                    }
                }

                writer.Write(vWorldDungeonRewardInfo.Count);
                for (int i = 0; i < vWorldDungeonRewardInfo.Count; i++)
                {
                    Dictionary<int, HDStruct.WorldDungeonRewardInfo> rewards = vWorldDungeonRewardInfo[(HDDefine.WorldMapDifficultyType)i];
                    writer.Write(rewards.Count);
                    for (int j = 0; j < rewards.Count; j++)
                    {
                        writer.Write(rewards[j].bGetRewardFlag1);
                        writer.Write(rewards[j].bGetRewardFlag2);
                        writer.Write(rewards[j].bGetRewardFlag3);
                    }
                }

                writer.Write(mDragonRaidDate.Ticks);
                writer.Write(mDragonTodayPlayCount.Length);
                for (int i = 0; i < mDragonTodayPlayCount.Length; i++)
                {
                    writer.Write(mDragonTodayPlayCount[i]);
                    writer.Write(mTodayDragonMonsterIndex[i]);
                    writer.Write(sDragonsNowHp[i].Value);
                    writer.Write(sDragonsMaxHp[i].Value);
                    writer.Write((int)mTodayDragonAttributeType[i]);
                    writer.Write((int)mTodayDragonSkillType[i]);
                    writer.Write(mDragonRaidRewardIndex[i]);
                    writer.Write((int)mDragonRaidRuneType[i]);
                    writer.Write(mDragonRaidClearFlag[i]);
                    writer.Write((int)mDragonInvincibilityType[i]);
                }

                writer.Write(0);

                writer.Write(vVillageDataList.Count);
                for (int i = 0; i < vVillageDataList.Count; i++)
                {
                    writer.Write((long)vVillageDataList[(HDDefine.BuildingType)i].mNowExp);
                }

                for (int i = 0; i < (int)HDDefine.DungeonType.WorldMap; i++)
                {
                    writer.Write(vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADHammer].longTime);
                    writer.Write(vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.GoldSword].longTime);
                    writer.Write(vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADGoldSword].longTime);
                    writer.Write(vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.AutoRepair].longTime);
                    writer.Write(vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.Attribute].longTime);
                    writer.Write(vBuffData[(HDDefine.DungeonType)i][HDDefine.BuffType.ADAttribute].longTime);
                }

                writer.Write(sDailyHammer4.Value);
                writer.Write(sDailyHammer5.Value);
                writer.Write(sDailyHammer6.Value);
                writer.Write(mLastDatesDailyHammer4.Ticks);
                writer.Write(mLastDatesDailyHammer5.Ticks);
                writer.Write(mLastDatesDailyHammer6.Ticks);

                for (int i = 0; i < vItemList.Count; i++)
                {
                    writer.Write(vItemList[i].stat.sTranscendExp.Value);
                }

                writer.Write(FreeMagicStoneDate.Ticks);
                writer.Write(sFreeMagicStoneFactoryTodayCount.Value);
                writer.Write(FreeMagicStoneFactoryWaitDate.Ticks);
                writer.Write(FreeGambleDate.Ticks);
                writer.Write(sFreeGambleFactoryTodayCount.Value);
                writer.Write(FreeGambleFactoryWaitDate.Ticks);

                writer.Write(mAttend28RewardGetCount);
                writer.Write(mAttend28RewardLastGotDate.Ticks);
                writer.Write(GetAchievementCount.Value);

                writer.Write(FreeMagicVideoADDate.Ticks);
                writer.Write(sFreeMagicVideoADTodayCount.Value);
                writer.Write(FreeMagicVideoADWaitDate.Ticks);
                writer.Write(FreeGoldADDate.Ticks);
                writer.Write(sFreeGoldADTodayCount.Value);
                writer.Write(FreeGoldADWaitDate.Ticks);
                writer.Write(FreeHammerADDate.Ticks);
                writer.Write(sFreeHammerADTodayCount.Value);
                writer.Write(sFreeHammerADFinishCount.Value);
                writer.Write(FreeHammerADWaitDate.Ticks);
                writer.Write(FreeTicketADDate.Ticks);
                writer.Write(sFreeTicketADTodayCount.Value);
                writer.Write(FreeTicketADWaitDate.Ticks);
                writer.Write(SpecialPackageDate.Ticks);

                writer.Write(bannerAdCount);
                writer.Write(GetADCash);
                writer.Write(VideoADCount);
                writer.Write(spCount.Value);
                writer.Write(ijCount.Value);
                writer.Write(pcCount.Value);
            }

            PlayerPrefs.SetString("SaveData", System.Convert.ToBase64String(EncryptFile(memory.ToArray())));
            PlayerPrefs.Save();
        }
    }

    void WriteRanking(BinaryWriter writer, HDStruct.RankingData ranking)
    {
        writer.Write(ranking.nFloor.Value);
        writer.Write(ranking.nPartyLevel.Value);
        writer.Write(ranking.nPrevRanking);
        writer.Write(ranking.nNowRanking);
        for (int j = 0; j < 5; j++)
        {
            writer.Write(ranking.vUOs[j].ItemInfoIndex);
            writer.Write(ranking.vUOs[j].UniversalIndex);
            writer.Write(ranking.vHeroInfo[j].nUseJobIndex);
            writer.Write(ranking.vHeroInfo[j].nLevel);
            writer.Write(ranking.vHeroInfo[j].nReinforce);
        }
    }

    // The IV is random per save and travels in front of the cipher text.
    byte[] EncryptFile(byte[] plain)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = sSaveKey;
            aes.GenerateIV();
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                System.Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
                System.Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
                return result;
            }
        }
    }

    byte[] DecryptFile(byte[] data)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = sSaveKey;
            byte[] iv = new byte[aes.BlockSize / 8];
            System.Buffer.BlockCopy(data, 0, iv, 0, iv.Length);
            aes.IV = iv;
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                return decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
            }
        }
    }
}
