/*
 * Runs a range of game actions on the shared DataManager state: item combination, skill rolls on
 * items, attribute goods, dungeon tickets, the special dungeon view and village buildings. Most
 * methods read or change dictionaries keyed by enum values (attribute goods, dungeon objects,
 * village and ability data) and then push the change to the GM view objects or UI refreshes.
 * Ticket methods share each dungeon's count, charge flag and countdown timer, and MinusTicketTime
 * calls back into AddTicket for the extra ticket. A finished building runs BuildAbilityRefresh,
 * then BuildingInfoRefresh, then UpgradeTownStructure, and that last call feeds village points and
 * SettingTownStructure.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using System.Text;
using LitJson;
using HDTextLanguage;
using HDPopup;
using HDDefine;
using HDStruct;
using HDSimpleAngryBoy;
using HDDungeon;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

public partial class DataManager : MonoBehaviour
{
    #region 인스턴스 함수

    /// <summary>
    /// 장비 조합
    /// </summary>
    public int CombinationProcess(int item1Index, int item2Index)
    {
        // Reads the first item before the deletes below, so its grade and stat object are still at
        // hand for the new item's grade and the forge experience.
        UniversalObject mUO = GetInventoryItem(item1Index);
        // grade is one above the stored sGrade. Other methods map sGrade to the Grade enum as
        // sGrade - 1, so (Grade)(grade - 1) is one step higher. For example, sGrade 3 gives
        // (Grade)3, where the others would use (Grade)2.
        int grade = mUO.stat.sGrade.Value + 1;

        DeleteItem(item1Index);
        DeleteItem(item2Index);

        int index = 0;
        // The Tutorial gamble type is used only while none of these hold: tutorial completed, best
        // level of the first normal dungeon at 2 or more, or mUniqueItemIndex above 5.
        if (mTutorialCompleteFlag || vDungeonDataList[DungeonType.NormalDungeon1].sDungeonBestLevel.Value >= 2 || mUniqueItemIndex > 5) //1-1 Best Level >= 2이면 튜토리얼 조합 끝.
        {
            index = BuyItem(ItemGambleType.Mix, (Grade)(grade - 1));
        }
        else
        {
            index = BuyItem(ItemGambleType.Tutorial, (Grade)(grade - 1));
        }

        // Forge experience scales with the consumed item's stored grade. With sGrade 3 it is three
        // times WeaponCombinationPerExp.
        BuidingExpUp(BuildingType.ForgeHouse, Common.WeaponCombinationPerExp * mUO.stat.sGrade.Value);
        AddGuideCount(GuideMissionType.ItemCombination);
        instance.addDailyMission(DailyMissionType.Mix, 1);
        AddAchievementCount(AchievementType.ItemCombination, 1);

        // Item sync and the inventory redraw come after all counters, so the view shows the two
        // deleted items and the new one together.
        SynchronizationItem();
        GM.InventoryRefresh();

        return index;
    }

    /// <summary>
    /// Posts a chat message only for a Star6 weapon and only when chat is available. Any other
    /// grade does nothing.
    /// </summary>
    public void SendNotiMessage(int index)
    {
        WeaponInfo mWI = mWeaponData.GetWeaponInfo(index);
        if (mWI.mGrade == Grade.Star6 && HDChat.instance.CanChat())
        {
            // Builds a JSON object with name, type and index properties, written with LitJson into
            // a string.
            StringBuilder stringBuilder = new StringBuilder();
            JsonWriter writer = new JsonWriter(stringBuilder);
            writer.WriteObjectStart();
            writer.WritePropertyName("name");
            writer.Write(instance.mNickName);
            writer.WritePropertyName("type");
            writer.Write(0);
            writer.WritePropertyName("index");
            writer.Write(mWI.mIndex);
            writer.WriteObjectEnd();
            HDChat.instance.Send(stringBuilder.ToString());
        }
    }
    #endregion

    /// <summary>
    /// flag turns the touch-blocking object on or off. The indicator background is shown only when
    /// both flag and IndecatorFlag are true, and is hidden whenever blocking is turned off.
    /// Blocking without the indicator leaves the indicator as it was.
    /// </summary>
    public void TouchBlock(bool flag, bool IndecatorFlag = false)
    {
        mTouchBlockFlag = flag;

        HDSceneManager.instance.TouchBlockingObject.SetActive(flag);
        if (IndecatorFlag && flag)
        {
            HDSceneManager.instance.IndicatorBackground.SetActive(true);
        }

        if (!flag)
        {
            HDSceneManager.instance.IndicatorBackground.SetActive(false);
        }
    }

    #region 재화 및 어트리뷰트 함수

    /// <summary>
    /// Any goodsType other than Stone goes to powder. value is added without checks.
    /// </summary>
    public void addAttributeGoodsFromField(AttributeGoodsType goodsType, AttributeType aType, int value)
    {
        if (goodsType == AttributeGoodsType.Stone)
        {
            vAttributeStone[aType].Value += value;
        }
        else
        {
            vAttributePowder[aType].Value += value;
        }
    }

    /// <summary>
    /// Follows the same Stone or powder rule as addAttributeGoodsFromField.
    /// </summary>
    public void addAttributeGoods(AttributeGoodsType goodsType, AttributeType aType, int value)
    {
        if (goodsType == AttributeGoodsType.Stone)
        {
            vAttributeStone[aType].Value += value;
        }
        else
        {

            vAttributePowder[aType].Value += value;

        }
    }

    /// <summary>
    /// Subtracts only when the balance covers value. It returns true on success. If the balance is
    /// short, it returns false and nothing changes.
    /// </summary>
    public bool useAttributeGoods(AttributeGoodsType goodsType, AttributeType aType, int value)
    {
        if (goodsType == AttributeGoodsType.Stone)
        {
            if (vAttributeStone[aType].Value >= value)
            {
                vAttributeStone[aType].Value -= value;

                return true;
            }
        }
        else
        {
            if (vAttributePowder[aType].Value >= value)
            {
                vAttributePowder[aType].Value -= value;

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Any goodsType other than Stone reads the powder balance.
    /// </summary>
    public int getAttributeGoods(AttributeGoodsType goodsType, AttributeType aType)
    {
        if (goodsType == AttributeGoodsType.Stone)
        {
            return vAttributeStone[aType].Value;
        }
        else
        {
            return vAttributePowder[aType].Value;
        }
    }

    /// <summary>
    /// Spine skeleton assets are loaded once per name and kept in vSpineData. Later calls return
    /// the cached entry without touching Resources.
    /// </summary>
    public SkeletonDataAsset GetSkeletonDataAsset(string dataName)
    {
        if (vSpineData.ContainsKey(dataName))
        {
            return vSpineData[dataName];
        }
        else
        {
            // Builds the Resources path "Spine/Monster/<dataName>_SkeletonData".
            StringBuilder sb = new StringBuilder();
            sb.Append("Spine/Monster/");
            sb.Append(dataName);
            sb.Append("_SkeletonData");
            vSpineData.Add(dataName, (SkeletonDataAsset)Resources.Load(sb.ToString()));

            return vSpineData[dataName];
        }
    }

    /// <summary>
    /// Rerolls every skill slot of an inventory item, or of mUO when it is given. Slots below the
    /// item's grade get a new skill with level 1. Slot 0 always draws from the active list and the
    /// others from the passive list. Slots at or above the grade are cleared.
    /// </summary>
    public void SkillGamble(int itemIndex, UniversalObject mUO = null)
    {
        UniversalObject mItemObjectData = GetInventoryItem(itemIndex);
        if (mUO != null)
        {
            mItemObjectData = mUO;
        }

        // The tier is drawn with Unity's integer Random.Range, where the upper bound is excluded.
        // An item with sTier 3 rolls 0 to 2. Items with sTier 5 or more roll 0 to 4.
        int Tier = 0;
        if (mItemObjectData.stat.sTier.Value < 5)
        {
            Tier = UnityEngine.Random.Range(0, mItemObjectData.stat.sTier.Value);
        }
        else
        {
            Tier = UnityEngine.Random.Range(0, 5);
        }

        // Both skill lists are looked up with sGrade - 1 as the Grade enum value.
        List<SkillInfo> mListActiveSkillInfo = mSkillData.GetListData((Grade)(mItemObjectData.stat.sGrade.Value - 1), Tier, SkillUseType.Active);
        List<SkillInfo> mListPassiveSkillInfo = mSkillData.GetListData((Grade)(mItemObjectData.stat.sGrade.Value - 1), Tier, SkillUseType.Passive);

        for (int i = 0; i < mItemObjectData.vSkill.Count; i++)
        {
            if (i < mItemObjectData.stat.sGrade.Value)
            {
                // The initial value is replaced in both branches below.
                SkillInfo mSkillInfo = mListActiveSkillInfo[0];
                if (i == 0)
                {
                    mSkillInfo = mListActiveSkillInfo[UnityEngine.Random.Range(0, mListActiveSkillInfo.Count)];

                    // mAttributeSkillType is the active attack-up skill that matches the item's
                    // own attribute.
                    SkillType mAttributeSkillType = GetSkillTypeForAttribute(true, mItemObjectData.stat.mAttributeType);//아이템넣어서 속성타입 리턴

                    // A drawn skill is rerolled while all of these hold: it is a Self-target
                    // attribute attack-up between the Fire and Light entries of SkillType, it is
                    // not the item's matching one, and fewer than 10 rerolls have happened.
                    bool SkillLoop = true;
                    int SkillLoopCount = 0;
                    while (SkillLoop)
                    {
                        if (mSkillInfo.mSkillType >= (SkillType.Active_AttributeFireAttUp)
                            && mSkillInfo.mSkillType <= (SkillType.Active_AttributeLightAttUp)
                            && mSkillInfo.mSkillType != mAttributeSkillType
                            && mSkillInfo.mTargetType == SkillTargetType.Self
                            && SkillLoopCount < 10
                        )
                        {
                            mSkillInfo = mListActiveSkillInfo[UnityEngine.Random.Range(0, mListActiveSkillInfo.Count)];
                            SkillLoopCount++;
                        }
                        else
                        {
                            // After 10 rerolls, the list is searched for the matching attribute
                            // skill, and the last match wins. If the list has none, the tenth
                            // reroll stands.
                            if (SkillLoopCount >= 10)
                            {
                                for (int j = 0; j < mListActiveSkillInfo.Count; j++)
                                {
                                    if (mListActiveSkillInfo[j].mSkillType == mAttributeSkillType)
                                    {
                                        mSkillInfo = mListActiveSkillInfo[j];
                                    }
                                }
                            }
                            SkillLoop = false;
                        }
                    }
                }
                else
                {
                    // Non-zero slots use the same reroll rule as slot 0, but with the passive
                    // attribute skill range and the passive list.
                    mSkillInfo = mListPassiveSkillInfo[UnityEngine.Random.Range(0, mListPassiveSkillInfo.Count)];

                    SkillType mAttributeSkillType = GetSkillTypeForAttribute(false, mItemObjectData.stat.mAttributeType);//아이템넣어서 속성타입 리턴

                    bool SkillLoop = true;
                    int SkillLoopCount = 0;
                    while (SkillLoop)
                    {
                        if (mSkillInfo.mSkillType >= (SkillType.Passive_AttributeFireAttUp)
                            && mSkillInfo.mSkillType <= (SkillType.Passive_AttributeLightAttUp)
                            && mSkillInfo.mSkillType != mAttributeSkillType
                            && mSkillInfo.mTargetType == SkillTargetType.Self
                            && SkillLoopCount < 10
                        )
                        {
                            mSkillInfo = mListPassiveSkillInfo[UnityEngine.Random.Range(0, mListPassiveSkillInfo.Count)];
                            SkillLoopCount++;
                        }
                        else
                        {
                            if (SkillLoopCount >= 10)
                            {
                                for (int j = 0; j < mListPassiveSkillInfo.Count; j++)
                                {
                                    if (mListPassiveSkillInfo[j].mSkillType == mAttributeSkillType)
                                    {
                                        mSkillInfo = mListPassiveSkillInfo[j];
                                    }
                                }
                            }
                            SkillLoop = false;
                        }
                    }
                }

                // Weapon skills from Weapon_FireAddCriticalRate to Weapon_LightAddBurn roll an
                // integer ability between the rounded min and max, with max excluded. Every other
                // skill uses the float Random.Range, where max is included.
                if (mSkillInfo.mSkillType >= SkillType.Weapon_FireAddCriticalRate && mSkillInfo.mSkillType <= SkillType.Weapon_LightAddBurn)
                {
                    mItemObjectData.vSkill[i].mAbility = UnityEngine.Random.Range(Mathf.RoundToInt(mSkillInfo.mAbilityPercent.Min), Mathf.RoundToInt(mSkillInfo.mAbilityPercent.Max));
                }
                else
                {
                    mItemObjectData.vSkill[i].mAbility = UnityEngine.Random.Range(mSkillInfo.mAbilityPercent.Min, mSkillInfo.mAbilityPercent.Max);
                }

                // nSkillIndex stores the skill's mOrder, not its position in the drawn list.
                mItemObjectData.vSkill[i].nSkillIndex = mSkillInfo.mOrder;
                mItemObjectData.vSkill[i].mSkillInfo = mSkillInfo;
                mItemObjectData.vSkill[i].mLevel = 1;
            }
            else
            {
                // A slot beyond the item's grade is marked empty with index -1 and zero ability
                // and level.
                mItemObjectData.vSkill[i].nSkillIndex = -1;
                mItemObjectData.vSkill[i].mAbility = 0;
                mItemObjectData.vSkill[i].mLevel = 0;
            }
        }
    }

    /// <summary>
    /// Maps an item attribute to its attack-up skill type, active or passive. Attributes not listed
    /// fall back to the plain Active_AttUp or Passive_AttUp.
    /// </summary>
    private SkillType GetSkillTypeForAttribute(bool isActive, AttributeType aType)
    {
        if (isActive)
        {
            switch (aType)
            {
                case AttributeType.Fire: return SkillType.Active_AttributeFireAttUp;
                case AttributeType.Water: return SkillType.Active_AttributeWaterAttUp;
                case AttributeType.Thunder: return SkillType.Active_AttributeThunderAttUp;
                case AttributeType.Earth: return SkillType.Active_AttributeEarthAttUp;
                case AttributeType.Dark: return SkillType.Active_AttributeDarkAttUp;
                case AttributeType.Light: return SkillType.Active_AttributeLightAttUp;
                case AttributeType.Neutral: return SkillType.Active_AttributeNeutralAttUp;
                default: return SkillType.Active_AttUp;
            }
        }
        else
        {
            switch (aType)
            {
                case AttributeType.Fire: return SkillType.Passive_AttributeFireAttUp;
                case AttributeType.Water: return SkillType.Passive_AttributeWaterAttUp;
                case AttributeType.Thunder: return SkillType.Passive_AttributeThunderAttUp;
                case AttributeType.Earth: return SkillType.Passive_AttributeEarthAttUp;
                case AttributeType.Dark: return SkillType.Passive_AttributeDarkAttUp;
                case AttributeType.Light: return SkillType.Passive_AttributeLightAttUp;
                case AttributeType.Neutral: return SkillType.Passive_AttributeNeutralAttUp;
                default: return SkillType.Passive_AttUp;
            }
        }
    }

    /// <summary>
    /// Rerolls only the slot at skillOrder. It uses the same tier draw, the same grade-to-list
    /// mapping and the same attribute reroll rule as SkillGamble. skillOrder 0 draws an active
    /// skill, and any other value draws a passive one.
    /// </summary>
    public void SkillSelectGamble(UniversalObject uo, int skillOrder)
    {
        int Tier = 0;
        if (uo.stat.sTier.Value < 5)
        {
            Tier = UnityEngine.Random.Range(0, uo.stat.sTier.Value);
        }
        else
        {
            Tier = UnityEngine.Random.Range(0, 5);
        }
        List<SkillInfo> mListActiveSkillInfo = mSkillData.GetListData((Grade)(uo.stat.sGrade.Value - 1), Tier, SkillUseType.Active);
        List<SkillInfo> mListPassiveSkillInfo = mSkillData.GetListData((Grade)(uo.stat.sGrade.Value - 1), Tier, SkillUseType.Passive);

        SkillInfo mSkillInfo;
        if (skillOrder == 0)
        {
            mSkillInfo = mListActiveSkillInfo[UnityEngine.Random.Range(0, mListActiveSkillInfo.Count)];
            SkillType mAttributeSkillType = GetSkillTypeForAttribute(true, uo.stat.mAttributeType);//아이템넣어서 속성타입 리턴
            bool SkillLoop = true;
            int SkillLoopCount = 0;
            while (SkillLoop)
            {
                if (mSkillInfo.mSkillType >= (SkillType.Active_AttributeFireAttUp)
                    && mSkillInfo.mSkillType <= (SkillType.Active_AttributeLightAttUp)
                    && mSkillInfo.mSkillType != mAttributeSkillType
                    && mSkillInfo.mTargetType == SkillTargetType.Self
                    && SkillLoopCount < 10
                )
                {
                    mSkillInfo = mListActiveSkillInfo[UnityEngine.Random.Range(0, mListActiveSkillInfo.Count)];
                    SkillLoopCount++;
                }
                else
                {
                    if (SkillLoopCount >= 10)
                    {
                        for (int j = 0; j < mListActiveSkillInfo.Count; j++)
                        {
                            if (mListActiveSkillInfo[j].mSkillType == mAttributeSkillType)
                            {
                                mSkillInfo = mListActiveSkillInfo[j];
                            }
                        }
                    }
                    SkillLoop = false;
                }
            }
        }
        else
        {
            mSkillInfo = mListPassiveSkillInfo[UnityEngine.Random.Range(0, mListPassiveSkillInfo.Count)];
            SkillType mAttributeSkillType = GetSkillTypeForAttribute(false, uo.stat.mAttributeType);//아이템넣어서 속성타입 리턴

            bool SkillLoop = true;
            int SkillLoopCount = 0;
            while (SkillLoop)
            {
                if (mSkillInfo.mSkillType >= (SkillType.Passive_AttributeFireAttUp)
                    && mSkillInfo.mSkillType <= (SkillType.Passive_AttributeLightAttUp)
                    && mSkillInfo.mSkillType != mAttributeSkillType
                    && mSkillInfo.mTargetType == SkillTargetType.Self
                    && SkillLoopCount < 10
                )
                {
                    mSkillInfo = mListPassiveSkillInfo[UnityEngine.Random.Range(0, mListPassiveSkillInfo.Count)];
                    SkillLoopCount++;
                }
                else
                {
                    if (SkillLoopCount >= 10)
                    {
                        for (int j = 0; j < mListPassiveSkillInfo.Count; j++)
                        {
                            if (mListPassiveSkillInfo[j].mSkillType == mAttributeSkillType)
                            {
                                mSkillInfo = mListPassiveSkillInfo[j];
                            }
                        }
                    }
                    SkillLoop = false;
                }
            }
        }

        // The ability roll follows the same weapon-skill rule as SkillGamble.
        if (mSkillInfo.mSkillType >= SkillType.Weapon_FireAddCriticalRate && mSkillInfo.mSkillType <= SkillType.Weapon_LightAddBurn)
        {
            uo.vSkill[skillOrder].mAbility = UnityEngine.Random.Range(Mathf.RoundToInt(mSkillInfo.mAbilityPercent.Min), Mathf.RoundToInt(mSkillInfo.mAbilityPercent.Max));
        }
        else
        {
            uo.vSkill[skillOrder].mAbility = UnityEngine.Random.Range(mSkillInfo.mAbilityPercent.Min, mSkillInfo.mAbilityPercent.Max);
        }

        // Unlike SkillGamble, this leaves the slot's mLevel unchanged.
        uo.vSkill[skillOrder].nSkillIndex = mSkillInfo.mOrder;
        uo.vSkill[skillOrder].mSkillInfo = mSkillInfo;
    }
    #endregion

    #region Ticket Func
    /// <summary>
    /// Removes tickets from the chosen dungeon. The charge flag stays true while the count is below
    /// that dungeon's max, so refilling starts again. Dungeon types not listed are ignored.
    /// </summary>
    public void UseTicket(int useCount, SelectDungeonType dungeonType)
    {
        switch (dungeonType)
        {
            case SelectDungeonType.SpecialDungeon:
                mSpecialTicket.Value -= useCount;
                SpecialTicketChargeFlag = (mSpecialTicket.Value < Common.SpecialTicketMax);
                break;

            case SelectDungeonType.GoldDungeon:
                mGoldDungeonTicket.Value -= useCount;
                GoldTicketChargeFlag = (mGoldDungeonTicket.Value < Common.GoldTicketMax);
                break;

            case SelectDungeonType.TreasureDungeon:
                mTreasureDungeonTicket.Value -= useCount;
                TreasureTicketChargeFlag = (mTreasureDungeonTicket.Value < Common.TreasureTicketMax);
                break;

            case SelectDungeonType.WorldDungeon:
                mWorldDungeonTicket.Value -= useCount;
                WorldTicketChargeFlag = (mWorldDungeonTicket.Value < Common.WorldTicketMax);
                break;
        }
    }

    /// <summary>
    /// Adds tickets and marks the ticket display for refresh. Once a dungeon is at or above its
    /// max, charging stops and its timer is reset to one full creation period.
    /// </summary>
    public void AddTicket(int addCount, SelectDungeonType dungeonType)
    {
        switch (dungeonType)
        {
            case SelectDungeonType.SpecialDungeon:
                mSpecialTicket.Value += addCount;
                SpecialTicketChargeFlag = (mSpecialTicket.Value < Common.SpecialTicketMax);
                TicketRefreshFlag = true;
                if (!SpecialTicketChargeFlag)
                    SpecialTicketTime = Common.SpecialTicketCreateTime;
                break;

            case SelectDungeonType.GoldDungeon:
                mGoldDungeonTicket.Value += addCount;
                GoldTicketChargeFlag = (mGoldDungeonTicket.Value < Common.GoldTicketMax);
                TicketRefreshFlag = true;
                if (!GoldTicketChargeFlag)
                    GoldTicketTime = Common.GoldTicketCreateTime;
                break;

            case SelectDungeonType.TreasureDungeon:
                mTreasureDungeonTicket.Value += addCount;
                TreasureTicketChargeFlag = (mTreasureDungeonTicket.Value < Common.TreasureTicketMax);
                TicketRefreshFlag = true;
                if (!TreasureTicketChargeFlag)
                    TreasureTicketTime = Common.TreasureTicketCreateTime;
                break;

            case SelectDungeonType.WorldDungeon:
                mWorldDungeonTicket.Value += addCount;
                WorldTicketChargeFlag = (mWorldDungeonTicket.Value < Common.WorldTicketMax);
                TicketRefreshFlag = true;
                if (!WorldTicketChargeFlag)
                    WorldTicketTime = Common.WorldTicketCreateTime;
                break;
        }
    }

    /// <summary>
    /// Turns elapsed time into regenerated tickets. Whole creation periods give addCount tickets,
    /// and the leftover time is taken off the running timer. Nothing happens when time is shorter
    /// than one period, and the timer is not touched either.
    /// </summary>
    public void MinusTicketTime(float time, SelectDungeonType dungeonType)
    {
        switch (dungeonType)
        {
            case SelectDungeonType.SpecialDungeon:
                // Worked example with a create time of 600, a max of 5, 1 ticket and a timer of
                // 200. A time of 1500 gives addCount 2 and remainTime 300. The count becomes 3.
                // Since 200 is not above 300, the leftover becomes 100 and one more ticket is
                // added, making 4. The timer becomes 500.
                int addCount = (int)(time / Common.SpecialTicketCreateTime);
                float remainTime = time % Common.SpecialTicketCreateTime;

                if (addCount > 0)
                {
                    //현재 차있을때 그냥 리턴.
                    if (mSpecialTicket.Value >= Common.SpecialTicketMax)
                    {
                        // Already at or above the max, no tickets are added and the count is not
                        // lowered. Only the charge flag is cleared.
                        SpecialTicketChargeFlag = false;
                    }
                    //현재 최대로 차는거
                    else if (mSpecialTicket.Value + addCount >= Common.SpecialTicketMax)
                    {
                        // If the added periods would reach the max, the count is clamped to max
                        // and the timer is reset to a full period.
                        TicketRefreshFlag = true;
                        SpecialTicketChargeFlag = false;
                        mSpecialTicket.Value = Common.SpecialTicketMax;
                        SpecialTicketTime = Common.SpecialTicketCreateTime;
                    }
                    else
                    {
                        mSpecialTicket.Value += addCount;
                        //현재 차있을때 그냥 차감.
                        if (SpecialTicketTime > remainTime)
                        {
                            // If the leftover is less than the time still remaining, only the
                            // timer moves on.
                            SpecialTicketTime -= remainTime;
                        }
                        //빼고 1개라도 차있을때.
                        else
                        {
                            remainTime -= SpecialTicketTime;
                            AddTicket(1, dungeonType);
                            // The overflow case adds one more ticket through AddTicket, which also
                            // resets the timer to the full period if that ticket reaches the cap;
                            // otherwise the leftover has already run into the new period, so the
                            // timer is a full period less the leftover.
                            SpecialTicketTime = (mSpecialTicket.Value < Common.SpecialTicketMax) ? Common.SpecialTicketCreateTime - remainTime : Common.SpecialTicketCreateTime;
                        }
                    }
                }
                break;

            case SelectDungeonType.GoldDungeon:
                // Gold tickets follow the same period and leftover arithmetic as special tickets,
                // using the gold constants.
                int addCount2 = (int)(time / Common.GoldTicketCreateTime);
                float remainTime2 = time % Common.GoldTicketCreateTime;

                if (addCount2 > 0)
                {
                    //현재 차있을때 그냥 리턴.
                    if (mGoldDungeonTicket.Value >= Common.GoldTicketMax)
                    {
                        // At or above the gold max, this branch clears the refresh flag instead of
                        // the charge flag.
                        TicketRefreshFlag = false;
                    }
                    //현재 최대로 차는거
                    else if (mGoldDungeonTicket.Value + addCount2 >= Common.GoldTicketMax)
                    {
                        TicketRefreshFlag = true;
                        GoldTicketChargeFlag = false;
                        mGoldDungeonTicket.Value = Common.GoldTicketMax;
                        GoldTicketTime = Common.GoldTicketCreateTime;
                    }
                    else
                    {
                        mGoldDungeonTicket.Value += addCount2;
                        //현재 차있을때 그냥 차감.
                        if (GoldTicketTime > remainTime2)
                        {
                            GoldTicketTime -= remainTime2;
                        }
                        //빼고 1개라도 차있을때.
                        else
                        {
                            remainTime2 -= GoldTicketTime;
                            AddTicket(1, dungeonType);
                            GoldTicketTime = (mGoldDungeonTicket.Value < Common.GoldTicketMax) ? Common.GoldTicketCreateTime - remainTime2 : Common.GoldTicketCreateTime;
                        }
                    }
                }
                break;

            case SelectDungeonType.TreasureDungeon:
                // Treasure tickets follow the same arithmetic, using the treasure constants.
                int addCount3 = (int)(time / Common.TreasureTicketCreateTime);
                float remainTime3 = time % Common.TreasureTicketCreateTime;

                if (addCount3 > 0)
                {
                    //현재 차있을때 그냥 리턴.
                    if (mTreasureDungeonTicket.Value >= Common.TreasureTicketMax)
                    {
                        TicketRefreshFlag = false;
                    }
                    //현재 최대로 차는거
                    else if (mTreasureDungeonTicket.Value + addCount3 >= Common.TreasureTicketMax)
                    {
                        TicketRefreshFlag = true;
                        TreasureTicketChargeFlag = false;
                        mTreasureDungeonTicket.Value = Common.TreasureTicketMax;
                        TreasureTicketTime = Common.TreasureTicketCreateTime;
                    }
                    else
                    {
                        mTreasureDungeonTicket.Value += addCount3;
                        //현재 차있을때 그냥 차감.
                        if (TreasureTicketTime > remainTime3)
                        {
                            TreasureTicketTime -= remainTime3;
                        }
                        //빼고 1개라도 차있을때.
                        else
                        {
                            remainTime3 -= TreasureTicketTime;
                            AddTicket(1, dungeonType);
                            TreasureTicketTime = (mTreasureDungeonTicket.Value < Common.TreasureTicketMax) ? Common.TreasureTicketCreateTime - remainTime3 : Common.TreasureTicketCreateTime;
                        }
                    }
                }
                break;

            case SelectDungeonType.WorldDungeon:
                // World tickets follow the same arithmetic, using the world constants.
                int addCount4 = (int)(time / Common.WorldTicketCreateTime);
                float remainTime4 = time % Common.WorldTicketCreateTime;

                if (addCount4 > 0)
                {
                    //현재 차있을때 그냥 리턴.
                    if (mWorldDungeonTicket.Value >= Common.WorldTicketMax)
                    {
                        TicketRefreshFlag = false;
                    }
                    //현재 최대로 차는거
                    else if (mWorldDungeonTicket.Value + addCount4 >= Common.WorldTicketMax)
                    {
                        TicketRefreshFlag = true;
                        WorldTicketChargeFlag = false;
                        mWorldDungeonTicket.Value = Common.WorldTicketMax;
                        WorldTicketTime = Common.WorldTicketCreateTime;
                    }
                    else
                    {
                        mWorldDungeonTicket.Value += addCount4;
                        //현재 차있을때 그냥 차감.
                        if (WorldTicketTime > remainTime4)
                        {
                            WorldTicketTime -= remainTime4;
                        }
                        //빼고 1개라도 차있을때.
                        else
                        {
                            remainTime4 -= WorldTicketTime;
                            AddTicket(1, dungeonType);
                            WorldTicketTime = (mWorldDungeonTicket.Value < Common.WorldTicketMax) ? Common.WorldTicketCreateTime - remainTime4 : Common.WorldTicketCreateTime;
                        }
                    }
                }
                break;
        }
    }
    #endregion

    #region Special Dungeon func
    /// <summary>
    /// Builds the one object used for special dungeons. It is placed under the special dungeon
    /// parent, one grid cell plus 100 per enum step along x, and 5000 up. Its sprite is sized to
    /// the grid cell.
    /// </summary>
    DungeonObject SpecialDungeonCreate(DungeonType type)
    {
        GameObject dungeonGameObject = GameObject.Instantiate(GM.DungeonPrefab);
        dungeonGameObject.transform.parent = GM.SpecialDungeonParent;
        dungeonGameObject.transform.localScale = Vector3.one;
        dungeonGameObject.transform.localPosition = new Vector3((GM.uiGrid.cellWidth + 100) * (int)type, 5000);

        DungeonObject mDungeonObject = dungeonGameObject.GetComponent<DungeonObject>();
        mDungeonObject.mDungeonType = type;
        // The dungeon is initialized with the current mDungeonCount, and the counter is then
        // advanced for the next dungeon object.
        mDungeonObject.InitializeDungeon(instance.mDungeonCount);
        mDungeonCount++;
        mDungeonObject.GetComponent<UISprite>().width = (int)GM.uiGrid.cellWidth;
        mDungeonObject.GetComponent<UISprite>().height = (int)GM.uiGrid.cellHeight;

        // The object is always stored under the GoldDungeon key, whatever type was passed.
        // Dictionary.Add throws if that key already exists, so the caller checks for it first.
        mDungeonObjectList.Add(DungeonType.GoldDungeon, mDungeonObject);

        return mDungeonObject;
    }

    /// <summary>
    /// Hides the guide, menu and assist UI, and shows the bottom block for special dungeons. It
    /// then enters the requested type on the shared object stored under GoldDungeon, creating that
    /// object on first use.
    /// </summary>
    public DungeonObject JoinSpecialDungeon(DungeonType type)
    {
        GM.GuideUIObject.SetActive(false);
        GM.MenuWidget.gameObject.SetActive(false);
        GM.AssistUIObject.SetActive(false);
        GM.SpecialDungeonBottomBlock.SetActive(true);

        if (!mDungeonObjectList.ContainsKey(DungeonType.GoldDungeon))
        {
            DungeonObject mDungeonObject = SpecialDungeonCreate(type);
            mDungeonObject.EnterSpecialDungeon(type);

            return mDungeonObject;
        }
        else
        {
            DungeonObject mDungeonObject = mDungeonObjectList[DungeonType.GoldDungeon];
            // The reused object is switched to the requested type before entry.
            mDungeonObject.mDungeonType = type;
            mDungeonObject.EnterSpecialDungeon(type);

            return mDungeonObject;
        }

    }
    #endregion

    /// <summary>
    /// Moves the dungeon panel onto a dungeon. If the town or world map view is open, the camera is
    /// reset and all town and world map UI is hidden first.
    /// </summary>
    public void TeleportDungeon(DungeonType type)
    {
        if (mTownView || mWorldMapView)
        {
            GM.mCameraTrans.localPosition = new Vector3(0, 0);
            mTownView = false;
            mWorldMapView = false;

            GM.mTownBottomUI.SetActive(false);
            GM.mTownTopUI[0].SetActive(false);
            GM.mTownTopUI[1].SetActive(false);
            GM.mTownTopUI[2].SetActive(false);
            GM.TownUIParent.SetActive(false);

            GM.mWorldMapBackground.SetActive(false);
            for (int i = 0; i < GM.mWorldMapUIObjects.Length; i++)
            {
                GM.mWorldMapUIObjects[i].SetActive(false);
            }
        }

        // Types below GoldDungeon have their own objects in mDungeonObjectList. Every other type
        // is shown through the shared object stored under GoldDungeon.
        if ((int)type < (int)DungeonType.GoldDungeon)
        {
            // The panel is moved opposite to the dungeon's local position, with 55 added to y. The
            // scroll clip offset is set to the dungeon position, which keeps it in view.
            GM.DungeonPanel.localPosition = new Vector3(-mDungeonObjectList[type].transform.localPosition.x, -mDungeonObjectList[type].transform.localPosition.y + 55);
            GM.mDungeonScrollPanel.clipOffset = new Vector2(mDungeonObjectList[type].transform.localPosition.x, mDungeonObjectList[type].transform.localPosition.y);

            if (mNowViewDungeon != type)
            {
                mNowViewDungeon = type;
            }
            mDungeonObjectList[type].CommonUIRefresh();
            mDungeonObjectList[type].DungeonEquipInfoRefresh();
        }
        else //골드 던전 또는 트레져 던전으로 이동.
        {
            GM.DungeonPanel.localPosition = new Vector3(-mDungeonObjectList[DungeonType.GoldDungeon].transform.localPosition.x, -mDungeonObjectList[DungeonType.GoldDungeon].transform.localPosition.y + 55);
            GM.mDungeonScrollPanel.clipOffset = new Vector2(mDungeonObjectList[DungeonType.GoldDungeon].transform.localPosition.x, mDungeonObjectList[DungeonType.GoldDungeon].transform.localPosition.y);

            if (mNowViewDungeon != type)
            {
                mNowViewDungeon = type;
            }
            // The shared special dungeon gets only the common UI refresh, without the equip info
            // refresh.
            mDungeonObjectList[DungeonType.GoldDungeon].CommonUIRefresh();
        }
    }

    /// <summary>
    /// 보스 드랍 확률 변화시 모든 던전 정보 리프레쉬
    /// </summary>
    public void AllDungeonInfoRefresh()
    {
        // Loops over enum values 0 up to GoldDungeon and refreshes only dungeons whose data is
        // unlocked.
        for (int i = 0; i < (int)DungeonType.GoldDungeon; i++) //Gold 던전 미포함.
        {
            if (mDungeonObjectList[(DungeonType)i].mDungeonData.mUnlockFlag)
            {
                mDungeonObjectList[(DungeonType)i].DungeonEquipInfoRefresh();
            }
        }
    }

    #region VillageFunc
    /// <summary>
    /// Sums the seven building levels. At 744 or more, the village point is set to 2256800 plus
    /// TownStructureMaxPoint for each level above 744, capped at VillagePointMax. For example, a
    /// total of 750 gives 6 × TownStructureMaxPoint + 2256800. Below 744, the stored point is left
    /// as it is.
    /// </summary>
    public void VillagePointInit()
    {
        int allBuildingLevel = 0;

        allBuildingLevel += vVillageDataList[BuildingType.HeroHouse].mLevel;
        allBuildingLevel += vVillageDataList[BuildingType.AttributeLab].mLevel;
        allBuildingLevel += vVillageDataList[BuildingType.RebirthLab].mLevel;
        allBuildingLevel += vVillageDataList[BuildingType.ForgeHouse].mLevel;
        allBuildingLevel += vVillageDataList[BuildingType.SpiritHouse].mLevel;
        allBuildingLevel += vVillageDataList[BuildingType.Market].mLevel;
        allBuildingLevel += vVillageDataList[BuildingType.LegendLab].mLevel;

        if (allBuildingLevel >= 744)
        {
            sVillagePoint.Value = ((allBuildingLevel - 744) * Common.TownStructureMaxPoint) + 2256800;
            if (Common.VillagePointMax <= sVillagePoint.Value)
            {
                sVillagePoint.Value = Common.VillagePointMax;
            }
        }
    }

    /// <summary>
    /// Raises one random town structure that is still below level 12 and adds its level's point
    /// value. Once all structures are at 12, points are added directly instead.
    /// </summary>
    public void UpgradeTownStructure()
    {
        List<int> structureList = new List<int>();

        for (int i = 0; i < Common.TownUpgradeStructureCount; i++)
        {
            if (TownStructureLevel[i] < 12)
            {
                structureList.Add(i);
            }
        }

        if (structureList.Count > 0)
        {
            int rnd = UnityEngine.Random.Range(0, structureList.Count);
            TownStructureLevel[structureList[rnd]]++;
            // Picks image variant 0 or 1. The integer Random.Range excludes 2.
            TownStructureLevelImageIndex[structureList[rnd]] = UnityEngine.Random.Range(0, 2); //0,1
            SettingTownStructure(structureList[rnd]);
            // The new level minus one indexes TownStructurePoint. A structure going from 0 to 1
            // earns TownStructurePoint[0].
            mLevelUpStructureIndex = TownStructureLevel[structureList[rnd]] - 1;

            addVillagePoint(Common.TownStructurePoint[mLevelUpStructureIndex]);
        }
        else
        {
            //풀레벨이면 0 포인트 토스트
            if (Common.VillagePointMax <= sVillagePoint.Value)
            {
                PopupManager.instance.CreateToast(TextManager.instance.GetText("VillagePointMaxText"));
            }
            else //아니면 점수**추가.
            {
                // Adds TownStructureMaxPoint, trimmed so the total does not go past
                // VillagePointMax. For example, with 30 points left to the max, only 30 are added
                // and shown in the toast.
                int addPoint = Common.TownStructureMaxPoint;
                if (Common.VillagePointMax <= sVillagePoint.Value + Common.TownStructureMaxPoint)
                {
                    addPoint = Common.VillagePointMax - sVillagePoint.Value;
                }
                addVillagePoint(addPoint);

                PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("TownScoreUpText"), addPoint));
            }
        }
    }
    //index는 건설해야하는 번호
    public void SettingTownStructure(int index, bool init = false)
    {
        // Indexes beyond the GM structure array are ignored. A structure at level 0 is hidden.
        if (index < GM.TownUpgradeStructures.Length)
        {
            if (TownStructureLevel[index] == 0) //0이면 뒤져있는 이미지 나옴. active false
            {
                GM.TownUpgradeStructures[index].gameObject.SetActive(false);
            }
            else if (!init) //로그인 했을때가 아니면.
            {
                // After a level-up, the structure is shown only if its level is not 1. The camera
                // then moves to it with touch blocking turned on. This method does not release the
                // block.
                GM.TownUpgradeStructures[index].gameObject.SetActive(TownStructureLevel[index] != 1);
                GM.CameraMoveStart(index);
                instance.TouchBlock(true);
            }
            else //초기화. 이거는 로그인할때만 해당.
            {
                // sb is a shared field that is created once and emptied before each use.
                if (sb == null)
                {
                    sb = new StringBuilder();
                }
                sb.Remove(0, sb.Length);
                GM.TownUpgradeStructures[index].gameObject.SetActive(true);
                sb.Append("ui_townstructure");
                // The sprite name is "ui_townstructure" plus the level, with "_1" added only for
                // levels up to 7 that use image variant 1. Level 3 with variant 1 gives
                // "ui_townstructure3_1", and level 9 gives "ui_townstructure9".
                if (TownStructureLevel[index] <= 7 && TownStructureLevelImageIndex[index] == 1) // 7레벨까지는 
                {
                    sb.Append(TownStructureLevel[index]);
                    sb.Append("_1");
                }
                else
                {
                    sb.Append(TownStructureLevel[index]);
                }
                GM.TownUpgradeStructures[index].spriteName = sb.ToString();
                GM.TownUpgradeStructures[index].MakePixelPerfect();
                // After MakePixelPerfect, both sides are scaled so the width becomes 142 and the
                // aspect ratio is kept. A native width of 284 gives a scale of 0.5.
                float scale = 142 / (float)GM.TownUpgradeStructures[index].width;
                GM.TownUpgradeStructures[index].width = (int)(GM.TownUpgradeStructures[index].width * scale);
                GM.TownUpgradeStructures[index].height = (int)(GM.TownUpgradeStructures[index].height * scale);
            }
        }
    }
    #endregion

    #region Ability
    /// <summary>
    /// Sums i × LevelPerCost for i from 0 through the ability's current level, which equals
    /// LevelPerCost × level × (level + 1) / 2. Level 3 with 10 per level gives 0 + 10 + 20 + 30 =
    /// 60.
    /// </summary>
    int GetVillageAbilityCost(VillageAbilityType vType, int LevelPerCost)
    {
        int cost = 0;

        for (int i = 0; i <= vVillageAbilityDataList[vType].mLevel; i++)
        {
            cost += i * LevelPerCost;
        }

        return cost;
    }
    /// <summary>
    /// Recomputes every village ability's value and cost from its level. It then refreshes the
    /// equip info of the dungeon objects under keys 0 to Count - 1, cast to DungeonType.
    /// </summary>
    public void BuildAbilityRefresh()
    {
        for (int i = 0; i < vVillageAbilityDataList.Count; i++)
        {
            VillageAbilityInfoData mVAID = mVillageAbilityData.GetData((VillageAbilityType)i);

            // The value grows linearly: level × mLevelPerAbility.
            vVillageAbilityDataList[(VillageAbilityType)i].mValue = vVillageAbilityDataList[(VillageAbilityType)i].mLevel * mVAID.mLevelPerAbility;

            // Above level 1, the cost uses the growing sum from GetVillageAbilityCost. At levels 0
            // and 1, both formulas give the same result: base cost plus level × mLevelPerCost.
            if (vVillageAbilityDataList[(VillageAbilityType)i].mLevel > 1)
            {
                vVillageAbilityDataList[(VillageAbilityType)i].mCost = mVAID.mCost + GetVillageAbilityCost((VillageAbilityType)i, mVAID.mLevelPerCost);
            }
            else
            {
                vVillageAbilityDataList[(VillageAbilityType)i].mCost = mVAID.mCost + vVillageAbilityDataList[(VillageAbilityType)i].mLevel * mVAID.mLevelPerCost;
            }
        }
        for (int i = 0; i < mDungeonObjectList.Count; i++)
        {
            mDungeonObjectList[(DungeonType)i].DungeonEquipInfoRefresh();
        }
    }
    #endregion

    #region Building
    /// <summary>
    /// Recomputes each building's exp requirement and build time. Each is the data's base plus
    /// level × its per-level step.
    /// </summary>
    public void BuildingInfoRefresh()
    {
        for (int i = 0; i < vVillageDataList.Count; i++)
        {
            VillageInfoData mVID = mVillageData.GetData((BuildingType)i);
            vVillageDataList[(BuildingType)i].mExp = mVID.mExp + (vVillageDataList[(BuildingType)i].mLevel * mVID.mLevelPerExp);
            vVillageDataList[(BuildingType)i].mBuildTime = mVID.mBuildCompleteTime + (vVillageDataList[(BuildingType)i].mLevel * mVID.mLevelPerBuildCompleteTime);
        }
    }

    /// <summary>
    /// Finishes a building's construction. The global construction flag stays set if any of the
    /// first seven building types is still building.
    /// </summary>
    public void BuidComplete(BuildingType type)
    {
        GM.ConstructionParents[(int)type].SetActive(false);
        vVillageDataList[type].BuildingFlag = false;
        mBuildingConstructionFlag = false;
        for (int i = 0; i < 7; i++)
        {
            if (vVillageDataList[(BuildingType)i].BuildingFlag)
            {
                mBuildingConstructionFlag = true;
            }
        }
        // The level must go up before the two refreshes, so costs, values, exp and build time are
        // computed for the new level.
        vVillageDataList[type].mLevel++;
        BuildAbilityRefresh();
        BuildingInfoRefresh();

        vVillageDataList[type].mBuildNowTime = 0;

        // Every building's level + 1 is reported to the guide counters, not just the finished one.
        AddGuideCount(GuideMissionType.HeroHouseLv, vVillageDataList[BuildingType.HeroHouse].mLevel + 1);
        AddGuideCount(GuideMissionType.AttributeHouseLv, vVillageDataList[BuildingType.AttributeLab].mLevel + 1);
        AddGuideCount(GuideMissionType.RebirthHouseLv, vVillageDataList[BuildingType.RebirthLab].mLevel + 1);
        AddGuideCount(GuideMissionType.ForgeHouseLv, vVillageDataList[BuildingType.ForgeHouse].mLevel + 1);
        AddGuideCount(GuideMissionType.SpiritHouseLv, vVillageDataList[BuildingType.SpiritHouse].mLevel + 1);
        AddGuideCount(GuideMissionType.MarketLv, vVillageDataList[BuildingType.Market].mLevel + 1);
        AddGuideCount(GuideMissionType.LengedForgeLv, vVillageDataList[BuildingType.LegendLab].mLevel + 1);

        // Each completed building also raises one town structure, or adds village points once all
        // structures are at level 12.
        UpgradeTownStructure();

        TownMenuNotiRefresh((TotalBuildingType)type);
    }
    #endregion
}
