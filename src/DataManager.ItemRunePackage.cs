using System.Collections.Generic;
using UnityEngine;
using HDDefine;
using HDStruct;
using HDPopup;
using HDTextLanguage;
using JallaRo;

public partial class DataManager : MonoBehaviour
{
    // Item slots every player has; sItemInventoryValue holds the slots bought on top of them.
    public const int ItemInventoryBaseCount = 50;

    // Hero jobs of a bought hero package are kept at this reinforce at least.
    const int PackageHeroJobReinforce = 4;

    // Daily mission targets in DailyMissionType order. NormalDungeon is a floor of NormalDungeon1
    // to reach; the others are counts.
    static readonly int[] DailyMissionConditions = { 300, 10, 100, 5 };


    #region Item
    /// <summary>
    /// The stored weapon with this UniversalIndex, or null when there is none (-1 included).
    /// </summary>
    public UniversalObject GetInventoryItem(int index)
    {
        for (int i = 0; i < vItemList.Count; i++)
        {
            if (vItemList[i].UniversalIndex == index)
            {
                return vItemList[i];
            }
        }
        return null;
    }

    public void AddItem(UniversalObject uo)
    {
        vItemList.Add(uo);
        AddAchievementCount(AchievementType.ItemGet, 1);
    }

    /// <summary>
    /// Takes the weapon out of the inventory and out of every party slot that held it. The object
    /// itself stays readable for the caller.
    /// </summary>
    public void DeleteItem(int index)
    {
        UniversalObject uo = GetInventoryItem(index);
        if (uo == null)
        {
            return;
        }
        vItemList.Remove(uo);

        foreach (DungeonData data in vDungeonDataList.Values)
        {
            for (int j = 0; j < data.mUseEquipIndex.Length; j++)
            {
                if (data.mUseEquipIndex[j] == index)
                {
                    data.mUseEquipIndex[j] = -1;
                }
            }
        }
    }

    /// <summary>
    /// Marks each weapon in use when a dungeon party holds it, and rebuilds the inventory view:
    /// higher grades first, then in the order they were got.
    /// </summary>
    public void SynchronizationItem()
    {
        HashSet<int> useIndexs = new HashSet<int>();
        foreach (DungeonData data in vDungeonDataList.Values)
        {
            for (int j = 0; j < data.mUseEquipIndex.Length; j++)
            {
                if (data.mUseEquipIndex[j] != -1)
                {
                    useIndexs.Add(data.mUseEquipIndex[j]);
                }
            }
        }

        vInventoryItemList.Clear();
        for (int i = 0; i < vItemList.Count; i++)
        {
            vItemList[i].stat.mUseFlag = useIndexs.Contains(vItemList[i].UniversalIndex);
            vInventoryItemList.Add(vItemList[i]);
        }
        vInventoryItemList.Sort((a, b) => a.stat.sGrade.Value != b.stat.sGrade.Value ? b.stat.sGrade.Value.CompareTo(a.stat.sGrade.Value) : a.UniversalIndex.CompareTo(b.UniversalIndex));
    }

    /// <summary>
    /// Repairs copies after a load: the counter is moved past every stored index, a weapon whose
    /// index repeats gets a new one, and a weapon held by a second party slot leaves that slot.
    /// The item list keeps its length and order, which the later sections of the save rely on.
    /// </summary>
    public void ItemCopyCheck()
    {
        for (int i = 0; i < vItemList.Count; i++)
        {
            if (vItemList[i].UniversalIndex >= mUniqueItemIndex)
            {
                mUniqueItemIndex = vItemList[i].UniversalIndex + 1;
            }
        }

        HashSet<int> itemIndexs = new HashSet<int>();
        for (int i = 0; i < vItemList.Count; i++)
        {
            if (!itemIndexs.Add(vItemList[i].UniversalIndex))
            {
                vItemList[i].UniversalIndex = mUniqueItemIndex;
                mUniqueItemIndex++;
                itemIndexs.Add(vItemList[i].UniversalIndex);
            }
        }

        HashSet<int> equipIndexs = new HashSet<int>();
        for (int i = 0; i < vDungeonDataList.Count; i++)
        {
            DungeonData data = vDungeonDataList[(DungeonType)i];
            for (int j = 0; j < data.mUseEquipIndex.Length; j++)
            {
                if (data.mUseEquipIndex[j] != -1 && !equipIndexs.Add(data.mUseEquipIndex[j]))
                {
                    data.mUseEquipIndex[j] = -1;
                }
            }
        }
    }

