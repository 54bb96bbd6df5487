/*
 * Holds the player's game state in one component that survives scene loads. Awake creates every
 * collection, default value and secured counter, calling SecurityValueInitialize partway through.
 * LocalDataInitialize then loads static data tables on demand and builds clear, reward, usage and
 * purchase tracking sized from those tables, so it must run after Awake has created the containers
 * it clears. StorageInitialize builds pooled effect storages under GM.EffectPool. The currency
 * helpers add or spend gold, magic stones and several point balances, spend only when the balance
 * covers the cost, and refresh the on-screen labels for gold and magic stones.
 */
using UnityEngine;

using System.Collections.Generic;

public partial class DataManager : MonoBehaviour {

    #region Awake/Start

    // Use this for initialization
    void Awake() {
        // Stores this object in instance, and DontDestroyOnLoad keeps its GameObject alive across
        // scene loads, so the state built below lasts for the whole session.
        instance = this;
        DontDestroyOnLoad(gameObject);

        // Every container is created here, before anything fills it; a later Add into a container
        // that was never created would throw a NullReferenceException.
        mDungeonObjectList = new Dictionary<HDDefine.DungeonType, DungeonObject>();

        vInventoryItemList = new List<UniversalObject>();
        vItemList = new List<UniversalObject>();

        // The rune lists start empty; nothing in this method adds runes.
        vRuneItemList = new List<HDStruct.RuneItem>();
        vRuneInventoryItemList = new List<HDStruct.RuneItem>();

        // Filled by the sixteen-step loop below, one entry per dungeon type from 0 to 15.
        vDungeonDataList = new Dictionary<HDDefine.DungeonType, HDStruct.DungeonData>();

        // The stone and powder dictionaries must exist before SecurityValueInitialize runs,
        // because that method adds seven entries to each of them.
        vAttributeStone = new Dictionary<HDDefine.AttributeType, SecValueInt32>();
        vAttributePowder = new Dictionary<HDDefine.AttributeType, SecValueInt32>();

        // Outer key is the dungeon type and inner key is the buff type; the nested loop further
        // down fills both levels.
        vBuffData = new Dictionary<HDDefine.DungeonType, Dictionary<HDDefine.BuffType, HDStruct.BuffData>>();

        vSpineData = new Dictionary<string, Spine.Unity.SkeletonDataAsset>();

        vVillageAbilityDataList = new Dictionary<HDDefine.VillageAbilityType, HDStruct.VillageAbilityInfo>();
        vVillageDataList = new Dictionary<HDDefine.BuildingType, HDStruct.VillageInfo>();

        vAchievementList = new Dictionary<HDDefine.AchievementType, HDStruct.AchievementInfo>();

        mLegendForgeInfoList = new List<HDStruct.LegendForgeInfo>();

        vWeaponUseInfo = new List<HDStruct.WeaponUseInfo>();

        vPackageBuyInfo = new Dictionary<int, bool>();
        vPackageConditionList = new List<HDStruct.PackageConditionProduct>();

        vNotiPoolList = new List<HDStruct.NotiPoolObject>();

        vPackageHeroBuyBackupList = new List<int>();

        vRuneCoolTimeList = new List<HDStruct.RuneItem>();

        //보안 초기화
        SecurityValueInitialize();

        //던전
        for (int i = 0; i < 16; i++)
        {
            // Each of the sixteen dungeons starts at level 1, best level 1 and party level 1, with
            // zero party experience and Common.PartyExpFirstValue as the first experience cap.
            HDStruct.DungeonData vData = new HDStruct.DungeonData();

            vData.mDungeonType = (HDDefine.DungeonType)i;
            vData.mDungeonIndex = i;

            vData.sDungeonLevel = new SecValueInt32();
            vData.sDungeonLevel.Value = 1;

            vData.sDungeonBestLevel = new SecValueInt32();
            vData.sDungeonBestLevel.Value = 1;

            vData.mPartyLevel = new SecValueInt32();
            vData.mPartyLevel.Value = 1;

            vData.mPartyExp = 0;
            vData.mPartyMaxExp = Common.PartyExpFirstValue;

            // Only index 0 starts unlocked; for example, i = 0 gives true and i = 5 gives false.
            vData.mUnlockFlag = (i == 0) ? true : false;

            vData.mPlayTime = 0;


            // The keys are the enum values 0 to 15, and each i is distinct, so Dictionary.Add
            // never sees a duplicate key here.
            vDungeonDataList.Add((HDDefine.DungeonType)i, vData);
        }

        vGambleList = new List<int>();

        // The first normal dungeon is the one shown by default.
        mNowViewDungeon = HDDefine.DungeonType.NormalDungeon1;

        // Both arrays have one slot per upgradeable town structure; the loop below writes zeros,
        // which are also the default values of a new int array.
        TownStructureLevel = new int[Common.TownUpgradeStructureCount];
        TownStructureLevelImageIndex = new int[Common.TownUpgradeStructureCount];

        for (int i = 0; i < Common.TownUpgradeStructureCount; i++)
        {
            TownStructureLevel[i] = 0;
            TownStructureLevelImageIndex[i] = 0;
        }

        //마을 스킬 리스트
        for (int i = 0; i < 51; i++)
        {
            // Creates 51 ability entries keyed by VillageAbilityType 0 through 50, each at level 0
            // with value 0.
            HDStruct.VillageAbilityInfo vInfo = new HDStruct.VillageAbilityInfo();

            vInfo.mIndex = i;
            vInfo.mAbilityType = (HDDefine.VillageAbilityType)i;

            vInfo.mLevel = 0;
            vInfo.mValue = 0;

            vVillageAbilityDataList.Add(vInfo.mAbilityType, vInfo);
        }

        //마을 리스트
        for (int i = 0; i < 7; i++)
        {
            // Creates seven building entries keyed by BuildingType 0 through 6, each at level 0
            // with no construction in progress.
            HDStruct.VillageInfo vInfo = new HDStruct.VillageInfo();

            vInfo.mIndex = i;
            vInfo.mBuildingType = (HDDefine.BuildingType)i;

            vInfo.mBuildNowTime = 0;
            vInfo.mBuildTime = 0;

            vInfo.mExp = 0;
            vInfo.mNowExp = 0;
            vInfo.mLevel = 0;

            vInfo.BuildingFlag = false;

            vVillageDataList.Add(vInfo.mBuildingType, vInfo);
        }

        //용병 리스트
        vHeroList = new List<HDStruct.HeroInfo>();

        // Creates Common.HeroMaxCount hero slots in index order, so each slot's position in
        // vHeroList equals its nIndex.
        for (int i = 0; i < Common.HeroMaxCount; i++)
        {
            HDStruct.HeroInfo vInfo = new HDStruct.HeroInfo();

            vInfo.nIndex = i;

            vInfo.nLevel = 0;
            vInfo.nAttackValue = 0;

            vInfo.nUseJobIndex = 0;

            vHeroList.Add(vInfo);
        }

        vHeroJobList = new List<HDStruct.HeroJobInfo>();
        for (int i = 0; i < Common.HeroJobMaxCount; i++)
        {
            // Job slots also sit in index order, and every one starts unused and unopened.
            HDStruct.HeroJobInfo info = new HDStruct.HeroJobInfo();
            info.nIndex = i;
            info.bIsUse = false;

            // Jobs from index 24 upward start at reinforce level 4 and lower ones at 0; for
            // example, index 23 gets 0 and index 24 gets 4.
            if (i >= 24)
            {
                info.nReinforce = 4;
            }
            else
            {
                info.nReinforce = 0;
            }

            // The value is -1 rather than 0 because 0 is a valid hero index in vHeroList, so a 0
            // here would read as an assigned hero.
            info.nUseHeroIndex = -1;
            info.bIsOpened = false;

            vHeroJobList.Add(info);
        }

        

        //무기 사용 슬롯 딜레이
        OpenWeaponSlotState = new bool[Common.HeroMaxCount];

        // Creates one flag per hero slot, all false at the start.
        for (int i = 0; i < Common.HeroMaxCount; i++)
        {
            OpenWeaponSlotState[i] = false;
        }


        vMagicStoneBuyCountList = new Dictionary<int, int>();

        // Creates one purchase counter per magic stone product index, each starting at zero.
        for (int i = 0; i < Common.MagicStoneProductCount; i++)
        {
            vMagicStoneBuyCountList.Add(i, 0);
        }


        //버프 저장공간
        for (int i = 0; i < (int)HDDefine.DungeonType.Count; i++)
        {
            // For each dungeon type below DungeonType.Count, builds an inner dictionary with one
            // inactive, zero-time BuffData per buff type below BuffType.Count, so a lookup of
            // vBuffData[dungeon][buff] finds an entry for any such pair.
            Dictionary<HDDefine.BuffType, HDStruct.BuffData> vSub = new Dictionary<HDDefine.BuffType, HDStruct.BuffData>();

            for (int j = 0; j < (int)HDDefine.BuffType.Count; j++)
            {
                HDStruct.BuffData vBuffData = new HDStruct.BuffData();

                vBuffData.bUseFlag = false;
                vBuffData.fTime = 0;
                vBuffData.longTime = 0;

                vSub.Add((HDDefine.BuffType)j, vBuffData);
            }

            vBuffData.Add((HDDefine.DungeonType)i, vSub);
        }

        //랭킹 저장
        vRankingList = new Dictionary<HDDefine.DungeonType, HDStruct.RankingData>();
        for (int i = 0; i < 16; i++)
        {
            // Each of the sixteen ranking entries starts at floor 0 and party level 0, and both
            // ranking positions are set to -1 rather than 0.
            HDStruct.RankingData vRanking = new HDStruct.RankingData();

            vRanking.nFloor = new SecValueInt32();
            vRanking.nPartyLevel = new SecValueInt32();
            vRanking.nFloor.Value = 0;
            vRanking.nPartyLevel.Value = 0;
            vRanking.nPrevRanking = -1;
            vRanking.nNowRanking = -1;
            
            // Each ranking holds exactly five item slots and five hero slots.
            vRanking.vUOs = new UniversalObject[5];
            vRanking.vHeroInfo = new HDStruct.HeroInfo[5];

            for (int j = 0; j < 5; j++)
            {
                // Every slot gets a new object, so code that reads a ranking's party never finds a
                // null element.
                vRanking.vUOs[j] = new UniversalObject();
                vRanking.vHeroInfo[j] = new HDStruct.HeroInfo();
            }

            vRankingList.Add((HDDefine.DungeonType)i, vRanking);
        }
        mGamble10UOList = new List<UniversalObject>();

        //참가수
        vSentdInfo = new Dictionary<HDDefine.DungeonType, int>();
        for (int i = 0; i < 16; i++)
        {
            // Each of the sixteen dungeon types starts with a count of zero.
            vSentdInfo.Add((HDDefine.DungeonType)i, 0);
        }

        vRankingRefreshLimitTime = new Dictionary<int, long>();

        // The loop runs with <=, so keys 0 through 16 are added, which makes seventeen entries
        // where the loops above make sixteen.
        for(int i = 0; i <= 16; i++)
        {
            vRankingRefreshLimitTime.Add(i, 0);
        }

        // Both bounds start at -1.
        vTotalRankingScore.Min = -1;
        vTotalRankingScore.Max = -1;

        vRankPool = new List<HDStruct.RankerPool>();

        vRuneNameList = new Dictionary<HDDefine.RuneType, List<string>>();


        //덱 정보
        vDeckStorage = new Dictionary<HDDefine.DeckType, HDStruct.Deck>();

        // Creates eleven empty decks keyed by DeckType 0 through 10.
        for (int i = 0; i < 11; i++)
        {
            vDeckStorage.Add((HDDefine.DeckType)i, new HDStruct.Deck());
        }


        //주간던전 클리어 정보
        vWeeklyDungeonInfo = new Dictionary<HDDefine.DungeonType, List<HDStruct.DungeonClearInfo>>();

        //보물던전 클리어 정보
        vTreasureDungeonInfo = new List<HDStruct.DungeonClearInfo>();

        //월드 던전 클리어 정보
        vWorldDungeonInfo = new Dictionary<HDDefine.WorldMapDifficultyType, Dictionary<int, List<HDStruct.WorldDungeonClearInfo>>>();

        //월드 던전 보상정보
        vWorldDungeonRewardInfo = new Dictionary<HDDefine.WorldMapDifficultyType, Dictionary<int, HDStruct.WorldDungeonRewardInfo>>();

        //=================================\ 기능별 자동 리프레쉬
        DailyMissionInit();
        // All of these flags start false on every launch, until other code sets them.
        ServerUseDays3Flag = false;
        ServerUseWeekFlag = false;
        ServerUseDailyFlag = false;
        ServerUseAutoSell = false;
        FirstUpdateEquipManageFreeFlag = false;
        FirstUpdateTicketFreeFlag = false;
        Update16FirstFreeFlag = false;

        // The normal-dungeon selection is the starting state for dungeon selection.
        mDungeonSelectType = HDDefine.SelectDungeonType.NormalDungeon;

        // Each of these arrays has three entries; before anything writes to them, the bools are
        // false, the ints are 0 and the enum elements hold their zero value.
        mWorldMapConditionFlag = new bool[3];
        mDragonTodayPlayCount = new int[3];

        mTodayDragonAttributeType = new HDDefine.AttributeType[3];
        mTodayDragonSkillType = new HDDefine.DragonSkillType[3];
        mTodayDragonMonsterIndex = new int[3];

        mDragonRaidRewardIndex = new int[3];
        mDragonRaidRuneType = new HDDefine.RuneType[3];
        mDragonRaidClearFlag = new bool[3];

        mDragonInvincibilityType = new HDDefine.AttributeType[3];
        //=================================/ 기능별 자동 리프레쉬

        FreeMagicStoneDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        // Every Free…Date and Free…WaitDate in this block starts at the Unix epoch in UTC, far in
        // the past, and every matching today-counter starts at zero.
        sFreeMagicStoneFactoryTodayCount = new SecValueInt32();
        sFreeMagicStoneFactoryTodayCount.Value = 0;

        FreeMagicStoneFactoryWaitDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        FreeGambleDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        sFreeGambleFactoryTodayCount = new SecValueInt32();
        sFreeGambleFactoryTodayCount.Value = 0;

        FreeGambleFactoryWaitDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        GetAchievementCount = new SecValueInt32();
        GetAchievementCount.Value = 0;

        FreeMagicVideoADDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        FreeMagicVideoADWaitDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        sFreeMagicVideoADTodayCount = new SecValueInt32();
        sFreeMagicVideoADTodayCount.Value = 0;

        FreeGoldADDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        sFreeGoldADTodayCount = new SecValueInt32();
        sFreeGoldADTodayCount.Value = 0;

        FreeGoldADWaitDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        FreeHammerADDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        sFreeHammerADTodayCount = new SecValueInt32();
        sFreeHammerADTodayCount.Value = 0;
        // The hammer video reward has a second counter, a finish count, besides its today count.
        sFreeHammerADFinishCount = new SecValueInt32();
        sFreeHammerADFinishCount.Value = 0;

        FreeHammerADWaitDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        FreeTicketADDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        sFreeTicketADTodayCount = new SecValueInt32();
        sFreeTicketADTodayCount.Value = 0;

        FreeTicketADWaitDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        SpecialPackageDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

        // This call comes last, after every collection and counter above has been created.
        NTPClient.LoadRealTime();

    }

