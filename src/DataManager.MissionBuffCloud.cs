/*
 * Runs guide-mission and achievement progress and rewards, per-dungeon buff counts, transform
 * shake coroutines, gamble-ticket and refund counters, cloud save and load result handling with
 * ten-second watchdogs, and ranking submissions, all on the stored counters of one partial
 * DataManager. Guide progress is recorded by AddGuideCount, which clamps it to the mission's
 * condition and updates the button and label, and is paid out by GetGuideReward, which then moves
 * to the next mission. GetAchievementReward feeds the running claim count back into AddGuideCount.
 * Each save or load watchdog polls a flag that the matching cloud callback clears, so a timeout
 * process without its callback ends in a failure toast after ten seconds. A successful cloud load
 * replaces local data, writes it out, resets and quits the app after two seconds.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

using UnityEngine;
using UnityEngine.SceneManagement;

using LitJson;
using HDModel;
using HDPopup;
using HDDefine;
using HDStruct;
using TorsaZa;
using HDNetwork;
using JallaRo;
using HDTextLanguage;
using Model;

public partial class DataManager : MonoBehaviour
{
    /// <summary>
    /// Pays out the current guide mission when its progress meets the condition, then advances to
    /// the next one. sGuideMissionOrder is both the table index and the completion marker: once it
    /// reaches the table count, every call only shows the all-complete toast. Example: with five
    /// missions and order 5, 5 &gt; 5 is false, so nothing is paid.
    /// </summary>
    public void GetGuideReward()
    {
        if (mGuideMissionData.GetCount() > sGuideMissionOrder.Value)
        {
            // The sound plays before the condition check, so it also plays when the claim is
            // refused below.
            SoundManager.instance.SoundPlay(eSound.AchievementGet);
            GuideData Data = mGuideMissionData.GetData(sGuideMissionOrder.Value);
            // Progress comes from AddGuideCount; below the condition, for example 3 of 5, only the
            // condition-lack toast is shown and nothing changes.
            if (Data.nRewardCondition <= sGuideMissionNowValue.Value)
            {
                switch (Data.eRewardType)
                {
                    case RewardType.Gold:
                        {
                            addGold(Data.nRewardValue);
                            PopupManager.instance.CreateToast((TextManager.instance.GetText("GuideMissionRewardGoldText")));
                        }
                        break;
                    case RewardType.Cash:
                        {
                            // The cash balance and the lifetime magic-stone total both grow by the
                            // reward value, and the magic-stone UI is refreshed here because these
                            // fields are set directly.
                            sCash.Value += Data.nRewardValue;
                            sGetTotalMagicStone.Value += Data.nRewardValue;
                            RefreshMagicStoneUI();
                            PopupManager.instance.CreateToast((TextManager.instance.GetText("GuideMissionRewardCashText")));
                        }
                        break;
                    case RewardType.NormalGambleTicket:
                        {
                            // When the inventory check reports full, the method returns before the
                            // order advances, so the same reward stays claimable on a later call.
                            if (instance.isInventoryFullAndAdvice(0))
                            {
                                return;
                            }

                            // Ticket rewards are not stored as tickets; they open the gamble popup
                            // at once with the matching gamble type and a grade argument of 0.
                            ArtifactGamblePopup popup =
                                PopupManager.instance.CreatePopup<ArtifactGamblePopup>(PopupType.GamblePopup);
                            popup.Setting(ItemGambleType.Normal, 0);
                        }
                        break;
                    case RewardType.FireAttributeStone:
                        {
                            // Each attribute-stone reward adds nRewardValue stones of the matching
                            // element; unlike gold and cash, no toast is shown.
                            addAttributeGoods(AttributeGoodsType.Stone, AttributeType.Fire, Data.nRewardValue);
                        }
                        break;
                    case RewardType.WaterAttributeStone:
                        {
                            addAttributeGoods(AttributeGoodsType.Stone, AttributeType.Water, Data.nRewardValue);
                        }
                        break;
                    case RewardType.ThunderAttributeStone:
                        {
                            addAttributeGoods(AttributeGoodsType.Stone, AttributeType.Thunder, Data.nRewardValue);
                        }
                        break;
                    case RewardType.EarthAttributeStone:
                        {
                            addAttributeGoods(AttributeGoodsType.Stone, AttributeType.Earth, Data.nRewardValue);
                        }
                        break;
                    case RewardType.DarkAttributeStone:
                        {
                            addAttributeGoods(AttributeGoodsType.Stone, AttributeType.Dark, Data.nRewardValue);
                        }
                        break;
                    case RewardType.LightAttributeStone:
                        {
                            addAttributeGoods(AttributeGoodsType.Stone, AttributeType.Light, Data.nRewardValue);
                        }
                        break;
                    case RewardType.NeutralAttributeStone:
                        {
                            addAttributeGoods(AttributeGoodsType.Stone, AttributeType.Neutral, Data.nRewardValue);
                        }
                        break;
                    case RewardType.BestGambleTicket:
                        {
                            if (instance.isInventoryFullAndAdvice(0))
                            {
                                return;
                            }

                            ArtifactGamblePopup popup =
                                PopupManager.instance.CreatePopup<ArtifactGamblePopup>(PopupType.GamblePopup);
                            popup.Setting(ItemGambleType.Best, 0);
                        }
                        break;
                    case RewardType.Define1Ticket:
                        {
                            if (instance.isInventoryFullAndAdvice(0))
                            {
                                return;
                            }

                            ArtifactGamblePopup popup =
                                PopupManager.instance.CreatePopup<ArtifactGamblePopup>(PopupType.GamblePopup);
                            popup.Setting(ItemGambleType.Define1, 0);
                        }
                        break;
                    case RewardType.Define2Ticket:
                        {
                            if (instance.isInventoryFullAndAdvice(0))
                            {
                                return;
                            }

                            ArtifactGamblePopup popup =
                                PopupManager.instance.CreatePopup<ArtifactGamblePopup>(PopupType.GamblePopup);
                            popup.Setting(ItemGambleType.Define2, 0);
                        }
                        break;
                    case RewardType.Define3Ticket:
                        {
                            if (instance.isInventoryFullAndAdvice(0))
                            {
                                return;
                            }

                            ArtifactGamblePopup popup =
                                PopupManager.instance.CreatePopup<ArtifactGamblePopup>(PopupType.GamblePopup);
                            popup.Setting(ItemGambleType.Define3, 0);
                        }
                        break;
                    case RewardType.Define4Ticket:
                        {
                            if (instance.isInventoryFullAndAdvice(0))
                            {
                                return;
                            }

                            ArtifactGamblePopup popup =
                                PopupManager.instance.CreatePopup<ArtifactGamblePopup>(PopupType.GamblePopup);
                            popup.Setting(ItemGambleType.Define4, 0);
                        }
                        break;
                    case RewardType.Define5Ticket:
                        {
                            if (instance.isInventoryFullAndAdvice(0))
                            {
                                return;
                            }

                            // Define5 and Define6 tickets first get a grade from
                            // BuyItemSelectGrade, seeded with their star grade, and pass that
                            // grade to the popup in place of 0.
                            int buyGrade = instance.BuyItemSelectGrade(Grade.Star5);
                            ArtifactGamblePopup popup =
                                PopupManager.instance.CreatePopup<ArtifactGamblePopup>(PopupType.GamblePopup);
                            popup.Setting(ItemGambleType.Define5, buyGrade);
                        }
                        break;
                    case RewardType.Define6Ticket:
                        {
                            if (instance.isInventoryFullAndAdvice(0))
                            {
                                return;
                            }
                            int buyGrade = instance.BuyItemSelectGrade(Grade.Star6);
                            ArtifactGamblePopup popup =
                                PopupManager.instance.CreatePopup<ArtifactGamblePopup>(PopupType.GamblePopup);
                            popup.Setting(ItemGambleType.Define6, buyGrade);
                        }
                        break;
                }

                // Every reward type reaches this point, including any type with no case, which
                // advances the order without paying anything. Progress restarts at 0 for the next
                // mission.
                sGuideMissionOrder.Value++;
                sGuideMissionNowValue.Value = 0;
                // The new-mission marker is hidden because the next mission starts with no
                // progress.
                GM.GuideNewSprite.SetActive(false);
                GuideMissionRefresh();
            }
            else
            {
                PopupManager.instance.CreateToast(TextManager.instance.GetText("Common_ConditionLack"));
            }
        }
        else
        {
            PopupManager.instance.CreateToast(TextManager.instance.GetText("GuideMissionAllCompleteText"));
        }
    }

    /// <summary>
    /// Records progress on the current guide mission and ignores events whose type differs from the
    /// mission's type. Example: a counting mission at 4 of 10 called with count 0 moves to 5;
    /// called with count 12 it becomes 12 and is then clamped to 10.
    /// </summary>
    public void AddGuideCount(GuideMissionType type, int count = 0)
    {
        // No mission remains once the order reaches the table count, and this check keeps GetData
        // from being asked for an index past the table.
        if (mGuideMissionData.GetCount() <= sGuideMissionOrder.Value)
        {
            return;
        }

        GuideData Data = mGuideMissionData.GetData(sGuideMissionOrder.Value);
        if(Data.eMissionType == type)
        {
            switch (type)
            {
                // These types report a current level or total rather than an increment, so count
                // overwrites the progress; a call that leaves count at its default of 0 sets
                // progress to 0.
                case GuideMissionType.HeroHouseUpgrade:
                case GuideMissionType.AttributeHouseUpgrade:
                case GuideMissionType.RebirthHouseUpgrade:
                case GuideMissionType.ForgeHouseUpgrade:
                case GuideMissionType.SpiritHouseUpgrade:
                case GuideMissionType.MarketUpgrade:
                case GuideMissionType.LengedForgeUpgrade:
                case GuideMissionType.AchievementGet:
                    sGuideMissionNowValue.Value = count;
                    break;
                case GuideMissionType.ItemRepair:
                    // A single repair completes the mission by jumping straight to the condition.
                    sGuideMissionNowValue.Value = Data.nRewardCondition;
                    break;
                default:
                    // For other types, a non-zero count is taken as the new total, while 0 means
                    // one more event.
                    if(count != 0)
                    {
                        sGuideMissionNowValue.Value = count;
                    }
                    else
                    {
                        sGuideMissionNowValue.Value++;
                    }
                    break;
            }

            // Progress is clamped to the condition, so 12 of 10 is stored as 10 and the label
            // never shows more than the target.
            if(Data.nRewardCondition <= sGuideMissionNowValue.Value)
            {
                sGuideMissionNowValue.Value = Data.nRewardCondition;
            }

            // A met mission always turns the button white; the new marker is shown only when
            // GuideMissionHideFlag is also set.
            if(Data.nRewardCondition <= sGuideMissionNowValue.Value && GM.GuideMissionHideFlag)
            {
                GM.GuideNewSprite.SetActive(true);
                // The default, hover and pressed colours are all set to the sprite's white so the
                // button shows white in every state.
                GM.GuideGetButtonSprite.color = new Color(1.0f, 1.0f, 1.0f);
                GM.GuideGetButton.defaultColor = GM.GuideGetButtonSprite.color;
                GM.GuideGetButton.hover = GM.GuideGetButtonSprite.color;
                GM.GuideGetButton.pressed = GM.GuideGetButtonSprite.color;

                GM.GuideTitleLabel.SetText(new string[] {Data.nRewardCondition.ToString(), Data.nRewardCondition.ToString()});
            }
            else if(Data.nRewardCondition <= sGuideMissionNowValue.Value)
            {
                GM.GuideGetButtonSprite.color = new Color(1.0f, 1.0f, 1.0f);
                GM.GuideGetButton.defaultColor = GM.GuideGetButtonSprite.color;
                GM.GuideGetButton.hover = GM.GuideGetButtonSprite.color;
                GM.GuideGetButton.pressed = GM.GuideGetButtonSprite.color;
            }

            // The label receives the current progress and the target, for example 7 and 10.
            GM.GuideTitleLabel.SetText(new string[] {sGuideMissionNowValue.Value.ToString(), Data.nRewardCondition.ToString()});
        }
    }

    /// <summary>
    /// Sets an achievement's progress to point only when point is not lower than the stored value,
    /// so progress never goes backward. Example: stored 50 with point 40 stays 50; point 60 stores
    /// 60. The new marker can be turned on here but is never turned off.
    /// </summary>
    public void AddAchievementCountDirect(AchievementType type, int point)
    {
        if(vAchievementList[type].nNowCompleteCount <= point)
        {
            vAchievementList[type].nNowCompleteCount = point;
        }

        // nOrder indexes the next unclaimed tier; once it reaches the tier count, the type is
        // fully claimed and no tier is looked up.
        if(mAchievementData.GetAchievementCount(type) > vAchievementList[type].nOrder)
        {
            if(vAchievementList[type].nNowCompleteCount >= mAchievementData.GetData(type, vAchievementList[type].nOrder).nRewardCondition)
            {
                GM.AchievementNewSprite.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Adds point to an achievement's progress, with 1 as one event, and shows the new marker when
    /// the current tier is met. For three types it also reports to the leaderboard and to Google
    /// Play achievements.
    /// </summary>
    public void AddAchievementCount(AchievementType type, int point = 1)
    {
        vAchievementList[type].nNowCompleteCount += point;
        if (mAchievementData.GetAchievementCount(type) > vAchievementList[type].nOrder)
        {
            if (vAchievementList[type].nNowCompleteCount >= mAchievementData.GetData(type, vAchievementList[type].nOrder).nRewardCondition)
            {
                GM.AchievementNewSprite.SetActive(true);
            }
        }

        switch (type)
        {
            case AchievementType.MonsterKill:
                {
                    // The leaderboard score is sent only when the total lands exactly on a
                    // multiple of ten, for example 30 but not 31; a point above 1 can step past a
                    // multiple and skip that send.
                    if (vAchievementList[type].nNowCompleteCount % 10 == 0)
                    {
                        // Leaderboard keyword indices 0, 1 and 2 belong to monster kills, item
                        // gets and rebirths.
                        SocialManager.instance.SetLeaderBoardScore(Common.LeaderBoardKeyword[0], vAchievementList[type].nNowCompleteCount);   
                    }

                    // A non-empty string from isCompleteAchiev is passed to SetAchievement; null
                    // or empty sends nothing.
                    string str = mGPAchivementData.isCompleteAchiev(type, vAchievementList[type].nNowCompleteCount);
                    if (!String.IsNullOrEmpty(str))
                    {
                        SocialManager.instance.SetAchievement(str, SocialType.GooglePlay);
                    }
                }
                break;
            case AchievementType.ItemGet:
                {
                    if (vAchievementList[type].nNowCompleteCount % 10 == 0)
                    {
                        SocialManager.instance.SetLeaderBoardScore(Common.LeaderBoardKeyword[1], vAchievementList[type].nNowCompleteCount);
                    }

                    string str = mGPAchivementData.isCompleteAchiev(type, vAchievementList[type].nNowCompleteCount);
                    if (!String.IsNullOrEmpty(str))
                    {
                        SocialManager.instance.SetAchievement(str, SocialType.GooglePlay);
                    }
                }
                break;
            case AchievementType.Rebirth:
                {
                    if (vAchievementList[type].nNowCompleteCount % 10 == 0)
                    {
                        SocialManager.instance.SetLeaderBoardScore(Common.LeaderBoardKeyword[2], vAchievementList[type].nNowCompleteCount);
                    }

                    string str = mGPAchivementData.isCompleteAchiev(type, vAchievementList[type].nNowCompleteCount);
                    if (!String.IsNullOrEmpty(str))
                    {
                        SocialManager.instance.SetAchievement(str, SocialType.GooglePlay);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Sums the progress of every achievement type by casting each index from 0 to Count-1 to
    /// AchievementType, so the enum values must run from zero without gaps to match the list's
    /// keys. Example: 120 kills and 30 items give 150.
    /// </summary>
    public int AchievementTotalCompleteCount()
    {
        int totalValue = 0;
        for (int i = 0; i < vAchievementList.Count; i++)
        {
            totalValue += vAchievementList[(AchievementType) i].nNowCompleteCount;
        }

        return totalValue;
    }

    /// <summary>
    /// Reports whether any type's current tier is met and stops at the first such type. Types past
    /// their last tier are skipped, so no missing tier is looked up.
    /// </summary>
    public bool GetPossibleAchievReward()
    {
        for (int i = 0; i < (int)AchievementType.Count; i++)
        {
            if(mAchievementData.GetAchievementCount((AchievementType)i) > vAchievementList[(AchievementType)i].nOrder)
            {
                AchievementLocalData Data = mAchievementData.GetData((AchievementType)i, vAchievementList[(AchievementType)i].nOrder);
                if(vAchievementList[(AchievementType)i].nNowCompleteCount >= Data.nRewardCondition)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Claims the current tier of one achievement if it is met. The payout is made, nOrder and the
    /// total claim count advance, and that count is forwarded to the AchievementGet guide mission.
    /// The tier is looked up without comparing nOrder to the tier count, so callers must pass a
    /// type that still has an unclaimed tier.
    /// </summary>
    public void GetAchievementReward(AchievementType type)
    {
        AchievementLocalData Data = mAchievementData.GetData(type, vAchievementList[type].nOrder);
        if(vAchievementList[type].nNowCompleteCount >= Data.nRewardCondition)
        {
            // Only gold and cash rewards pay anything; any other reward type still advances the
            // tier.
            switch (Data.eRewardType)
            {
                case RewardType.Gold:
                    addGold(Data.nRewardValue);
                    break;
                case RewardType.Cash:
                    addCash(Data.nRewardValue);
                    break;
            }
            vAchievementList[type].nOrder++;
            GetAchievementCount.Value++;

            // The running claim count is passed as a total, which AddGuideCount stores as-is for
            // AchievementGet missions.
            AddGuideCount(GuideMissionType.AchievementGet, GetAchievementCount.Value);
        }

        // The marker is recomputed over all types, so it turns off only when no tier anywhere can
        // be claimed.
        GM.AchievementNewSprite.SetActive(GetPossibleAchievReward());
    }

    /// <summary>
    /// Extends one dungeon's buff by addTime on top of any time left, marks it in use, shows its
    /// icon and recounts the accumulating buffs in every dungeon. Example: 300 left plus 600 bought
    /// gives 900.
    /// </summary>
    public void BuyBuff(DungeonType eDungeonType, BuffType eBuffType, long addTime)
    {
        vBuffData[eDungeonType][eBuffType].longTime += addTime;
        vBuffData[eDungeonType][eBuffType].bUseFlag = true;

        mDungeonObjectList[eDungeonType].BuffObjects[(int)eBuffType].SetActive(true);

        BuffActiveCountRefresh();
        mDungeonObjectList[eDungeonType].BuffAccCountLabelRefresh();
    }

    /// <summary>
    /// Recounts, for each dungeon, how many accumulating buff types have time left. Each count is
    /// reset to 0 first so that repeated calls do not pile up.
    /// </summary>
    public void BuffActiveCountRefresh()
    {
        for (int i = 0; i < (int) DungeonType.Count; i++)
        {
            sBuffAccCount[i].Value = 0;
            for (int j = 0; j < (int)BuffType.Count; j++)
            {
                // A buff counts when its remaining time is above zero, whatever bUseFlag holds.
                if (vBuffData[(DungeonType)i][(BuffType)j].longTime > 0)
                {
                    // Only these four buff types add to the count; the other buff types never do.
                    if (j == (int) BuffType.GoldBuff || j == (int) BuffType.MonsterBoss || j == (int) BuffType.DoubleItem || j == (int) BuffType.MagicPowderIncrease)
                    {
                        sBuffAccCount[i].Value++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns CommonBuffAcc plus 0.1 for each counted buff; with b as CommonBuffAcc and three
    /// counted buffs, the result is b + 0.3.
    /// </summary>
    public float BuffActiveAccValue(DungeonType dType)
    {
        return ( Common.CommonBuffAcc + (0.1f * sBuffAccCount[(int)dType].Value));
    }

    /// <summary>
    /// Rebuilds in-use flags, icons, labels and the per-dungeon count from stored remaining times.
    /// Buffs with no time left are not touched, so their flags and icons are not switched off here.
    /// </summary>
    public void BuffInitialize()
    {
        for (int i = 0; i < (int)DungeonType.Count; i++)
        {
            sBuffAccCount[i].Value = 0;
            for (int j = 0; j < (int) BuffType.Count; j++)
            {
                if (vBuffData[(DungeonType)i][(BuffType)j].longTime > 0)
                {
                    vBuffData[(DungeonType) i][(BuffType) j].bUseFlag = true;
                    mDungeonObjectList[(DungeonType) i].BuffObjects[j].SetActive(true);
                    mDungeonObjectList[(DungeonType) i].BuffAccCountLabelRefresh();

                    if (j == (int) BuffType.GoldBuff || j == (int) BuffType.MonsterBoss || j == (int) BuffType.DoubleItem || j == (int) BuffType.MagicPowderIncrease)
                    {
                        sBuffAccCount[i].Value++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits about 0.03 seconds, then jitters the transform's local position inside a sphere of
    /// radius Shake until EndTime seconds have passed since the start, and finally puts it back.
    /// EndTime includes the initial wait, so 0.5 gives about 0.47 seconds of shaking.
    /// </summary>
    public IEnumerator ObjectShake(Transform trans, float EndTime, float Shake = 0.01f)
    {
        float ShakeTime = 0;
        while (ShakeTime < 0.03f)
        {
            ShakeTime += Time.deltaTime;
            yield return null;
        } 
        // The rest position is captured after the wait, so any move made during the wait becomes
        // the position that is restored at the end.
        Vector3 BackupPosition = trans.localPosition;
        while (EndTime > ShakeTime)
        {
            trans.localPosition = BackupPosition + UnityEngine.Random.insideUnitSphere * Shake;
            ShakeTime += Time.deltaTime;
            yield return null;
        }
        trans.localPosition = BackupPosition;
    }

    /// <summary>
    /// Shakes two transforms with the same random offset each frame so they move together, and
    /// restores them to the given origins rather than to the positions they held. Only index 0 and
    /// index 1 of each array are read, so both arrays need at least two entries.
    /// </summary>
    public IEnumerator ObjectShakes(Transform[] trans, Vector3[] origin, float EndTime, float Shake = 0.01f)
    {
        float ShakeTime = 0;
        while (ShakeTime < 0.03f)
        {
            ShakeTime += Time.deltaTime;
            yield return null;
        } 
        Vector3 BackupPosition1 = origin[0];
        Vector3 BackupPosition2 = origin[1];
        while (EndTime > ShakeTime)
        {
            Vector3 random = UnityEngine.Random.insideUnitSphere;
            trans[0].localPosition = BackupPosition1 + random * Shake;
            trans[1].localPosition = BackupPosition2 + random * Shake;
            ShakeTime += Time.deltaTime;
            yield return null;
        }
        trans[0].localPosition = origin[0];
        trans[1].localPosition = origin[1];
    }

    /// <summary>
    /// Only Normal and Best tickets are counted; other gamble types are ignored.
    /// </summary>
    public void addGambleTicket(ItemGambleType eType, int count)
    {
        switch (eType)
        {
            case ItemGambleType.Normal:
                sGambleNormal.Value += count;
                break;
            case ItemGambleType.Best:
                sGambleBest.Value += count;
                break;
        }
    }

    /// <summary>
    /// Subtracts count from the same two counters that addGambleTicket fills; other gamble types
    /// are ignored.
    /// </summary>
    public void useGambleTicket(ItemGambleType eType, int count)
    {
        switch (eType)
        {
            case ItemGambleType.Normal:
                sGambleNormal.Value -= count;
                break;
            case ItemGambleType.Best:
                sGambleBest.Value -= count;
                break;
        }
    }

    /// <summary>
    /// Starts the ten-second watchdog for a cloud save; CloudSaveDataCallback clears savingflag to
    /// stop it.
    /// </summary>
    public void savingTimeoutProcess()
    {
        savingflag = true;
        StartCoroutine(savingTimeoutCo());
    }

    /// <summary>
    /// Polls each frame against real time since startup, which Time.timeScale does not affect. If
    /// ten seconds pass with the flag still set, the coroutine releases the touch block, shows a
    /// failure toast and clears the flag, which ends the loop.
    /// </summary>
    IEnumerator savingTimeoutCo()
    {
        float startTime = Time.realtimeSinceStartup;
        while(savingflag == true)
        {
            if(Time.realtimeSinceStartup - startTime > 10.0f)
            {
                TouchBlock(false, false);
                PopupManager.instance.CreateToast(TextManager.instance.GetText("SaveFailedText"));
                savingflag = false;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Starts the same kind of watchdog for a cloud load; CloudLoadDataCallback clears loadingflag
    /// to stop it.
    /// </summary>
    public void loadingTimeoutProcess()
    {
        loadingflag = true;
        StartCoroutine(loadingTimeoutCo());
    }

    IEnumerator loadingTimeoutCo()
    {
        float startTime = Time.realtimeSinceStartup;
        while(loadingflag == true)
        {
            if(Time.realtimeSinceStartup - startTime > 10.0f)
            {
                TouchBlock(false, false);
                PopupManager.instance.CreateToast(TextManager.instance.GetText("LoadFailedText"));
                loadingflag = false;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Stops the save watchdog, releases the touch block and shows one text popup for each listed
    /// result; codes that are not listed show nothing.
    /// </summary>
    public void CloudSaveDataCallback(CloudResultCode result)
    {
        savingflag = false;
        TouchBlock(false, false);
        switch (result)
        {
            case CloudResultCode.LowAppVersion:
                PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("AppVersionErrorText"), false, PopupAddType.Overlap);
                break;
            case CloudResultCode.EmptySaveData:
                PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("EmptySaveDataText"), false, PopupAddType.Overlap);
                break;
            case CloudResultCode.LessPlayTime:
                PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("LessPlayTimeText"), false, PopupAddType.Overlap);
                break;
            case CloudResultCode.TokenMissMatch:
                PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("SignTokenErrorText"), false, PopupAddType.Overlap);
                break;
            case CloudResultCode.UnknownError:
                PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("SaveFailedText"), false, PopupAddType.Overlap);
                break;
            case CloudResultCode.SaveFailed:
                PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("SaveFailedText"), false, PopupAddType.Overlap);
                break;
            case CloudResultCode.SaveSuccess:
                PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("SaveSuccessedText"), false, PopupAddType.Overlap);
                break;
        }
    }

    /// <summary>
    /// On a successful load, the downloaded bytes replace local data, are written out, and the app
    /// resets and quits. Every other listed result only shows a message.
    /// </summary>
    public void CloudLoadDataCallback(CloudResultCode result, byte[] data)
    {
        Debug.Log("TelviNo CloudLoadDataCallback : " + result);
        loadingflag = false;
        TouchBlock(false, false);
        switch (result)
        {
            case CloudResultCode.LessPlayTime:
                PopupManager.instance.CreateToast(TextManager.instance.GetText("LoadLessPlayTimeText"));
                break;
            case CloudResultCode.LoadSuccess:
                // The state in play is saved first, so that data that does not read through can
                // be undone by reading this save back.
                SaveDataFile();
                mAttend28RewardLastGotDate = HDTime.Time;
                ReadDataFile(true, data);
                // Data that does not read through is a failed load.
                if (!LoadDataFileCompleteFlag)
                {
                    ReadDataFile(false);
                    PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("LoadFailedText"), false, PopupAddType.Overlap);
                    break;
                }
                // Touch stays blocked from here until the app quits.
                TouchBlock(true, true);
                // The SaveData key is deleted before the loaded data is saved again below.
                PlayerPrefs.DeleteKey("SaveData");
                // A token carried by the loaded data replaces the server confirm token only when
                // present, and it is cleared either way so it is not applied twice.
                if (!String.IsNullOrEmpty(mLoadConfirmToken))
                {
                    mServerConfirmToken = mLoadConfirmToken;
                }
                mLoadConfirmToken = string.Empty;

                // NotSaveFlag is false only for this SaveDataFile call; it is set back to true,
                // together with m_bNowSavingFlag, before DataReset runs.
                NotSaveFlag = false;
                SaveDataFile();
                
               
                NotSaveFlag = true; 
                m_bNowSavingFlag = true;
                instance.DataReset();
                
                PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("LoadSuccessReStart"), false, PopupAddType.Overlap);
                // The restart popup stays up for the two seconds that QuitCo waits before
                // quitting.
                StartCoroutine(QuitCo());
                break;
            case CloudResultCode.LoadFailed:
                PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("LoadFailedText"), false, PopupAddType.Overlap);
                break;
            case CloudResultCode.LowAppVersion:
                PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("AppVersionErrorText"), false, PopupAddType.Overlap);
                break;
            case CloudResultCode.EmptySaveData:
                PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("EmptySaveDataText"), false, PopupAddType.Overlap);
                break;
            case CloudResultCode.TokenMissMatch:
                PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("SignTokenErrorText"), false, PopupAddType.Overlap);
                break;
            case CloudResultCode.UnknownError:
                PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("LoadFailedText"), false, PopupAddType.Overlap);
                break;
        }
    }

    IEnumerator QuitCo()
    {
        yield return new WaitForSeconds(2.0f);
        // Application.Quit does nothing in the Unity editor, so the app only exits in a built
        // player.
        Application.Quit();
    }

    /// <summary>
    /// Uses the same save, flag and DataReset order as the cloud-load path, but reloads the Logo
    /// scene instead of quitting.
    /// </summary>
    public void ChangeLanguage()
    {
        SaveDataFile();

        m_bNowSavingFlag = true;
        NotSaveFlag = true;

        DataReset();
        StartCoroutine(LoadLogoScene());
    }

    public void sendVOC(string email, string message)
    {
        Slack mSlack = new Slack();
        mSlack.addParam("email", email);
        // The SaveData PlayerPrefs string is decoded from Base64 into bytes;
        // Convert.FromBase64String throws FormatException when the string is not valid Base64.
        mSlack.PushVoc(Slack.Channel.VOC, message, Convert.FromBase64String(PlayerPrefs.GetString("SaveData")));
    }

    public void sendGetSuperItem(string Name, string type, int index, string WeaponName, int usingCost)
    {
        Slack mSlack = new Slack();
        // WeaponName is a text key, and it is looked up through TextManager before it is sent.
        mSlack.PushGetItem(Slack.Channel.VOC, Name, type, index, TextManager.instance.GetText(WeaponName), usingCost);
    }

    /// <summary>
    /// Releases the touch block and loads the Logo scene asynchronously, yielding each frame until
    /// the operation is done.
    /// </summary>
    public IEnumerator LoadLogoScene()
    {
        TouchBlock(false, false);
        AsyncOperation sync = SceneManager.LoadSceneAsync("Logo");

        while (!sync.isDone)
        {
            yield return true;
        }
    }

    /// <summary>
    /// Refund credit is kept separately for each payment type; other types are ignored.
    /// </summary>
    public void addRefund(PaymentType pType, int Cost)
    {
        switch (pType)
        {
            case PaymentType.Gold:
                sRefundGold.Value += Cost;
                break;
            case PaymentType.MagicStone:
                sRefundMagicStone.Value += Cost;
                break;
            case PaymentType.MagicPowder:
                sRefundMagicPowder.Value += Cost;
                break;
        }
    }

    /// <summary>
    /// Returns the stored credit for the type, or 0 for any other type; the Cost argument does not
    /// affect the result.
    /// </summary>
    public int getRefund(PaymentType pType, int Cost)
    {
        switch (pType)
        {
            case PaymentType.Gold:
                return sRefundGold.Value;
            case PaymentType.MagicStone:
                return sRefundMagicStone.Value;
            case PaymentType.MagicPowder:
                return sRefundMagicPowder.Value;
        }
        return 0;
    }

    /// <summary>
    /// Deducts Cost from the matching credit; other types are ignored.
    /// </summary>
    public void useRefund(PaymentType pType, int Cost)
    {
        switch (pType)
        {
            case PaymentType.Gold:
                sRefundGold.Value -= Cost;
                break;
            case PaymentType.MagicStone:
                sRefundMagicStone.Value -= Cost;
                break;
            case PaymentType.MagicPowder:
                sRefundMagicPowder.Value -= Cost;
                break;
        }
    }

    /// <summary>
    /// Collects each dungeon whose best level is above 1 and above its last ranked floor, and
    /// records those floors as ranked. The request is sent only if at least one floor changed and
    /// the user has an id, is not flagged as abusing and has a cloud access id. Example: best 40
    /// against ranked 35 sends 40 and stores 40; best 35 against 35 adds nothing.
    /// </summary>
    public void RebirthNewRecord()
    {
        Debug.Log("환생 점수 송신");
        Web_RankingInfo ranking = new Web_RankingInfo();
        bool flag = false;
        for (int i = 0; i < (int) DungeonType.Count; i++)
        {
            if(vDungeonDataList[(DungeonType)i].sDungeonBestLevel.Value > 1 && vDungeonDataList[(DungeonType)i].sDungeonBestLevel.Value > vRankingList[(DungeonType)i].nFloor.Value)
            {
                ranking.mSnedingRankingList.Add((DungeonType)i, vDungeonDataList[(DungeonType)i].sDungeonBestLevel.Value);
                // The ranked floor is updated locally whether or not the request below goes out.
                vRankingList[(DungeonType)i].nFloor.Value = vDungeonDataList[(DungeonType)i].sDungeonBestLevel.Value;
                flag = true;
            }
        }

        if (!String.IsNullOrEmpty(instance.UniqueID) && !instance.IsAbusingUser &&
            !String.IsNullOrEmpty(CloudSaveManager.GetAccessId()) && flag)
        {
            NetworkManager.instance.Web_Request(ranking);
            GM.mRankingInfoRefreshTime = 0f;
        }
        else
        {
            ranking = null;
        }
    }

    /// <summary>
    /// Collects floors the same way as RebirthNewRecord, but sends whenever the identity checks
    /// pass, even when no floor was added.
    /// </summary>
    public void TotalNewRecord()
    {
        Debug.Log("환생 점수 송신");
        Web_RankingInfo ranking = new Web_RankingInfo();
        for (int i = 0; i < (int)DungeonType.Count; i++)
        {
            if(vDungeonDataList[(DungeonType)i].sDungeonBestLevel.Value > 1 && vDungeonDataList[(DungeonType)i].sDungeonBestLevel.Value > vRankingList[(DungeonType)i].nFloor.Value)
            {
                ranking.mSnedingRankingList.Add((DungeonType)i, vDungeonDataList[(DungeonType)i].sDungeonBestLevel.Value);
                vRankingList[(DungeonType)i].nFloor.Value = vDungeonDataList[(DungeonType)i].sDungeonBestLevel.Value;
            }
        }

        if (!String.IsNullOrEmpty(instance.UniqueID) && !instance.IsAbusingUser &&
            !String.IsNullOrEmpty(CloudSaveManager.GetAccessId()))
        {
            NetworkManager.instance.Web_Request(ranking);
            GM.mRankingInfoRefreshTime = 0f;
        }
        else
        {
            ranking = null;
        }
    }

    /// <summary>
    /// Collects floors as RebirthNewRecord does, then also offers nFloor for dType when it beats
    /// the ranked floor and dType was not already added, storing the party level with it. Example:
    /// ranked 20, best 18 and nFloor 22 add 22 for dType; with a best of 25 the loop adds 25 and
    /// nFloor is skipped.
    /// </summary>
    public void newRecord(DungeonType dType, int nFloor)
    {
        Debug.Log("점수 송신");
        bool flag = false;
        Web_RankingInfo ranking = new Web_RankingInfo();
        
        for (int i = 0; i < (int) DungeonType.Count; i++)
        {
            if (vDungeonDataList[(DungeonType) i].sDungeonBestLevel.Value > vRankingList[(DungeonType) i].nFloor.Value && 
                vDungeonDataList[(DungeonType) i].sDungeonBestLevel.Value > 1)
            {
                ranking.mSnedingRankingList.Add((DungeonType) i, vDungeonDataList[(DungeonType) i].sDungeonBestLevel.Value);
                vRankingList[(DungeonType) i].nFloor.Value = vDungeonDataList[(DungeonType) i].sDungeonBestLevel.Value;
                flag = true;
            }
        }

        // The ContainsKey check keeps dType from being added a second time when the loop already
        // added it.
        if (nFloor > vRankingList[dType].nFloor.Value && ranking.mSnedingRankingList.ContainsKey(dType) == false)
        {
            vRankingList[dType].nFloor.Value = nFloor;
            ranking.mSnedingRankingList.Add(dType, nFloor);
            vRankingList[dType].nPartyLevel.Value = vDungeonDataList[dType].mPartyLevel.Value;
            flag = true;
        }

        if (!String.IsNullOrEmpty(instance.UniqueID) && !instance.IsAbusingUser &&
            !String.IsNullOrEmpty(CloudSaveManager.GetAccessId()) && flag)
        {
            NetworkManager.instance.Web_Request(ranking);
            GM.mRankingInfoRefreshTime = 0f;
        }
        else
        {
            ranking = null;
        }
    }
}
