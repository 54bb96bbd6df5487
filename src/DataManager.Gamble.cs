/*
 * Creates weapon items for the gambling and reward flows. Each method picks a catalog entry from
 * mWeaponData, either by direct index or by a grade and tier roll, and fills a new UniversalObject
 * with stats, per-grade limits from the Common tables and empty skill slots, then runs SkillGamble
 * and InitAbility. The BuyNetwork methods only build and return the object, with no unique index,
 * and pass the object itself to SkillGamble. The BuyItem methods instead take the current value of
 * mUniqueItemIndex, register the object with AddItem, bump the per-group count in vWeaponUseInfo
 * and return that index. Some registering paths announce a Star6 result through HDChat as a small
 * JSON message.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;
using UnityEngine.UI;

public partial class DataManager : MonoBehaviour {

	/// <summary>
    /// 보급형 레전드 아이템 고유의 인덱스
    /// </summary>
    public UniversalObject BuyNetworkLegendItem(int Index)
    {
        // Looks up the catalog entry at the given index and the level-1 row for its grade; that
        // row supplies the experience cap for the first level.
        HDStruct.WeaponInfo item1 = mWeaponData.GetWeaponInfo(Index);
        HDStruct.WeaponLevelInfo levelitem = mWeaponeLevelData.GetWeaponInfo(item1.mGrade, 1);

        // LegendItemGet receives the catalog index before the object is built. This path never
        // reads mUniqueItemIndex or calls AddItem, so the object is only returned to the caller.
        LegendItemGet(item1.mIndex);

        UniversalObject uObject = new UniversalObject();
        uObject.ItemInfoIndex = item1.mIndex;
        uObject.SpriteName = item1.mSpriteName;
        uObject.UniversalName = item1.mName;
        // Grade is stored one-based: an enum value of 2 is stored as 3, and the Common tables
        // below are then read at sGrade - 1, which is entry 2 again.
        uObject.stat.sGrade.Value = (int)item1.mGrade + 1;
        uObject.stat.sTier.Value = item1.mTier;
        // Minimum attack is rolled from the catalog range and kept as a whole number. Maximum
        // attack is then rolled starting from that minimum, so it never falls below it. With a
        // range of 10 to 20 and a minimum roll of 14, the maximum is drawn from 14 up toward 20.
        uObject.stat.sMinAtt.Value = (long)(UnityEngine.Random.Range(item1.mAtt.Min, item1.mAtt.Max));
        uObject.stat.sMaxAtt.Value = UnityEngine.Random.Range((int)uObject.stat.sMinAtt.Value, item1.mAtt.Max);
        uObject.stat.sAttSpeed.Value = UnityEngine.Random.Range(item1.mAttSpeed.Min, item1.mAttSpeed.Max);
        uObject.stat.sCriticalDamage.Value = UnityEngine.Random.Range(item1.mCritical.Min, item1.mCritical.Max);
        uObject.stat.sCriticalPercent.Value = UnityEngine.Random.Range(item1.mCriticalPercent.Min, item1.mCriticalPercent.Max);

        // One durability roll sets both the cap and the current value, so a new item starts at
        // full durability.
        uObject.stat.sDurabilityMax.Value = uObject.stat.sDurability.Value = UnityEngine.Random.Range(item1.mDurability.Min, item1.mDurability.Max);

        uObject.stat.sLevel.Value = 1;
        // Level cap, reinforcement cap and reinforce percentage all come from per-grade tables
        // indexed by sGrade - 1, so each table needs an entry for every grade the catalog can
        // yield.
        uObject.stat.sMaxLevel.Value = Common.MaxLevel[uObject.stat.sGrade.Value - 1];
        uObject.stat.sExp.Value = 0;
        uObject.stat.sExpMax.Value = levelitem.mExp;
        uObject.stat.sReinforcement.Value = 0;
        uObject.stat.sMaxReinforcement.Value = Common.MaxReinforceValue[uObject.stat.sGrade.Value - 1];
        uObject.stat.sReinforceAccPercent.Value = Common.ReinforceAbilityValue[uObject.stat.sGrade.Value - 1];

        uObject.stat.mAttributeType = item1.mAttributeType;
        uObject.stat.sSellCost.Value = item1.mSellCost;
        uObject.stat.sAttributeStoneMin.Value = item1.mAttributeStone.Min;
        uObject.stat.sAttributeStoneMax.Value = item1.mAttributeStone.Max;
        uObject.stat.mLegendFlag = item1.mLegendFlag;
        // Adds one empty SkillItem per skill slot, HDDefine.Skill.Max in all, before SkillGamble
        // fills them.
        for (int i = 0; i < (int)HDDefine.Skill.Max; i++)
        {
            uObject.vSkill.Add(new HDStruct.SkillItem());
        }
        // The network paths pass 0 and the object itself to SkillGamble, while the BuyItem paths
        // pass the new unique index and null. InitAbility runs only after the skills are set.
        SkillGamble(0, uObject);
        uObject.InitAbility();

        return uObject;
    }

    /// <summary>
    /// Builds a weapon for the given gamble type without registering it, and returns null for any
    /// type with no case here. MixGrade is the fixed grade for Mix, Define5, Define6 and
    /// GambleBonus; the other types ignore it and roll their grade.
    /// </summary>
    public UniversalObject BuyNetworkItem(HDDefine.ItemGambleType itemGambleType, HDDefine.Grade MixGrade = HDDefine.Grade.Star1)
    {
        switch (itemGambleType)
        {
            case HDDefine.ItemGambleType.Gamble1:
                // GetGambleIndex is given the type's percentage table, and its result is cast
                // straight to a grade, so the table's positions must line up with the Grade enum
                // values. Gamble1, Gamble2, Gamble3, Normal and Best differ only in the table
                // used.
                HDDefine.Grade Gamble1Grade = (HDDefine.Grade)GetGambleIndex(Common.Gamble1Per);
                return BuyNetworkItemCommonProcess(itemGambleType, Gamble1Grade);
            case HDDefine.ItemGambleType.Gamble2:
                HDDefine.Grade Gamble2Grade = (HDDefine.Grade)GetGambleIndex(Common.Gamble2Per);
                return BuyNetworkItemCommonProcess(itemGambleType, Gamble2Grade);
            case HDDefine.ItemGambleType.Gamble3:
                HDDefine.Grade Gamble3Grade = (HDDefine.Grade)GetGambleIndex(Common.Gamble3Per);
                return BuyNetworkItemCommonProcess(itemGambleType, Gamble3Grade);
            case HDDefine.ItemGambleType.Normal:
                HDDefine.Grade NormalGrade = (HDDefine.Grade)GetGambleIndex(Common.NormalGamblePer);
                return BuyNetworkItemCommonProcess(itemGambleType, NormalGrade);
            case HDDefine.ItemGambleType.Best:
                HDDefine.Grade BestGrade = (HDDefine.Grade)GetGambleIndex(Common.BestGamblePer);
                return BuyNetworkItemCommonProcess(itemGambleType, BestGrade);
            // Mix skips the grade roll and hands the caller's MixGrade to the shared builder.
            case HDDefine.ItemGambleType.Mix:
                return BuyNetworkItemCommonProcess(itemGambleType, MixGrade);
            // Define5 and Define6 share one path. The tier is rolled from FreeGambleRewardTier for
            // MixGrade, and candidates are filtered by mMixFlag rather than the mGambleFlag the
            // shared builder uses.
            case HDDefine.ItemGambleType.Define5:
            case HDDefine.ItemGambleType.Define6:
                int nRandomTier = GetGambleRandomTier(MixGrade, Common.FreeGambleRewardTier);
                List<HDStruct.WeaponInfo> AccList1 = mWeaponData.GetItem(MixGrade, nRandomTier);
                // Random.Range with two ints yields positions 0 to Count - 1, so the list for this
                // grade and tier must not be empty.
                int tRandomIndex2 = UnityEngine.Random.Range(0, AccList1.Count);
                HDStruct.WeaponInfo item2 = AccList1[tRandomIndex2];
                // Redraws positions until the entry has mMixFlag set; nothing else ends the loop,
                // so at least one entry in the list must carry the flag.
                while (!item2.mMixFlag)
                {
                    tRandomIndex2 = UnityEngine.Random.Range(0, AccList1.Count);
                    item2 = AccList1[tRandomIndex2];
                }
                // Unlike GambleBonus, this path takes the level row and the stored grade from the
                // picked entry's own mGrade.
                HDStruct.WeaponLevelInfo levelitem = mWeaponeLevelData.GetWeaponInfo(item2.mGrade, 1);

                UniversalObject uObject = new UniversalObject();
                uObject.ItemInfoIndex = item2.mIndex;
                uObject.SpriteName = item2.mSpriteName;
                uObject.UniversalName = item2.mName;
                uObject.stat.sGrade.Value = (int)item2.mGrade + 1;
                uObject.stat.sTier.Value = item2.mTier;
                uObject.stat.sMinAtt.Value = (long)(UnityEngine.Random.Range(item2.mAtt.Min, item2.mAtt.Max));
                uObject.stat.sMaxAtt.Value = UnityEngine.Random.Range((int)uObject.stat.sMinAtt.Value, item2.mAtt.Max);
                uObject.stat.sAttSpeed.Value = UnityEngine.Random.Range(item2.mAttSpeed.Min, item2.mAttSpeed.Max);
                uObject.stat.sCriticalDamage.Value = UnityEngine.Random.Range(item2.mCritical.Min, item2.mCritical.Max);
                uObject.stat.sCriticalPercent.Value = UnityEngine.Random.Range(item2.mCriticalPercent.Min, item2.mCriticalPercent.Max);

                uObject.stat.sDurabilityMax.Value = uObject.stat.sDurability.Value = UnityEngine.Random.Range(item2.mDurability.Min, item2.mDurability.Max);

                uObject.stat.sLevel.Value = 1;
                uObject.stat.sMaxLevel.Value = Common.MaxLevel[uObject.stat.sGrade.Value - 1];
                uObject.stat.sExp.Value = 0;
                uObject.stat.sExpMax.Value = levelitem.mExp;
                uObject.stat.sReinforcement.Value = 0;
                uObject.stat.sMaxReinforcement.Value = Common.MaxReinforceValue[uObject.stat.sGrade.Value - 1];
                uObject.stat.sReinforceAccPercent.Value = Common.ReinforceAbilityValue[uObject.stat.sGrade.Value - 1];

                uObject.stat.mAttributeType = item2.mAttributeType;
                uObject.stat.sSellCost.Value = item2.mSellCost;
                uObject.stat.sAttributeStoneMin.Value = item2.mAttributeStone.Min;
                uObject.stat.sAttributeStoneMax.Value = item2.mAttributeStone.Max;
                uObject.stat.mLegendFlag = item2.mLegendFlag;
                for (int i = 0; i < (int)HDDefine.Skill.Max; i++)
                {
                    uObject.vSkill.Add(new HDStruct.SkillItem());
                }
                // As in the other network builders, skills are rolled into the unregistered object
                // by passing 0 and the object, and abilities are initialised afterwards.
                SkillGamble(0, uObject);
                uObject.InitAbility();

                return uObject;
            // GambleBonus draws its entry like Define5 and Define6, but it stores MixGrade itself
            // as the grade and reads the level-1 row for MixGrade, not for the entry's mGrade.
            case HDDefine.ItemGambleType.GambleBonus:
                int RandomTierGambleBonus = GetGambleRandomTier(MixGrade, Common.FreeGambleRewardTier);
                List<HDStruct.WeaponInfo> AccListGambleBonus = mWeaponData.GetItem(MixGrade, RandomTierGambleBonus);
                int tRandomIndexGambleBonus = UnityEngine.Random.Range(0, AccListGambleBonus.Count);
                HDStruct.WeaponInfo itemGambleBonus = AccListGambleBonus[tRandomIndexGambleBonus];
                while (!itemGambleBonus.mMixFlag)
                {
                    tRandomIndexGambleBonus = UnityEngine.Random.Range(0, AccListGambleBonus.Count);
                    itemGambleBonus = AccListGambleBonus[tRandomIndexGambleBonus];
                }
                HDStruct.WeaponLevelInfo levelitemGambleBonus = mWeaponeLevelData.GetWeaponInfo(MixGrade, 1);

                UniversalObject uObjectGambleBonus = new UniversalObject();
                uObjectGambleBonus.ItemInfoIndex = itemGambleBonus.mIndex;
                uObjectGambleBonus.SpriteName = itemGambleBonus.mSpriteName;
                uObjectGambleBonus.UniversalName = itemGambleBonus.mName;
                uObjectGambleBonus.stat.sGrade.Value = (int)MixGrade + 1;
                uObjectGambleBonus.stat.sTier.Value = itemGambleBonus.mTier;
                uObjectGambleBonus.stat.sMinAtt.Value = (long)(UnityEngine.Random.Range(itemGambleBonus.mAtt.Min, itemGambleBonus.mAtt.Max));
                uObjectGambleBonus.stat.sMaxAtt.Value = UnityEngine.Random.Range((int)uObjectGambleBonus.stat.sMinAtt.Value, itemGambleBonus.mAtt.Max);
                uObjectGambleBonus.stat.sAttSpeed.Value = UnityEngine.Random.Range(itemGambleBonus.mAttSpeed.Min, itemGambleBonus.mAttSpeed.Max);
                uObjectGambleBonus.stat.sCriticalDamage.Value = UnityEngine.Random.Range(itemGambleBonus.mCritical.Min, itemGambleBonus.mCritical.Max);
                uObjectGambleBonus.stat.sCriticalPercent.Value = UnityEngine.Random.Range(itemGambleBonus.mCriticalPercent.Min, itemGambleBonus.mCriticalPercent.Max);

                uObjectGambleBonus.stat.sDurabilityMax.Value = uObjectGambleBonus.stat.sDurability.Value = UnityEngine.Random.Range(itemGambleBonus.mDurability.Min, itemGambleBonus.mDurability.Max);

                uObjectGambleBonus.stat.sLevel.Value = 1;
                uObjectGambleBonus.stat.sMaxLevel.Value = Common.MaxLevel[uObjectGambleBonus.stat.sGrade.Value - 1];
                uObjectGambleBonus.stat.sExp.Value = 0;
                uObjectGambleBonus.stat.sExpMax.Value = levelitemGambleBonus.mExp;
                uObjectGambleBonus.stat.sReinforcement.Value = 0;
                uObjectGambleBonus.stat.sMaxReinforcement.Value = Common.MaxReinforceValue[uObjectGambleBonus.stat.sGrade.Value - 1];
                uObjectGambleBonus.stat.sReinforceAccPercent.Value = Common.ReinforceAbilityValue[uObjectGambleBonus.stat.sGrade.Value - 1];

                uObjectGambleBonus.stat.mAttributeType = itemGambleBonus.mAttributeType;
                uObjectGambleBonus.stat.sSellCost.Value = itemGambleBonus.mSellCost;
                uObjectGambleBonus.stat.sAttributeStoneMin.Value = itemGambleBonus.mAttributeStone.Min;
                uObjectGambleBonus.stat.sAttributeStoneMax.Value = itemGambleBonus.mAttributeStone.Max;
                uObjectGambleBonus.stat.mLegendFlag = itemGambleBonus.mLegendFlag;
                for (int i = 0; i < (int)HDDefine.Skill.Max; i++)
                {
                    uObjectGambleBonus.vSkill.Add(new HDStruct.SkillItem());
                }
                SkillGamble(0, uObjectGambleBonus);
                uObjectGambleBonus.InitAbility();

                return uObjectGambleBonus;
        }
        // Reached only when the type matched no case, so callers get null instead of an item.
        return null;
    }

    /// <summary>
    /// Shared builder for the rolled gamble grades and for Mix. It chooses a tier table by type,
    /// picks an entry with mGambleFlag set and builds an unregistered object at the given grade.
    /// </summary>
    private UniversalObject BuyNetworkItemCommonProcess(HDDefine.ItemGambleType gType, HDDefine.Grade grade)
    {
        int nRandomTier = 0;
        // Normal, Best and Gamble3 roll their tier from BestGambleTier. Gamble1, Gamble2 and Mix
        // fall to the default and use FreeGambleRewardTier.
        switch (gType)
        {
            case HDDefine.ItemGambleType.Normal:
            case HDDefine.ItemGambleType.Best:
            case HDDefine.ItemGambleType.Gamble3:
                nRandomTier = GetGambleRandomTier(grade, Common.BestGambleTier);
                break;
            default:
                nRandomTier = GetGambleRandomTier(grade, Common.FreeGambleRewardTier);
                break;
        }
        // GetItem supplies the candidates for one grade and tier; the first draw and every redraw
        // pick a position from 0 to Count - 1.
        List<HDStruct.WeaponInfo> AccList1 = mWeaponData.GetItem(grade, nRandomTier);
        int tRandomIndex2 = UnityEngine.Random.Range(0, AccList1.Count);
        HDStruct.WeaponInfo item2 = AccList1[tRandomIndex2];
        // Redraws until the entry carries mGambleFlag, so at least one entry in the grade and tier
        // list must have it.
        while (!item2.mGambleFlag)
        {
            tRandomIndex2 = UnityEngine.Random.Range(0, AccList1.Count);
            item2 = AccList1[tRandomIndex2];
        }
        // The level-1 row and the stored grade below come from the grade argument, not from the
        // entry's mGrade.
        HDStruct.WeaponLevelInfo levelitem = mWeaponeLevelData.GetWeaponInfo(grade, 1);

        UniversalObject uObject = new UniversalObject();
        uObject.ItemInfoIndex = item2.mIndex;
        uObject.SpriteName = item2.mSpriteName;
        uObject.UniversalName = item2.mName;
        uObject.stat.sGrade.Value = (int)grade + 1;
        uObject.stat.sTier.Value = item2.mTier;
        uObject.stat.sMinAtt.Value = (long)(UnityEngine.Random.Range(item2.mAtt.Min, item2.mAtt.Max));
        uObject.stat.sMaxAtt.Value = UnityEngine.Random.Range((int)uObject.stat.sMinAtt.Value, item2.mAtt.Max);
        uObject.stat.sAttSpeed.Value = UnityEngine.Random.Range(item2.mAttSpeed.Min, item2.mAttSpeed.Max);
        uObject.stat.sCriticalDamage.Value = UnityEngine.Random.Range(item2.mCritical.Min, item2.mCritical.Max);
        uObject.stat.sCriticalPercent.Value = UnityEngine.Random.Range(item2.mCriticalPercent.Min, item2.mCriticalPercent.Max);

        uObject.stat.sDurabilityMax.Value = uObject.stat.sDurability.Value = UnityEngine.Random.Range(item2.mDurability.Min, item2.mDurability.Max);

        uObject.stat.sLevel.Value = 1;
        uObject.stat.sMaxLevel.Value = Common.MaxLevel[uObject.stat.sGrade.Value - 1];
        uObject.stat.sExp.Value = 0;
        uObject.stat.sExpMax.Value = levelitem.mExp;
        uObject.stat.sReinforcement.Value = 0;
        uObject.stat.sMaxReinforcement.Value = Common.MaxReinforceValue[uObject.stat.sGrade.Value - 1];
        uObject.stat.sReinforceAccPercent.Value = Common.ReinforceAbilityValue[uObject.stat.sGrade.Value - 1];

        uObject.stat.mAttributeType = item2.mAttributeType;
        uObject.stat.sSellCost.Value = item2.mSellCost;
        uObject.stat.sAttributeStoneMin.Value = item2.mAttributeStone.Min;
        uObject.stat.sAttributeStoneMax.Value = item2.mAttributeStone.Max;
        uObject.stat.mLegendFlag = item2.mLegendFlag;
        for (int i = 0; i < (int)HDDefine.Skill.Max; i++)
        {
            uObject.vSkill.Add(new HDStruct.SkillItem());
        }
        // Skills are rolled into the object passed directly, and InitAbility follows once they are
        // in place.
        SkillGamble(0, uObject);
        uObject.InitAbility();

        return uObject;
    }

    /// <summary>
    /// Creates a weapon for the given gamble type, registers it with AddItem and returns its unique
    /// index, or -1 when no item is built. Rolled-grade types delegate to BuyGambleCommonProcess;
    /// GambleBonus, Mix and Tutorial are built inline at MixGrade.
    /// </summary>
    public int BuyItem(HDDefine.ItemGambleType itemGambleType, HDDefine.Grade MixGrade = HDDefine.Grade.Star1){
        int index = -1;
        switch (itemGambleType)
        {
            case HDDefine.ItemGambleType.Gamble1:
                // Each rolled type turns its percentage table into a grade as in BuyNetworkItem,
                // and BuyGambleCommonProcess then supplies the index that this method returns.
                HDDefine.Grade Gamble1Grade = (HDDefine.Grade)GetGambleIndex(Common.Gamble1Per);
                index = BuyGambleCommonProcess(itemGambleType, Gamble1Grade);
                break;
            case HDDefine.ItemGambleType.Gamble2:
                HDDefine.Grade Gamble2Grade = (HDDefine.Grade)GetGambleIndex(Common.Gamble2Per);
                index = BuyGambleCommonProcess(itemGambleType, Gamble2Grade);
                break;
            case HDDefine.ItemGambleType.Gamble3:
                HDDefine.Grade Gamble3Grade = (HDDefine.Grade)GetGambleIndex(Common.Gamble3Per);
                index = BuyGambleCommonProcess(itemGambleType, Gamble3Grade);
                break;
            case HDDefine.ItemGambleType.Normal:
                HDDefine.Grade NormalGrade = (HDDefine.Grade)GetGambleIndex(Common.NormalGamblePer);
                index = BuyGambleCommonProcess(itemGambleType, NormalGrade);
                break;
            case HDDefine.ItemGambleType.Best:
                HDDefine.Grade BestGrade = (HDDefine.Grade)GetGambleIndex(Common.BestGamblePer);
                index = BuyGambleCommonProcess(itemGambleType, BestGrade);
                break;
            // GambleBonus rolls a tier from FreeGambleRewardTier and picks an entry of MixGrade
            // with mMixFlag set, redrawing until one is found.
            case HDDefine.ItemGambleType.GambleBonus:
                int RandomTierGambleBonus = GetGambleRandomTier(MixGrade, Common.FreeGambleRewardTier);
                List<HDStruct.WeaponInfo> AccListGambleBonus = mWeaponData.GetItem(MixGrade, RandomTierGambleBonus);
                int tRandomIndexGambleBonus = UnityEngine.Random.Range(0, AccListGambleBonus.Count);
                HDStruct.WeaponInfo itemGambleBonus = AccListGambleBonus[tRandomIndexGambleBonus];
                while (!itemGambleBonus.mMixFlag)
                {
                    tRandomIndexGambleBonus = UnityEngine.Random.Range(0, AccListGambleBonus.Count);
                    itemGambleBonus = AccListGambleBonus[tRandomIndexGambleBonus];
                }
                // A Star6 result is announced when HDChat allows sending. The message is a JSON
                // object with the player's nickname, a type code and the catalog index, shaped
                // like {"name":…,"type":0,"index":…}.
                if (itemGambleBonus.mGrade == HDDefine.Grade.Star6 && HDChat.instance.CanChat())
                {
                    StringBuilder builder = new StringBuilder();
                    JsonWriter writer = new JsonWriter(builder);
                    writer.WriteObjectStart();
                    writer.WritePropertyName("name");
                    writer.Write(mNickName);
                    writer.WritePropertyName("type");
                    // GambleBonus announcements carry type 0; Mix and Tutorial send 1 in the same
                    // field.
                    writer.Write(0);
                    writer.WritePropertyName("index");
                    writer.Write(itemGambleBonus.mIndex);
                    writer.WriteObjectEnd();
                    HDChat.instance.Send(builder.ToString(), false, string.Empty);
                }
                // The level-1 row comes from MixGrade, and the stored grade below also uses
                // MixGrade rather than the entry's mGrade.
                HDStruct.WeaponLevelInfo levelitemGambleBonus = mWeaponeLevelData.GetWeaponInfo(MixGrade, 1);

                UniversalObject uObjectGambleBonus = new UniversalObject();
                uObjectGambleBonus.ItemInfoIndex = itemGambleBonus.mIndex;
                // The current counter value becomes this item's unique index and the method's
                // return value. With the counter at 40, the item gets 40 and the counter ends at
                // 41 once it is advanced below.
                index = mUniqueItemIndex;
                uObjectGambleBonus.UniversalIndex = index;
                uObjectGambleBonus.SpriteName = itemGambleBonus.mSpriteName;
                uObjectGambleBonus.UniversalName = itemGambleBonus.mName;
                uObjectGambleBonus.stat.sGrade.Value = (int)MixGrade + 1;
                uObjectGambleBonus.stat.sTier.Value = itemGambleBonus.mTier;
                uObjectGambleBonus.stat.sMinAtt.Value = (long)(UnityEngine.Random.Range(itemGambleBonus.mAtt.Min, itemGambleBonus.mAtt.Max));
                uObjectGambleBonus.stat.sMaxAtt.Value = UnityEngine.Random.Range((int)uObjectGambleBonus.stat.sMinAtt.Value, itemGambleBonus.mAtt.Max);
                uObjectGambleBonus.stat.sAttSpeed.Value = UnityEngine.Random.Range(itemGambleBonus.mAttSpeed.Min, itemGambleBonus.mAttSpeed.Max);
                uObjectGambleBonus.stat.sCriticalDamage.Value = UnityEngine.Random.Range(itemGambleBonus.mCritical.Min, itemGambleBonus.mCritical.Max);
                uObjectGambleBonus.stat.sCriticalPercent.Value = UnityEngine.Random.Range(itemGambleBonus.mCriticalPercent.Min, itemGambleBonus.mCriticalPercent.Max);

                uObjectGambleBonus.stat.sDurabilityMax.Value = uObjectGambleBonus.stat.sDurability.Value = UnityEngine.Random.Range(itemGambleBonus.mDurability.Min, itemGambleBonus.mDurability.Max);

                uObjectGambleBonus.stat.sLevel.Value = 1;
                uObjectGambleBonus.stat.sMaxLevel.Value = Common.MaxLevel[uObjectGambleBonus.stat.sGrade.Value - 1];
                uObjectGambleBonus.stat.sExp.Value = 0;
                uObjectGambleBonus.stat.sExpMax.Value = levelitemGambleBonus.mExp;
                uObjectGambleBonus.stat.sReinforcement.Value = 0;
                uObjectGambleBonus.stat.sMaxReinforcement.Value = Common.MaxReinforceValue[uObjectGambleBonus.stat.sGrade.Value - 1];
                uObjectGambleBonus.stat.sReinforceAccPercent.Value = Common.ReinforceAbilityValue[uObjectGambleBonus.stat.sGrade.Value - 1];

                uObjectGambleBonus.stat.mAttributeType = itemGambleBonus.mAttributeType;
                uObjectGambleBonus.stat.sSellCost.Value = itemGambleBonus.mSellCost;
                uObjectGambleBonus.stat.sAttributeStoneMin.Value = itemGambleBonus.mAttributeStone.Min;
                uObjectGambleBonus.stat.sAttributeStoneMax.Value = itemGambleBonus.mAttributeStone.Max;
                uObjectGambleBonus.stat.mLegendFlag = itemGambleBonus.mLegendFlag;
                for (int i = 0; i < (int)HDDefine.Skill.Max; i++)
                {
                    uObjectGambleBonus.vSkill.Add(new HDStruct.SkillItem());
                }
                // Advances the shared counter so the next created item gets the following index.
                mUniqueItemIndex++;
                // AddItem receives the base object first. SkillGamble is then given only the
                // unique index and null, unlike the network path that passes the object, and
                // InitAbility runs last.
                AddItem(uObjectGambleBonus);
                SkillGamble(index, null);
                uObjectGambleBonus.InitAbility();

                // Counts the acquisition against the entry's group, so mGroup must be a valid
                // position in vWeaponUseInfo.
                vWeaponUseInfo[itemGambleBonus.mGroup].nGetCount++;
                break;
            // Mix follows the same steps as GambleBonus at MixGrade, with type 1 in the chat
            // message.
            case HDDefine.ItemGambleType.Mix:
                int RandomTierMix = GetGambleRandomTier(MixGrade, Common.FreeGambleRewardTier);
                List<HDStruct.WeaponInfo> AccListMix= mWeaponData.GetItem(MixGrade, RandomTierMix);
                int tRandomIndexMix = UnityEngine.Random.Range(0, AccListMix.Count);
                HDStruct.WeaponInfo itemMix = AccListMix[tRandomIndexMix];
                while (!itemMix.mMixFlag)
                {
                    tRandomIndexMix = UnityEngine.Random.Range(0, AccListMix.Count);
                    itemMix = AccListMix[tRandomIndexMix];
                }
                // The Star6 announcement is built as in GambleBonus, with only the type code
                // changed.
                if (itemMix.mGrade == HDDefine.Grade.Star6 && HDChat.instance.CanChat())
                {
                    StringBuilder builder = new StringBuilder();
                    JsonWriter writer = new JsonWriter(builder);
                    writer.WriteObjectStart();
                    writer.WritePropertyName("name");
                    writer.Write(mNickName);
                    writer.WritePropertyName("type");
                    writer.Write(1);
                    writer.WritePropertyName("index");
                    writer.Write(itemMix.mIndex);
                    writer.WriteObjectEnd();
                    HDChat.instance.Send(builder.ToString(), false, string.Empty);
                }
                HDStruct.WeaponLevelInfo levelitemMix = mWeaponeLevelData.GetWeaponInfo(MixGrade, 1);

                UniversalObject uObjectMix = new UniversalObject();
                uObjectMix.ItemInfoIndex = itemMix.mIndex;
                // Takes the unique index from the shared counter before it is advanced further
                // down.
                index = mUniqueItemIndex;
                uObjectMix.UniversalIndex = index;
                uObjectMix.SpriteName = itemMix.mSpriteName;
                uObjectMix.UniversalName = itemMix.mName;
                uObjectMix.stat.sGrade.Value = (int)MixGrade + 1;
                uObjectMix.stat.sTier.Value = itemMix.mTier;
                uObjectMix.stat.sMinAtt.Value = (long)(UnityEngine.Random.Range(itemMix.mAtt.Min, itemMix.mAtt.Max));
                uObjectMix.stat.sMaxAtt.Value = UnityEngine.Random.Range((int)uObjectMix.stat.sMinAtt.Value, itemMix.mAtt.Max);
                uObjectMix.stat.sAttSpeed.Value = UnityEngine.Random.Range(itemMix.mAttSpeed.Min, itemMix.mAttSpeed.Max);
                uObjectMix.stat.sCriticalDamage.Value = UnityEngine.Random.Range(itemMix.mCritical.Min, itemMix.mCritical.Max);
                uObjectMix.stat.sCriticalPercent.Value = UnityEngine.Random.Range(itemMix.mCriticalPercent.Min, itemMix.mCriticalPercent.Max);

                uObjectMix.stat.sDurabilityMax.Value = uObjectMix.stat.sDurability.Value = UnityEngine.Random.Range(itemMix.mDurability.Min, itemMix.mDurability.Max);

                uObjectMix.stat.sLevel.Value = 1;
                uObjectMix.stat.sMaxLevel.Value = Common.MaxLevel[uObjectMix.stat.sGrade.Value - 1];
                uObjectMix.stat.sExp.Value = 0;
                uObjectMix.stat.sExpMax.Value = levelitemMix.mExp;
                uObjectMix.stat.sReinforcement.Value = 0;
                uObjectMix.stat.sMaxReinforcement.Value = Common.MaxReinforceValue[uObjectMix.stat.sGrade.Value - 1];
                uObjectMix.stat.sReinforceAccPercent.Value = Common.ReinforceAbilityValue[uObjectMix.stat.sGrade.Value - 1];

                uObjectMix.stat.mAttributeType = itemMix.mAttributeType;
                uObjectMix.stat.sSellCost.Value = itemMix.mSellCost;
                uObjectMix.stat.sAttributeStoneMin.Value = itemMix.mAttributeStone.Min;
                uObjectMix.stat.sAttributeStoneMax.Value = itemMix.mAttributeStone.Max;
                uObjectMix.stat.mLegendFlag = itemMix.mLegendFlag;
                for (int i = 0; i < (int)HDDefine.Skill.Max; i++)
                {
                    uObjectMix.vSkill.Add(new HDStruct.SkillItem());
                }
                // Counter advance, registration, skill roll, ability setup and group count follow
                // the same order as in GambleBonus.
                mUniqueItemIndex++;
                AddItem(uObjectMix);
                SkillGamble(index, null);
                uObjectMix.InitAbility();               
               
                vWeaponUseInfo[itemMix.mGroup].nGetCount++;
                break;
            case HDDefine.ItemGambleType.BossDrop:

                break;
            // Tutorial draws its entry like Mix but sets attack and attack speed to fixed values
            // instead of rolling them, so every weapon from this path gets the same attack range
            // and speed. Critical values and durability are still rolled.
            case HDDefine.ItemGambleType.Tutorial:
                int RandomTier = GetGambleRandomTier(MixGrade, Common.FreeGambleRewardTier);
                List<HDStruct.WeaponInfo> AccList = mWeaponData.GetItem(MixGrade, RandomTier);
                int tRandomIndex = UnityEngine.Random.Range(0, AccList.Count);
                HDStruct.WeaponInfo item = AccList[tRandomIndex];
                while (!item.mMixFlag)
                {
                    tRandomIndex = UnityEngine.Random.Range(0, AccList.Count);
                    item = AccList[tRandomIndex];
                }
                if (item.mGrade == HDDefine.Grade.Star6 && HDChat.instance.CanChat())
                {
                    StringBuilder builder = new StringBuilder();
                    JsonWriter writer = new JsonWriter(builder);
                    writer.WriteObjectStart();
                    writer.WritePropertyName("name");
                    writer.Write(mNickName);
                    writer.WritePropertyName("type");
                    writer.Write(1);
                    writer.WritePropertyName("index");
                    writer.Write(item.mIndex);
                    writer.WriteObjectEnd();
                    HDChat.instance.Send(builder.ToString(), false, string.Empty);
                }
                HDStruct.WeaponLevelInfo levelitem = mWeaponeLevelData.GetWeaponInfo(MixGrade, 1);

                UniversalObject uObject = new UniversalObject();
                uObject.ItemInfoIndex = item.mIndex;
                index = mUniqueItemIndex;
                uObject.UniversalIndex = index;
                uObject.SpriteName = item.mSpriteName;
                uObject.UniversalName = item.mName;
                // The stored grade and the level-1 row both use MixGrade, as in the other inline
                // cases.
                uObject.stat.sGrade.Value = (int)MixGrade + 1;
                uObject.stat.sTier.Value = item.mTier;
                uObject.stat.sMinAtt.Value = 211;                
                uObject.stat.sMaxAtt.Value = 212;
                uObject.stat.sAttSpeed.Value = 1.817f;
                uObject.stat.sCriticalDamage.Value = UnityEngine.Random.Range(item.mCritical.Min, item.mCritical.Max);
                uObject.stat.sCriticalPercent.Value = UnityEngine.Random.Range(item.mCriticalPercent.Min, item.mCriticalPercent.Max);

                uObject.stat.sDurabilityMax.Value = uObject.stat.sDurability.Value = UnityEngine.Random.Range(item.mDurability.Min, item.mDurability.Max);

                uObject.stat.sLevel.Value = 1;
                uObject.stat.sMaxLevel.Value = Common.MaxLevel[uObject.stat.sGrade.Value - 1];
                uObject.stat.sExp.Value = 0;
                uObject.stat.sExpMax.Value = levelitem.mExp;
                uObject.stat.sReinforcement.Value = 0;
                uObject.stat.sMaxReinforcement.Value = Common.MaxReinforceValue[uObject.stat.sGrade.Value - 1];
                uObject.stat.sReinforceAccPercent.Value = Common.ReinforceAbilityValue[uObject.stat.sGrade.Value - 1];

                uObject.stat.mAttributeType = item.mAttributeType;
                uObject.stat.sSellCost.Value = item.mSellCost;
                uObject.stat.sAttributeStoneMin.Value = item.mAttributeStone.Min;
                uObject.stat.sAttributeStoneMax.Value = item.mAttributeStone.Max;
                uObject.stat.mLegendFlag = item.mLegendFlag;
                for (int i = 0; i < (int)HDDefine.Skill.Max; i++)
                {
                    uObject.vSkill.Add(new HDStruct.SkillItem());
                }
                // Registers the weapon in the same order as Mix: counter, AddItem, SkillGamble by
                // index, InitAbility, then the group count.
                mUniqueItemIndex++;
                AddItem(uObject);
                SkillGamble(index, null);
                uObject.InitAbility();
                
                vWeaponUseInfo[item.mGroup].nGetCount++;
                break;
        }
        // Stays -1 for any type whose case assigns no index.
        return index;
    }

    /// <summary>
    /// 선택뽑기 테스트 서드파티 용
    /// </summary>
    /// <param name="Index">무기 리스트의 인덱스</param>
    public int BuyItemSelect(int Index)
    {
        // Creates and registers the catalog entry at the given index directly, with no grade or
        // tier roll and no flag check, and returns its new unique index. Stats are still rolled
        // within the entry's ranges.
        int index = -1;
        HDStruct.WeaponInfo item1 = mWeaponData.GetWeaponInfo(Index);
        HDStruct.WeaponLevelInfo levelitem = mWeaponeLevelData.GetWeaponInfo(item1.mGrade, 1);

        // LegendItemGet receives the catalog index here as in BuyNetworkLegendItem, before the
        // item is built.
        LegendItemGet(item1.mIndex);

        UniversalObject uObject = new UniversalObject();
        uObject.ItemInfoIndex = item1.mIndex;
        // Takes the unique index from the shared counter, which is advanced just before AddItem.
        index = mUniqueItemIndex;
        uObject.UniversalIndex = index;
        uObject.SpriteName = item1.mSpriteName;
        uObject.UniversalName = item1.mName;
        // The grade comes from the entry itself, stored one-based and used at sGrade - 1 for the
        // per-grade tables.
        uObject.stat.sGrade.Value = (int)item1.mGrade + 1;
        uObject.stat.sTier.Value = item1.mTier;
        uObject.stat.sMinAtt.Value = (long)(UnityEngine.Random.Range(item1.mAtt.Min, item1.mAtt.Max));
        uObject.stat.sMaxAtt.Value = UnityEngine.Random.Range((int)uObject.stat.sMinAtt.Value, item1.mAtt.Max);
        uObject.stat.sAttSpeed.Value = UnityEngine.Random.Range(item1.mAttSpeed.Min, item1.mAttSpeed.Max);
        uObject.stat.sCriticalDamage.Value = UnityEngine.Random.Range(item1.mCritical.Min, item1.mCritical.Max);
        uObject.stat.sCriticalPercent.Value = UnityEngine.Random.Range(item1.mCriticalPercent.Min, item1.mCriticalPercent.Max);

        uObject.stat.sDurabilityMax.Value = uObject.stat.sDurability.Value = UnityEngine.Random.Range(item1.mDurability.Min, item1.mDurability.Max);

        uObject.stat.sLevel.Value = 1;
        uObject.stat.sMaxLevel.Value = Common.MaxLevel[uObject.stat.sGrade.Value - 1];
        uObject.stat.sExp.Value = 0;
        uObject.stat.sExpMax.Value = levelitem.mExp;
        uObject.stat.sReinforcement.Value = 0;
        uObject.stat.sMaxReinforcement.Value = Common.MaxReinforceValue[uObject.stat.sGrade.Value - 1];
        uObject.stat.sReinforceAccPercent.Value = Common.ReinforceAbilityValue[uObject.stat.sGrade.Value - 1];

        uObject.stat.mAttributeType = item1.mAttributeType;
        uObject.stat.sSellCost.Value = item1.mSellCost;
        uObject.stat.sAttributeStoneMin.Value = item1.mAttributeStone.Min;
        uObject.stat.sAttributeStoneMax.Value = item1.mAttributeStone.Max;
        uObject.stat.mLegendFlag = item1.mLegendFlag;
        for (int i = 0; i < (int)HDDefine.Skill.Max; i++)
        {
            uObject.vSkill.Add(new HDStruct.SkillItem());
        }
        // Advances the counter, then registers the object and rolls its skills by index before
        // InitAbility runs.
        mUniqueItemIndex++;
        AddItem(uObject);
        SkillGamble(index, null);
        uObject.InitAbility();

        // Counts the acquisition under the entry's group, as the other registering paths do.
        vWeaponUseInfo[item1.mGroup].nGetCount++;

        // Returns the index taken before the counter was advanced.
        return index;
    }

    /// <summary>
    /// 선택뽑기 테스트 서드파티 용,그레이드 선택 뽑기
    /// </summary>
    public int BuyItemSelectGrade(HDDefine.Grade grade)
    {
        // Rolls a tier for the given grade from FreeGambleRewardTier, picks an entry with mMixFlag
        // set and registers it as BuyItemSelect does. Unlike GambleBonus and Mix, the stored grade
        // and level row come from the entry's own mGrade, and no chat message is sent.
        int index = -1;
        int RandomTier = GetGambleRandomTier(grade, Common.FreeGambleRewardTier);
        List<HDStruct.WeaponInfo> AccList = mWeaponData.GetItem(grade, RandomTier);
        int tRandomIndex = UnityEngine.Random.Range(0, AccList.Count);
        HDStruct.WeaponInfo item2 = AccList[tRandomIndex];

        // Redraws positions until an entry with mMixFlag turns up, so the list for this grade and
        // tier must contain at least one.
        while (!item2.mMixFlag)
        {
            tRandomIndex = UnityEngine.Random.Range(0, AccList.Count);
            item2 = AccList[tRandomIndex];
        }
        // The level-1 row is looked up by the entry's own grade, matching the grade stored below.
        HDStruct.WeaponLevelInfo levelitem = mWeaponeLevelData.GetWeaponInfo(item2.mGrade, 1);

        UniversalObject uObject = new UniversalObject();
        uObject.ItemInfoIndex = item2.mIndex;
        index = mUniqueItemIndex;
        uObject.UniversalIndex = index;
        uObject.SpriteName = item2.mSpriteName;
        uObject.UniversalName = item2.mName;
        // Stored grade is the entry's mGrade plus one, so the Common tables are read at the
        // entry's enum value.
        uObject.stat.sGrade.Value = (int)item2.mGrade + 1;
        uObject.stat.sTier.Value = item2.mTier;
        uObject.stat.sMinAtt.Value = (long)(UnityEngine.Random.Range(item2.mAtt.Min, item2.mAtt.Max));
        uObject.stat.sMaxAtt.Value = UnityEngine.Random.Range((int)uObject.stat.sMinAtt.Value, item2.mAtt.Max);
        uObject.stat.sAttSpeed.Value = UnityEngine.Random.Range(item2.mAttSpeed.Min, item2.mAttSpeed.Max);
        uObject.stat.sCriticalDamage.Value = UnityEngine.Random.Range(item2.mCritical.Min, item2.mCritical.Max);
        uObject.stat.sCriticalPercent.Value = UnityEngine.Random.Range(item2.mCriticalPercent.Min, item2.mCriticalPercent.Max);

        uObject.stat.sDurabilityMax.Value =uObject.stat.sDurability.Value = UnityEngine.Random.Range(item2.mDurability.Min, item2.mDurability.Max);

        uObject.stat.sLevel.Value = 1;
        uObject.stat.sMaxLevel.Value = Common.MaxLevel[uObject.stat.sGrade.Value - 1];
        uObject.stat.sExp.Value = 0;
        uObject.stat.sExpMax.Value = levelitem.mExp;
        uObject.stat.sReinforcement.Value = 0;
        uObject.stat.sMaxReinforcement.Value = Common.MaxReinforceValue[uObject.stat.sGrade.Value - 1];
        uObject.stat.sReinforceAccPercent.Value = Common.ReinforceAbilityValue[uObject.stat.sGrade.Value - 1];

        uObject.stat.mAttributeType = item2.mAttributeType;
        uObject.stat.sSellCost.Value = item2.mSellCost;
        uObject.stat.sAttributeStoneMin.Value = item2.mAttributeStone.Min;
        uObject.stat.sAttributeStoneMax.Value = item2.mAttributeStone.Max;
        uObject.stat.mLegendFlag = item2.mLegendFlag;
        for (int i = 0; i < (int)HDDefine.Skill.Max; i++)
        {
            uObject.vSkill.Add(new HDStruct.SkillItem());
        }
        // Same registration order as the other BuyItem paths: counter, AddItem, SkillGamble by
        // index, then InitAbility.
        mUniqueItemIndex++;
        AddItem(uObject);
        SkillGamble(index, null);
        uObject.InitAbility();

        vWeaponUseInfo[item2.mGroup].nGetCount++;

        // Returns the unique index taken from the counter before it was advanced.
        return index;
    }

}