    // Use this for initialization
	void Start () {
	}

    /// <summary>
    /// Each static table is created and loaded only while its field is still null, so a repeated
    /// call does not reload it. The weekly, treasure and world clear lists, the world reward flags,
    /// the weapon usage list and the package purchase flags are cleared and rebuilt on every call,
    /// which resets their progress values.
    /// </summary>
    public void LocalDataInitialize()
    {
        #region 데이터 불러오기

        // The weapon table loaded here is read again by the weapon usage loop further down.
        if (mWeaponData == null)
        {
            mWeaponData = new Weapon();
            mWeaponData.LoadAll();
        }
        if (mSkillData == null)
        {
            mSkillData = new SkillData();
            mSkillData.LoadAll();
        }
        if (mWeaponeLevelData == null)
        {
            mWeaponeLevelData = new WeaponLevelData();
            mWeaponeLevelData.LoadAll();
        }

        if (mMonsterData == null)
        {
            mMonsterData = new MonsterData();
            mMonsterData.LoadAll();
        }
        if (mDungeonMonsterData == null)
        {
            mDungeonMonsterData = new DungeonMonsterData();
            mDungeonMonsterData.LoadAll();
        }

        // The weekly table has to be loaded before the loop below asks it for floor counts.
        if (mWeeklyDungeonData == null)
        {
            mWeeklyDungeonData = new WeeklyDungeonData();
            mWeeklyDungeonData.LoadAll();
        }
        
        //주간던전 클리어 정보
        vWeeklyDungeonInfo.Clear();
        // Builds clear lists for seven dungeon types starting at FireDungeon, with one uncleared
        // entry per floor numbered from 0; for example, a floor count of 3 yields floors 0, 1 and
        // 2. The Clear above is needed because Add throws on a key that already exists.
        for (int i = 0; i < 7; i++)
        {
            List<HDStruct.DungeonClearInfo> vClearInfos = new List<HDStruct.DungeonClearInfo>();

            for (int j = 0; j < mWeeklyDungeonData.GetFloorCount(HDDefine.DungeonType.FireDungeon + i); j++)
            {
                HDStruct.DungeonClearInfo vClearInfo = new HDStruct.DungeonClearInfo();

                vClearInfo.bClearFlag = false;
                vClearInfo.eDungeonType = HDDefine.DungeonType.None;
                vClearInfo.nFloor = j;

                vClearInfos.Add(vClearInfo);
            }

            vWeeklyDungeonInfo.Add(HDDefine.DungeonType.FireDungeon + i, vClearInfos);
        }

        if (mTreasureDungeonData == null)
        {
            mTreasureDungeonData = new TreasureDungeonData();
            mTreasureDungeonData.LoadAll();
        }

        //보물던전 클리어 정보
        vTreasureDungeonInfo.Clear();
        // Builds one uncleared entry per treasure floor, with floors numbered from 0.
        for (int i = 0; i < mTreasureDungeonData.GetFloorCount(); i++)
        {
            HDStruct.DungeonClearInfo vClearInfo = new HDStruct.DungeonClearInfo();

            vClearInfo.bClearFlag = false;
            vClearInfo.eDungeonType = HDDefine.DungeonType.None;
            vClearInfo.nFloor = i;

            vTreasureDungeonInfo.Add(vClearInfo);
        }

        if(mWorldMapData == null)
        {
            mWorldMapData = new WorldMapData();
            mWorldMapData.LoadAll();
        }

        //월드 던전 클리어 정보
        vWorldDungeonInfo.Clear();
        // Nests three levels, difficulty then world index then a stage list, and gives each stage
        // an uncleared flag and zero stars. Every count comes from mWorldMapData, so the shape
        // follows the loaded table.
        for (int i = 0; i < mWorldMapData.GetDifficultyCount(); i++)
        {
            Dictionary<int, List<HDStruct.WorldDungeonClearInfo>> vWorldInfo = new Dictionary<int, List<HDStruct.WorldDungeonClearInfo>>();

            for (int j = 0; j < mWorldMapData.GetWorldCount((HDDefine.WorldMapDifficultyType)i); j++)
            {
                List<HDStruct.WorldDungeonClearInfo> vStageInfo = new List<HDStruct.WorldDungeonClearInfo>();

                for (int k = 0; k < mWorldMapData.GetStageCount((HDDefine.WorldMapDifficultyType)i, j); k++)
                {
                    HDStruct.WorldDungeonClearInfo vClearInfo = new HDStruct.WorldDungeonClearInfo();

                    vClearInfo.eDifficulty = (HDDefine.WorldMapDifficultyType)i;
                    vClearInfo.nWorld = j;
                    vClearInfo.nStage = k;
                    vClearInfo.bClearFlag = false;
                    vClearInfo.nStar = 0;

                    vStageInfo.Add(vClearInfo);
                }

                vWorldInfo.Add(j, vStageInfo);
            }

            vWorldDungeonInfo.Add((HDDefine.WorldMapDifficultyType)i, vWorldInfo);
        }

        if (mWorldRewardData == null)
        {
            mWorldRewardData = new WorldRewardData();
            mWorldRewardData.LoadAll();
        }

        //월드 던전 보상정보
        vWorldDungeonRewardInfo.Clear();
        // Gives each world in each difficulty three unclaimed reward flags; the sizes come from
        // the reward table, not from the map table used above.
        for (int i = 0; i < mWorldRewardData.GetDifficultyCount(); i++)
        {
            Dictionary<int, HDStruct.WorldDungeonRewardInfo> vWorldInfo = new Dictionary<int, HDStruct.WorldDungeonRewardInfo>();

            for (int j = 0; j < mWorldRewardData.GetWorldCount((HDDefine.WorldMapDifficultyType)i); j++)
            {
                HDStruct.WorldDungeonRewardInfo vRewardInfo = new HDStruct.WorldDungeonRewardInfo();

                vRewardInfo.eDifficulty = (HDDefine.WorldMapDifficultyType)i;
                vRewardInfo.nWorld = j;
                vRewardInfo.bGetRewardFlag1 = false;
                vRewardInfo.bGetRewardFlag2 = false;
                vRewardInfo.bGetRewardFlag3 = false;

                vWorldInfo.Add(vRewardInfo.nWorld, vRewardInfo);
            }

            vWorldDungeonRewardInfo.Add((HDDefine.WorldMapDifficultyType)i, vWorldInfo);
        }

        if (mWorldMonsterData == null)
        {
            mWorldMonsterData = new WorldMonsterData();
            mWorldMonsterData.LoadAll();
        }

        if (mRuneData == null)
        {
            mRuneData = new RuneData();
            mRuneData.LoadAll();
        }

        if (mDragonRaidData == null)
        {
            mDragonRaidData = new DragonRaidData();
            mDragonRaidData.LoadAll();
        }
        

        if (mDailyRewardData == null)
        {
            mDailyRewardData = new DailyRewardData();
            mDailyRewardData.LoadAll();
        }
        if (mVillageData == null)
        {
            mVillageData = new VillageData();
            mVillageData.LoadAll();
        }
        if (mVillageAbilityData == null)
        {
            mVillageAbilityData = new VillageAbilityData();
            mVillageAbilityData.LoadAll();
        }

        //용병 리스트
        if (mHeroJobData == null)
        {
            mHeroJobData = new HeroJobData();
            mHeroJobData.LoadAll();
        }

        if (mVillageHeroData == null)
        {
            mVillageHeroData = new VillageHeroData();
            mVillageHeroData.LoadAll();
        }


        //가이드 퀘스트
        if (mGuideMissionData == null)
        {
            mGuideMissionData = new GuideMissionData();
            mGuideMissionData.LoadAll();
        }

        //업적
        if (mAchievementData == null)
        {
            mAchievementData = new AchievementData();
            mAchievementData.LoadAll();

            // These entries are added only on the first load, while the table is still null.
            // vAchievementList is never cleared, so moving these Adds outside the null check would
            // throw on a second call.
            for (int i = 0; i < mAchievementData.GetCount(); i++)
            {
                HDStruct.AchievementInfo vData = new HDStruct.AchievementInfo();

                vData.nOrder = 0;
                vData.nNowCompleteCount = 0;

                vAchievementList.Add((HDDefine.AchievementType)i, vData);
            }
        }

        //레전드 포지
        if (mLegendForgeData == null)
        {
            mLegendForgeData = new LegendWeaponData();
            mLegendForgeData.LoadAll();

            // Creates one forge record per legend weapon entry, copying that entry's weapon index
            // and starting with no copies obtained and no reinforcement.
            for (int i = 0; i < mLegendForgeData.GetCount(); i++)
            {
                HDStruct.LegendForgeInfo vInfo = new HDStruct.LegendForgeInfo();

                vInfo.nWeaponIndex = mLegendForgeData.GetData(i).nWeaponIndex;
                vInfo.nGetCount = 0;
                vInfo.nReinforce = 0;

                mLegendForgeInfoList.Add(vInfo);
            }
        }

        //무기사용 리스트
        vWeaponUseInfo.Clear();
        // Walks grades 0 through 6 in order and adds one zeroed usage record per weapon in each
        // grade, carrying the weapon's group, so the list order is grade first and then the order
        // of that grade's list.
        for (int i = 0; i < 7; i++)
        {
            List<HDStruct.WeaponInfo> vData = mWeaponData.GetWeaponGradeData((HDDefine.Grade)i);

            for (int j = 0; j < vData.Count; j++)
            {
                HDStruct.WeaponUseInfo vInfo = new HDStruct.WeaponUseInfo();
                vInfo.nGroupIndex = vData[j].mGroup;
                vInfo.nGetCount = 0;
                vInfo.nSellCount = 0;
                vInfo.nReinforceCount = 0;

                vWeaponUseInfo.Add(vInfo);
            }
        }

        if (mMagicStoneStoreData == null)
        {
            mMagicStoneStoreData = new MagicStoneStore();
            mMagicStoneStoreData.LoadAll();
        }


        if (mGambleStoreData == null)
        {
            mGambleStoreData = new GambleStore();
            mGambleStoreData.LoadAll();
        }

        if (mItemStoreData == null)
        {
            mItemStoreData = new ItemStore();
            mItemStoreData.LoadAll();
        }

        if(mTicketStore == null)
        {
            mTicketStore = new TicketStore();
            mTicketStore.LoadAll();
        }

        if (mPackageStoreData == null)
        {
            mPackageStoreData = new PackageStore();
            mPackageStoreData.LoadAll();
        }

        if (mDungeonDropPerData == null)
        {
            mDungeonDropPerData = new DungeonDropPerData();
            mDungeonDropPerData.LoadAll();
        }

        if (mGPAchivementData == null)
        {
            mGPAchivementData = new GPAchivementData();
            mGPAchivementData.LoadAll();
        }

        //패키지 구매 정보
        vPackageBuyInfo.Clear();
        // Creates one false purchase flag per package index; this must come after the package
        // table is loaded above, since GetCount reads it.
        for (int i = 0; i < mPackageStoreData.GetCount(); i++)
        {
            vPackageBuyInfo.Add(i, false);
        }

        #endregion
    }