    /// <summary>
    /// True, with a toast, when the inventory has no room for one more weapon besides count.
    /// </summary>
    public bool isInventoryFullAndAdvice(int count)
    {
        if (vItemList.Count + count < ItemInventoryBaseCount + sItemInventoryValue.Value)
        {
            return false;
        }
        PopupManager.instance.CreateToast(TextManager.instance.GetText("InventoryFullText"));
        return true;
    }

    /// <summary>
    /// Counts a legend weapon for the legend forge; other weapons are not in the forge list.
    /// </summary>
    public void LegendItemGet(int weaponIndex)
    {
        for (int i = 0; i < mLegendForgeInfoList.Count; i++)
        {
            if (mLegendForgeInfoList[i].nWeaponIndex == weaponIndex)
            {
                mLegendForgeInfoList[i].nGetCount++;
                SoundManager.instance.SoundPlay(eSound.LegendItemGet);
                return;
            }
        }
    }

    /// <summary>
    /// The stored counterpart of BuyNetworkItemCommonProcess: the same draw, but the weapon takes
    /// the next UniversalIndex, is stored and is counted against its group. Returns the index.
    /// </summary>
    private int BuyGambleCommonProcess(ItemGambleType gType, Grade grade)
    {
        UniversalObject uObject = BuyNetworkItemCommonProcess(gType, grade);
        int index = mUniqueItemIndex;
        uObject.UniversalIndex = index;
        mUniqueItemIndex++;
        AddItem(uObject);

        vWeaponUseInfo[mWeaponData.GetWeaponInfo(uObject.ItemInfoIndex).mGroup].nGetCount++;

        return index;
    }

    /// <summary>
    /// A boss floor cleared drops a weapon of a grade rolled from the floor's drop odds, two with
    /// the double item buff, unless the inventory is full. The dungeon shows the weapon.
    /// </summary>
    public void BossDropItem(DungeonType dType, int floor, GetItemObject getItemObject)
    {
        int dropCount = 1;
        if (vBuffData.ContainsKey(dType) && vBuffData[dType][BuffType.DoubleItem].longTime > 0)
        {
            dropCount = 2;
        }

        for (int i = 0; i < dropCount; i++)
        {
            if (isInventoryFullAndAdvice(0))
            {
                break;
            }
            Grade grade = (Grade)GetGambleIndex(GetItemDropPercentFromFloor(dType, floor));
            UniversalObject uo = GetInventoryItem(BuyItemSelectGrade(grade));

            SoundManager.instance.SoundPlay(eSound.ItemGet);
            if (getItemObject != null)
            {
                getItemObject.Setting(uo);
            }
        }

        SynchronizationItem();
        if (GM != null)
        {
            GM.InventoryRefresh();
        }
    }
    #endregion