    /// <summary>
    /// Builds the eight pooled effect storages, each from a prefab path under Prefab/Effect with
    /// GM.EffectPool as its pool and a size argument. The damage, critical, moving and normal
    /// attack effects get 20, the text, double and triple attack effects get 10, and the town
    /// upgrade effect gets 2. GM must already be set, because GM.EffectPool is dereferenced on
    /// every line.
    /// </summary>
    public void StorageInitialize()
    {
        mDamageEffectStoreage = new HDStorageObject<NormalDamageEffect>();
        mDamageEffectStoreage.Initialize("Prefab/Effect/NormalDamageEffectLabel", GM.EffectPool, 20);

        mTextEffectStoreage = new HDStorageObject<NormalDamageEffect>();
        mTextEffectStoreage.Initialize("Prefab/Effect/TextEffectLabel", GM.EffectPool, 10);

        mCriticalDamageEffectStoreage = new HDStorageObject<NormalDamageEffect>();
        mCriticalDamageEffectStoreage.Initialize("Prefab/Effect/CriticalDamageEffectLabel", GM.EffectPool, 20);

        mMoveDamageEffectStorage = new HDStorageObject<MoveDamageEffect>();
        mMoveDamageEffectStorage.Initialize("Prefab/Effect/MoveDamageEffectLabel", GM.EffectPool, 20);

        mAttackEffectStoreage = new HDStorageObject<EffectScript>();
        mAttackEffectStoreage.Initialize("Prefab/Effect/NormalAttackEffect", GM.EffectPool, 20);

        mDoubleAttackEffectStoreage = new HDStorageObject<EffectScript>();
        mDoubleAttackEffectStoreage.Initialize("Prefab/Effect/DoubleAttack", GM.EffectPool, 10);

        mTripleAttackEffectStoreage = new HDStorageObject<EffectScript>();
        mTripleAttackEffectStoreage.Initialize("Prefab/Effect/TripleAttack", GM.EffectPool, 10);

        mTownUpEffectStorage = new HDStorageObject<ParticleLabelScript>();
        mTownUpEffectStorage.Initialize("Prefab/Effect/TownUpEffect", GM.EffectPool, 2);
    }