    #region Village
    /// <summary>
    /// True when a hero not opened yet (level 0) has its village point reached.
    /// </summary>
    public bool OpenHeroRefresh()
    {
        for (int i = 0; i < vHeroList.Count; i++)
        {
            if (vHeroList[i].nLevel == 0 && sVillagePoint.Value >= mVillageHeroData.GetData((DungeonType)(i / 5), i % 5).nOpenVillagePoint)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Shows a building's mark in the town quick menu when it can level up (and, for the hero
    /// house, when a hero can be opened). bSoundFlag plays the construction sound and bSaveFlag
    /// saves, as a finished construction does.
    /// </summary>
    public void TownMenuNotiRefresh(TotalBuildingType type, bool bSoundFlag = true, bool bSaveFlag = true)
    {
        int index = (int)type;
        if (index < vVillageDataList.Count)
        {
            VillageInfo info = vVillageDataList[(BuildingType)index];
            bool noti = !info.BuildingFlag && info.mNowExp >= info.mExp;
            if ((BuildingType)index == BuildingType.HeroHouse && OpenHeroRefresh())
            {
                noti = true;
            }
            if (GM != null && index < GM.TownQuickMenuNotiObjects.Length)
            {
                GM.TownQuickMenuNotiObjects[index].gameObject.SetActive(noti);
            }
        }

        if (bSoundFlag)
        {
            SoundManager.instance.SoundPlay(eSound.ConstructureComplete);
        }
        if (bSaveFlag)
        {
            SaveDataFile();
        }
    }
    #endregion

    #region Daily Mission
    /// <summary>
    /// Starts a new day: one mission per DailyMissionType with nothing done, and the floor
    /// mission tracked again.
    /// </summary>
    public void DailyMissionInit()
    {
        vDailyMissionInfoList = new List<DailyMissionInfo>();
        foreach (DailyMissionType type in System.Enum.GetValues(typeof(DailyMissionType)))
        {
            DailyMissionInfo info = new DailyMissionInfo();
            info.eType = type;
            info.nCompleteCount = 0;
            info.nCompleteCondition = (int)type < DailyMissionConditions.Length ? DailyMissionConditions[(int)type] : 1;
            info.bGetFlag = false;
            vDailyMissionInfoList.Add(info);
        }

        mDailyMissionClearCount = 0;
        mDialyMissionTotalGetRewardFlag = false;
        mDailyMissionStageUpFlag = true;
        mDailyMissionDate = HDTime.Time;
    }

    /// <summary>
    /// NormalDungeon takes the floor reached; the other types add value. A new day resets the
    /// missions first. A mission reaching its target counts as cleared for the day and in total.
    /// </summary>
    public void addDailyMission(DailyMissionType type, int value)
    {
        if (mDailyMissionDate.Date != HDTime.Time.Date)
        {
            DailyMissionInit();
        }

        DailyMissionInfo info = vDailyMissionInfoList[(int)type];
        if (info.nCompleteCount >= info.nCompleteCondition)
        {
            return;
        }

        if (type == DailyMissionType.NormalDungeon)
        {
            if (value > info.nCompleteCount)
            {
                info.nCompleteCount = value;
            }
        }
        else
        {
            info.nCompleteCount += value;
        }

        if (info.nCompleteCount >= info.nCompleteCondition)
        {
            info.nCompleteCount = info.nCompleteCondition;
            mDailyMissionClearCount++;
            mDailyMissionTotalClearCount++;
            if (type == DailyMissionType.NormalDungeon)
            {
                mDailyMissionStageUpFlag = false;
            }
        }
    }
    #endregion

    #region Rune
    /// <summary>
    /// UpgradeCoolTime is the end of the upgrade in DateTime ticks; the float cooldown gets the
    /// seconds left, and the rune joins the cooldown list once.
    /// </summary>
    public void RuneCoolTimeStart(RuneItem info)
    {
        info.bUpgradeFlag = true;
        float remain = (float)(new System.DateTime(info.UpgradeCoolTime) - HDTime.Time).TotalSeconds;
        info.UpgradeFloatCoolTime = remain > 0 ? remain : 0;

        if (!vRuneCoolTimeList.Contains(info))
        {
            vRuneCoolTimeList.Add(info);
        }
    }

    /// <summary>
    /// Sprite names per rune shape and reinforce, made once and kept in vRuneNameList.
    /// Triangle at reinforce 2 is "ui_rune1_2".
    /// </summary>
    public string GetRuneSpriteName(RuneType type, int reinforce)
    {
        if (!vRuneNameList.ContainsKey(type))
        {
            vRuneNameList.Add(type, new List<string>());
        }
        List<string> names = vRuneNameList[type];
        while (names.Count <= reinforce)
        {
            names.Add(string.Format("ui_rune{0}_{1}", (int)type + 1, names.Count));
        }
        return names[reinforce];
    }
    #endregion

    #region Package
    /// <summary>
    /// Pays out each bought floor reward whose floor is reached. eConditionType is the normal
    /// dungeon (in DungeonType order) whose floor counts. A paid reward leaves the list.
    /// </summary>
    public void PackageConditionCheck()
    {
        for (int i = vPackageConditionList.Count - 1; i >= 0; i--)
        {
            PackageConditionProduct product = vPackageConditionList[i];
            DungeonType dType = (DungeonType)(int)product.eConditionType;
            if (!vDungeonDataList.ContainsKey(dType))
            {
                continue;
            }
            int floor = System.Math.Max(vDungeonDataList[dType].sDungeonLevel.Value, vDungeonDataList[dType].sDungeonBestLevel.Value);
            if (floor < product.nConditionValue)
            {
                continue;
            }

            switch (product.eRewardType)
            {
                case RewardType.Gold:
                    addGold(product.nRewardCount);
                    break;
                case RewardType.Cash:
                    addCash(product.nRewardCount);
                    break;
                case RewardType.NormalGambleTicket:
                    addGambleTicket(ItemGambleType.Normal, product.nRewardCount);
                    break;
                case RewardType.BestGambleTicket:
                    addGambleTicket(ItemGambleType.Best, product.nRewardCount);
                    break;
                default:
                    // The attribute stone rewards follow AttributeType order from Fire.
                    if (product.eRewardType >= RewardType.FireAttributeStone && product.eRewardType <= RewardType.NeutralAttributeStone)
                    {
                        addAttributeGoods(AttributeGoodsType.Stone, (AttributeType)(product.eRewardType - RewardType.FireAttributeStone), product.nRewardCount);
                    }
                    break;
            }
            vPackageConditionList.RemoveAt(i);
            PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("PackageConditionRewardText"), product.nConditionValue));
        }
    }
    #endregion