    /// <summary>
    /// Creates every secured value wrapper used by the currency, ticket and counter code; Awake
    /// calls it once, after it has created the attribute dictionaries.
    /// </summary>
    void SecurityValueInitialize()
    {
        //SecurityValue Type Initialize
        sGold = new SecValueInt64();
        // Gold uses a 64-bit wrapper while magic stones use a 32-bit one, which is why addGold
        // takes a long and addCash takes an int.
        sGold.Value = 0;

        sCash = new SecValueInt32();
        sCash.Value = 0;

        sRebirthPoint = new SecValueInt32();
        sRebirthPoint.Value = 0;

        sVillagePoint = new SecValueInt32();
        sVillagePoint.Value = 0;

        mSpecialTicket = new SecValueInt32();
        mSpecialTicket.Value = 0;    

        mGoldDungeonTicket = new SecValueInt32();
        // The three dungeon tickets start full at their Common maximums instead of at zero.
        mGoldDungeonTicket.Value = Common.GoldTicketMax;

        mTreasureDungeonTicket = new SecValueInt32();
        mTreasureDungeonTicket.Value = Common.TreasureTicketMax;

        mWorldDungeonTicket = new SecValueInt32();
        mWorldDungeonTicket.Value = Common.WorldTicketMax;

        sTotalPlayLongTime = new SecValueInt64();
        sTotalPlayLongTime.Value = 0;

        mMagicDungeonRewardGetTime = new SecValueInt64();
        mMagicDungeonRewardGetTime.Value = 0;

        sItemInventoryValue = new SecValueInt32();
        sItemInventoryValue.Value = 0;

        sRuneInventoryValue = new SecValueInt32();
        sRuneInventoryValue.Value = 0;

        sGuideMissionOrder = new SecValueInt32();
        sGuideMissionOrder.Value = 0;

        sGuideMissionNowValue = new SecValueInt32();
        sGuideMissionNowValue.Value = 0;

        sMagicStoneDaily30 = new SecValueInt32();
        sMagicStoneDaily30.Value = 0;

        sMagicStoneDaily150 = new SecValueInt32();
        sMagicStoneDaily150.Value = 0;

        sDailyHammer4 = new SecValueInt32();
        sDailyHammer4.Value = 0;

        sDailyHammer5 = new SecValueInt32();
        sDailyHammer5.Value = 0;

        sDailyHammer6 = new SecValueInt32();
        sDailyHammer6.Value = 0;

        sMagicPowderPoint = new SecValueInt32();
        sMagicPowderPoint.Value = 0;

        sGambleNormal = new SecValueInt32();
        sGambleNormal.Value = 0;

        sGambleBest = new SecValueInt32();
        sGambleBest.Value = 0;

        // Creates six separate gamble counters, each starting at zero.
        sGambleDefines = new SecValueInt32[6];
        for(int i = 0; i < sGambleDefines.Length; i++)
        {
            sGambleDefines[i] = new SecValueInt32();
            sGambleDefines[i].Value = 0;
        }

        sAutoRepairTicket = new SecValueInt32();
        sAutoRepairTicket.Value = 0;

        sRefundGold = new SecValueInt32();
        sRefundGold.Value = 0;

        sRefundMagicStone = new SecValueInt32();
        sRefundMagicStone.Value = 0;

        sRefundMagicPowder = new SecValueInt32();
        sRefundMagicPowder.Value = 0;

        sGiftMagicStoneTimeBackup = new SecValueInt64();
        sGiftMagicStoneTimeBackup.Value = 0;

        // Creates one buff accumulation counter per dungeon type below DungeonType.Count, the same
        // range the buff dictionary in Awake uses.
        sBuffAccCount = new SecValueInt32[(int)HDDefine.DungeonType.Count];
        for(int i = 0; i < sBuffAccCount.Length; i++)
        {
            sBuffAccCount[i] = new SecValueInt32();
            sBuffAccCount[i].Value = 0;
        }

        // Creates seven tier backups, each starting at zero.
        sGradeTierBackup = new SecValueInt32[7];
        for (int i = 0; i < sGradeTierBackup.Length; i++)
        {
            sGradeTierBackup[i] = new SecValueInt32();
            sGradeTierBackup[i].Value = 0;
        }

        // From here through the hammer and rune gamble counters, the wrappers are created with no
        // explicit Value, so they keep whatever the SecValue constructor sets.
        sMacroCheckCount = new SecValueInt32();
        sActionCount = new SecValueInt32();
        sAbusingCount = new SecValueInt32();

        sGetTotalMagicStone = new SecValueInt64();
        sUseTotalMagicStone = new SecValueInt64();
        sBuyTotalMagicStone = new SecValueInt64();

        sReinforceHammer3 = new SecValueInt32();
        sReinforceHammer4 = new SecValueInt32();
        sReinforceHammer5 = new SecValueInt32();
        sReinforceHammer6 = new SecValueInt32();

        sNormalRuneGamble = new SecValueInt32();
        sBestRuneGamble = new SecValueInt32();

        // Each of these three arrays has three elements, and every element gets its own wrapper so
        // none is null.
        sWorldTotalStarCount = new SecValueInt32[3];
        sDragonsNowHp = new SecValueInt64[3];
        sDragonsMaxHp = new SecValueInt64[3];
        
        for(int i = 0; i < 3; i++)
        {
            sWorldTotalStarCount[i] = new SecValueInt32();
            sDragonsNowHp[i] = new SecValueInt64();
            sDragonsMaxHp[i] = new SecValueInt64();
        }

        // Adds a stone counter and a powder counter for attribute types 0 through 6, both at zero;
        // Add throws on a duplicate key, so this method must not run twice on the same
        // dictionaries.
        for (int i = 0; i < 7; i++)
        {
            vAttributeStone.Add((HDDefine.AttributeType)i, new SecValueInt32());
            vAttributeStone[(HDDefine.AttributeType)i].Value = 0;

            vAttributePowder.Add((HDDefine.AttributeType)i, new SecValueInt32());
            vAttributePowder[(HDDefine.AttributeType)i].Value = 0;
        }


        // The item management flags are wrappers with no explicit value set here.
        ItemManageGoldSwordFlag = new SecValueInt32();
        ItemManageAttributeFlag = new SecValueInt32();
        
        ItemManageGoldSword2Flag = new SecValueInt32();
        ItemManageGoldSword3Flag = new SecValueInt32();

        ItemManageAttribute2Flag = new SecValueInt32();
        ItemManageAttribute3Flag = new SecValueInt32();

        ItemManageStar1Flag = new SecValueInt32();
        ItemManageStar2Flag = new SecValueInt32();
        ItemManageStar3Flag = new SecValueInt32();

        ItemManageRemainingLongTime = new SecValueInt64();
        
        // The four gamble costs come from Common.GambleCost indexes 0 to 3 in this order: normal,
        // best, best x10 and powder.
        GambleNormalCost = new SecValueInt32();
        GambleNormalCost.Value = Common.GambleCost[0];

        GambleBestCost = new SecValueInt32();
        GambleBestCost.Value = Common.GambleCost[1];

        GambleBestX10Cost = new SecValueInt32();
        GambleBestX10Cost.Value = Common.GambleCost[2];

        GamblePowderCost = new SecValueInt32();
        GamblePowderCost.Value = Common.GambleCost[3];

        // The discount values are copied from Common into secured float wrappers.
        NormalGambleDiscount = new SecValueFloat();
        NormalGambleDiscount.Value = Common.NormalGambleDiscount;

        BestGambleDiscount = new SecValueFloat();
        BestGambleDiscount.Value = Common.BestGambleDiscount;

        spCount = new SecValueInt32();
        spCount.Value = 0;

        ijCount = new SecValueInt32();
        ijCount.Value = 0;

        pcCount = new SecValueInt32();
        pcCount.Value = 0;

        // The rune gamble costs are copied from their Common constants.
        sRuneGambleNormalCost = new SecValueInt32();
        sRuneGambleNormalCost.Value = Common.RuneNormalGambleCost;

        sRuneGambleBestCost = new SecValueInt32();
        sRuneGambleBestCost.Value = Common.RuneBestGambleCost;

    }

    #endregion

    #region UI Resfresh

    /// <summary>
    /// Does nothing while GM is null, so a gold change made before GM exists updates the balance
    /// but not the label.
    /// </summary>
    public void RefreshGoldUI()
    {
        if (GM != null)
        {
            // Formats the current gold balance with Common.numberFormat.
            GM.GoldLabel.text = string.Format(Common.numberFormat, sGold.Value);
        }
    }

    public void RefreshMagicStoneUI()
    {
        // Uses the same null guard and number format as the gold label, applied to the magic stone
        // balance.
        if(GM != null)
        {
            GM.CashLabel.text = string.Format(Common.numberFormat, sCash.Value);
        }
    }

    #endregion

    #region Player Fund Use Logic 
    /// <summary>
    /// Adds the amount without any balance check and then refreshes the gold label.
    /// </summary>
    public void addGold(long gold)
    {
        sGold.Value += gold;
        RefreshGoldUI();
    }

    /// <summary>
    /// Spends only when the balance covers the cost: with 100 gold, a cost of 100 returns true and
    /// leaves 0, while a cost of 101 returns false and leaves the balance and the label unchanged.
    /// </summary>
    public bool useGold(long gold)
    {
        if (sGold.Value >= gold)
        {
            sGold.Value -= gold;
            RefreshGoldUI();
            return true;
        }
        return false;
    }