    #region Review
    public void startReview()
    {
        if (PopupManager.instance.GetPopup<SelectPopup>(PopupType.SelectPopup) != null)
        {
            return;
        }
        SelectPopup popup = PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
        popup.Setting(TextManager.instance.GetText("ReviewTitleText"), TextManager.instance.GetText("ReviewCommentText"), false, ReviewYes, null, false);
    }

    void ReviewYes()
    {
        mReviewFlag = true;
        PopupManager.instance.CloseSelectPopup(PopupType.SelectPopup);
        Application.OpenURL("market://details?id=com.syvezo1853.stealerd");
    }
    #endregion

    #region Reset
    /// <summary>
    /// Empties what the next LocalDataInitialize and ReadDataFile would otherwise add twice, and
    /// the scene's dungeons, so the title can read the data again on this same manager. The save
    /// flags stay as the caller set them.
    /// </summary>
    public void DataReset()
    {
        vItemList.Clear();
        vInventoryItemList.Clear();
        vRuneItemList.Clear();
        vRuneInventoryItemList.Clear();
        vRuneCoolTimeList.Clear();
        vWeaponUseInfo.Clear();
        mGamble10UOList.Clear();
        vNotiPoolList.Clear();

        mDungeonObjectList.Clear();
        mDungeonCount = 0;
        mTownView = false;
        mWorldMapView = false;
        LoadDataFileCompleteFlag = false;
    }

    /// <summary>
    /// Runs inside ReadDataFile once the bought hero packages are read: their jobs stay opened and
    /// reinforced as the package gave them, even from a save of an older version.
    /// </summary>
    public void VersionUpInitailize()
    {
        for (int i = 0; i < vPackageHeroBuyBackupList.Count; i++)
        {
            int job = vPackageHeroBuyBackupList[i];
            if (job <= 0 || job >= vHeroJobList.Count)
            {
                continue;
            }
            vHeroJobList[job].bIsOpened = true;
            if (vHeroJobList[job].nReinforce < PackageHeroJobReinforce)
            {
                vHeroJobList[job].nReinforce = PackageHeroJobReinforce;
            }
            JobAbilityRefresh(job);
        }
    }
    #endregion
}