    public void addCash(int cash)
    {
        
        // Each gain is also added to the lifetime total of magic stones received.
        sCash.Value += cash;
        sGetTotalMagicStone.Value += cash;
        RefreshMagicStoneUI();
    }

    /// <summary>
    /// Return UseCash Success or Failure
    /// </summary>
    /// <param name="cash"></param>
    /// <returns></returns>
    public bool useCash(int cash)
    {
        // On success the amount is also added to the lifetime total of magic stones used; on
        // failure no value changes and the label is not refreshed.
        if (sCash.Value >= cash)
        {
            sCash.Value -= cash;
            sUseTotalMagicStone.Value += cash;
            RefreshMagicStoneUI();
            return true;
        }
        return false;
    }

    public void addVillagePoint(int point)
    {
        // The achievement progress is recorded before the balance grows, and the hero house notice
        // is refreshed only when OpenHeroRefresh returns true.
        AddAchievementCount(HDDefine.AchievementType.VillagePoint, point);
        sVillagePoint.Value += point;
        if(OpenHeroRefresh())
        {
            TownMenuNotiRefresh(HDDefine.TotalBuildingType.HeroHouse, false, false);
        }
    }

    /// <summary>
    /// Rebirth and powder points have no label, so these helpers change the balance without any UI
    /// refresh.
    /// </summary>
    public void addRebirthPoint(int point)
    {
        sRebirthPoint.Value += point;
    }

    public bool useRebirthPoint(int point)
    {
        // Uses the same rule as useGold: with 10 points, a cost of 10 succeeds and leaves 0, while
        // a cost of 11 fails and changes nothing.
        if (sRebirthPoint.Value >= point)
        {
            sRebirthPoint.Value -= point;
            return true;
        }

        return false;
    }

    public void addMagicPowderPoint(int point)
    {
        sMagicPowderPoint.Value += point;
    }

    public bool useMagicPowderPoint(int point)
    {
        // Powder is spent only when the balance is at least the requested amount, and the method
        // returns false otherwise.
        if (sMagicPowderPoint.Value >= point)
        {
            sMagicPowderPoint.Value -= point;
            return true;
        }
        return false;
    }

    #endregion

    public void InventoryInitailize()
    {
    }
}
