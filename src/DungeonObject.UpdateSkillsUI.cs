using UnityEngine;
using HDDefine;
using HDStruct;
using LitJson;
using HDTextLanguage;

public partial class DungeonObject : MonoBehaviour
{
    void Update()
    {
        // One delta per frame is shared by every timer of this dungeon.
        mCommonDeltaTime = Time.deltaTime;

        switch (mDungeonType)
        {
            case DungeonType.NormalDungeon1:
            case DungeonType.NormalDungeon2:
            case DungeonType.NormalDungeon3:
            case DungeonType.RebirthDungeon:
            case DungeonType.MagicDungeon:
                NormalDungeonUpdate();
                BuffTimeUpdate();
                break;
            case DungeonType.TreasureDungeon:
                TreasureDungeonUpdate();
                break;
            case DungeonType.WorldDungeon:
                WorldDungeonUpdate();
                break;
            case DungeonType.DragonRaid:
                DragonRaidUpdate();
                break;
            default:
                // The gold dungeon runs on the weekly update, which tells the two apart.
                WeeklyDungeonUpdate();
                break;
        }

        // The HP bar shrinks after the update of every dungeon type.
        HpBarUpdate();
    }

    void DragonRaidUpdate()
    {
        if (mDungeonState == DungeonState.MonsterDeadCeremony)
        {
            // A clear stores zero HP for this difficulty and pays the monster's reward as gold.
            DM.sDragonsNowHp[(int)DM.mDifficultyType].Value = 0;
            DM.mDragonRaidClearFlag[(int)DM.mDifficultyType] = true;
            SpecialDungeonGold += (int)mMonsterData.mRewardValue;
            DragonRaidEnd(false);
        }
        else if (mDungeonState == DungeonState.Playing)
        {
            SkillUpdate();
            for (int i = 0; i < 5; i++)
            {
                CommonNormalAttack(i);
            }

            // The limit runs down only while playing, and the slider is set only when this dungeon
            // is on screen.
            mBossMonsterLimitTime -= mCommonDeltaTime;
            if (DM.mNowViewDungeon == mDungeonData.mDungeonType)
                DM.GM.PublicBossTimeSlider.value = mBossMonsterLimitTime / mMonsterData.BossMonsterLimitTime;

            // The dragon keeps the damage it took for the next fight of this difficulty.
            if (mDungeonState == DungeonState.Playing && mBossMonsterLimitTime <= 0)
            {
                DM.sDragonsNowHp[(int)DM.mDifficultyType].Value = mMonsterData.HP;
                DragonRaidEnd(true);
            }
        }
    }

    void DragonRaidEnd(bool failed)
    {
        DM.mSpecialDungeonMissionFailed = failed;
        // Leaving both Playing and MonsterDeadCeremony makes each raid end run only once.
        mDungeonState = DungeonState.Waiting;
        HDPopup.PopupManager.instance.CreatePopup<SpecialDungeonResultPopup>(PopupType.SpecialDungeonResultPopup).Setting();
    }

    bool isSpecialDungeon()
    {
        // This relies on every special dungeon type coming at or after SpecialDungeon1 in the
        // enum.
        return mDungeonType >= DungeonType.SpecialDungeon1;
    }

    /// <summary>
    /// Starts a run of a special dungeon on this (shared) object: the type's own record from floor
    /// 1, the current deck's weapons, a full clock and empty rewards.
    /// </summary>
    public void EnterSpecialDungeon(DungeonType type)
    {
        mDungeonType = type;
        mDungeonData = DM.vDungeonDataList[type];
        // A run always starts at floor 1, written into the shared record of this type.
        mDungeonData.sDungeonLevel.Value = 1;

        for (int i = 0; i < 5; i++)
        {
            mDungeonData.mUseEquipIndex[i] = DM.vDeckStorage[DM.mDeckType].ItemIndexs[i];
            mWeaponInabilityFlag[i] = false;
            mDungeonEquipObjects[i].InabilityObject.SetActive(false);
            mDamageScore[i] = 0;
            AttackCoolTime[i] = 0;
        }
        for (int i = 0; i < WorldTouchSprites.Length; i++)
        {
            WorldTouchSprites[i].SetActive(false);
        }
        mInabilityUsedFlag[0] = mInabilityUsedFlag[1] = false;
        mWorldTouchIndex = mWorldTouchUserIndex = WorldMonsterTouchType.None;
        WorldTouchPos = Vector2.zero;
        mTotalDamage = 0;
        SpecialDungeonEndTime = Common.SpecialDungeonEndTime;
        // The whole seconds shown at the start, truncated from the end time.
        SpecialDungeonEndNowTime = (int)SpecialDungeonEndTime;
        SpecialDungeonGold = 0;
        SpecialDungeonStone = 0;
        mBossStageFlag = false;
        mBossFailed = false;
        DeadWaitTime = 0;
        mMonDeadAniState = MonsterDeadAnimationState.None;
        DM.mSpecialDungeonMissionFailed = false;

        mLockSprite.SetActive(false);
        // The dragon raid shows one skeleton; the other special dungeons show three.
        MonsterSpineObject.gameObject.SetActive(type == DungeonType.DragonRaid);
        for (int i = 0; i < 3; i++)
        {
            SpecialMonsterSpineObjects[i].gameObject.SetActive(type != DungeonType.DragonRaid);
        }
        BackgroundSpriteObject.sprite2D = MapManager.instance.GetMapSprite(type);

        mDungeonState = DungeonState.Playing;
        MonsterChange();
        DungeonEquipInfoRefresh(false, true, true);
        RankingRefresh(DM.vRankingList[type].nPrevRanking, DM.vRankingList[type].nNowRanking);
        DM.GM.DungeonTimeLabel.SetText(SpecialDungeonEndNowTime.ToString());
        CommonUIRefresh();
    }

    /// <summary>
    /// A slot attacks each time its attack time (AttackSpeedTime) has filled. A broken weapon
    /// does not attack outside the special dungeons, and a pending special skill replaces the
    /// next normal attack.
    /// </summary>
    void CommonNormalAttack(int Index)
    {
        DungeonEquipObject slot = mDungeonEquipObjects[Index];
        // A non-positive attack time is skipped, which also keeps the slider division below off
        // zero.
        if (mDungeonState != DungeonState.Playing || slot.mUO == null || slot.mObjectIndex == -1 || AttackSpeedTime[Index] <= 0)
            return;
        if (!isSpecialDungeon() && slot.mUO.stat.sDurability.Value <= 0)
            return;

        AttackCoolTime[Index] += mCommonDeltaTime;
        if (AttackCoolTime[Index] >= AttackSpeedTime[Index])
        {
            // Resetting to zero rather than subtracting drops the overshoot, so at most one attack
            // fires per frame.
            AttackCoolTime[Index] = 0;

            SkillType special = SkillType.None;
            if (SpecialAttackFlag[Index])
            {
                // The special flag is spent on this one attack.
                SpecialAttackFlag[Index] = false;
                special = slot.mUO.vSkill[0].mSkillInfo.mSkillType;
            }
            // An attack is critical when a roll of 0 to 99 is below the percent: a value of 25
            // crits on 25 of the 100 rolls.
            Attack(Index, UnityEngine.Random.Range(0, 100) < CiritcalPercent[Index], special);
        }
        slot.AttackCoolTimeSlider.value = AttackCoolTime[Index] / AttackSpeedTime[Index];
    }

    /// <summary>
    /// While the dead monster is shown, the attack times keep filling up to one full attack.
    /// </summary>
    void CommonNormalMonsterDeadCoolTimePlus()
    {
        for (int i = 0; i < 5; i++)
        {
            if (mDungeonEquipObjects[i].mUO == null || mDungeonEquipObjects[i].mObjectIndex == -1 || AttackSpeedTime[i] <= 0)
                continue;
            // Capped at one full attack, so each slot attacks on its first playing frame after the
            // monster returns.
            AttackCoolTime[i] = System.Math.Min(AttackCoolTime[i] + mCommonDeltaTime, AttackSpeedTime[i]);
            mDungeonEquipObjects[i].AttackCoolTimeSlider.value = AttackCoolTime[i] / AttackSpeedTime[i];
        }
    }

    /// <summary>
    /// Each weapon's active skill (skill slot 0): Waiting fills its cool time, Ready waits for the
    /// tap (ClickItem sets the weapon's state to Use), Using lasts the retain time.
    /// </summary>
    void SkillUpdate()
    {
        for (int i = 0; i < 5; i++)
        {
            DungeonEquipObject slot = mDungeonEquipObjects[i];
            UniversalObject uo = slot.mUO;
            if (uo == null || slot.mObjectIndex == -1 || uo.vSkill.Count == 0 || uo.vSkill[0].mSkillInfo == null)
                continue;
            SkillInfo info = uo.vSkill[0].mSkillInfo;

            switch (mSkillUseState[i])
            {
                case SkillUseState.Waiting:
                    uo.mActiveSkillUseState = SkillUseState.Waiting;
                    // A broken or disabled weapon holds its cool time.
                    if (uo.stat.sDurability.Value <= 0 || mWeaponInabilityFlag[i])
                        break;
                    SkillCoolTime[i] -= mCommonDeltaTime;
                    // A zero cool time shows a full slider rather than dividing by zero.
                    slot.mSkillSlider.value = (info.mCoolTime > 0) ? 1 - SkillCoolTime[i] / info.mCoolTime : 1;
                    if (SkillCoolTime[i] <= 0)
                    {
                        mSkillUseState[i] = SkillUseState.Ready;
                        uo.mActiveSkillUseState = SkillUseState.Ready;
                        slot.mSkillSlider.value = 1;
                        if (DM.mNowViewDungeon == mDungeonData.mDungeonType && !DM.mTownView)
                        {
                            slot.mSkillUsePossibleEffectPS.Play();
                            JallaRo.SoundManager.instance.SoundPlay(JallaRo.eSound.SkillUsePossible);
                        }
                        SkillEffectCheck();
                    }
                    break;
                case SkillUseState.Ready:
                    if (uo.mActiveSkillUseState != SkillUseState.Use)
                        break;
                    mSkillUseState[i] = SkillUseState.Using;
                    uo.mActiveSkillUseState = SkillUseState.Using;
                    SkillRetainTime[i] = info.mRetainTime;
                    SkillUsingSprites[i].fillAmount = 1;
                    slot.mSkillSlider.value = 0;
                    slot.mSkillUsePossibleEffect.SetActive(false);
                    slot.startSkillEffect(info.mSkillType);
                    // Only skill types from Active_MonsterAttSpecial1_1 to
                    // Active_MonsterAttSpecial3_3, in enum order, mark the next normal attack as
                    // special.
                    SpecialAttackFlag[i] = info.mSkillType >= SkillType.Active_MonsterAttSpecial1_1 && info.mSkillType <= SkillType.Active_MonsterAttSpecial3_3;
                    if (DM.mNowViewDungeon == mDungeonData.mDungeonType && !DM.mTownView)
                        JallaRo.SoundManager.instance.SoundPlay(JallaRo.eSound.SkillUse);
                    // Buffs and DPS are recounted now because the skill starts counting once it is
                    // in Using.
                    SkillAbilityPercentRefresh();
                    DPSRefresh();
                    break;
                case SkillUseState.Using:
                    SkillRetainTime[i] -= mCommonDeltaTime;
                    // Clamped because the retain time can drop below zero in the last frame.
                    SkillUsingSprites[i].fillAmount = (info.mRetainTime > 0) ? System.Math.Max(0f, SkillRetainTime[i] / info.mRetainTime) : 0;
                    if (SkillRetainTime[i] <= 0)
                    {
                        mSkillUseState[i] = SkillUseState.Waiting;
                        uo.mActiveSkillUseState = SkillUseState.Waiting;
                        // The cool time restarts in full once the skill ends.
                        SkillCoolTime[i] = info.mCoolTime;
                        SkillUsingSprites[i].fillAmount = 0;
                        SpecialAttackFlag[i] = false;
                        // The skill no longer counts as a buff, so buffs and DPS are recounted.
                        SkillAbilityPercentRefresh();
                        DPSRefresh();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The ready effect shows on each slot whose skill can be used now.
    /// </summary>
    public void SkillEffectCheck()
    {
        for (int i = 0; i < 5; i++)
        {
            DungeonEquipObject slot = mDungeonEquipObjects[i];
            slot.mSkillUsePossibleEffect.SetActive(slot.mUO != null && slot.mObjectIndex != -1 && mSkillUseState[i] == SkillUseState.Ready
                && slot.mUO.stat.sDurability.Value > 0 && !mWeaponInabilityFlag[i]);
        }
    }

    /// <summary>
    /// Sums the party-wide skills (those not aimed at their own weapon) of every slot into the
    /// dungeon's skill buffs; an active one counts only while its skill is in use.
    /// </summary>
    void SkillAbilityPercentRefresh()
    {
        // Every sum is cleared first, so calling this on each state change recounts the buffs
        // instead of adding to them.
        mSkillBuffAttUp = mSkillBuffAttMaxUp = mSkillBuffAttSpeedUp = mSkillBuffCriticalUp = mSkillBuffCriticalPerUp = 0;
        mSkillDoubleAttack = mSkillTripleAttack = mSkillBuffExpUp = mSkillBuffPartyExpUp = mSkillBuffGoldUp = 0;
        mSkillDeBuffMonsterDefDown = mSkillDeBuffMonsterDexDown = mSkillDeBuffMonsterHealDown = mSkillNormalMonAttDmgUp = mSkillBossAttDmgUp = 0;
        for (int a = 0; a < mSkillBuffAttributeAttUp.Length; a++)
            mSkillBuffAttributeAttUp[a] = 0;

        for (int i = 0; i < 5; i++)
        {
            UniversalObject uo = mDungeonEquipObjects[i].mUO;
            if (uo == null || mDungeonEquipObjects[i].mObjectIndex == -1)
                continue;
            for (int s = 0; s < uo.vSkill.Count; s++)
            {
                SkillInfo info = uo.vSkill[s].mSkillInfo;
                if (uo.vSkill[s].nSkillIndex == -1 || info == null || info.mTargetType == SkillTargetType.Self)
                    continue;
                // An active skill adds its value only while it is in use. A passive one always
                // counts.
                if (info.mUseType == SkillUseType.Active && mSkillUseState[i] != SkillUseState.Using)
                    continue;

                float v = uo.vSkill[s].mAbility;
                // An active skill counts as its passive twin, 23 before it.
                SkillType t = (info.mSkillType >= SkillType.Active_AttUp) ? info.mSkillType - 23 : info.mSkillType;
                switch (t)
                {
                    case SkillType.Passive_AttUp: mSkillBuffAttUp += v; break;
                    case SkillType.Passive_AttMaxUp: mSkillBuffAttMaxUp += v; break;
                    case SkillType.Passive_AttSpeedUp: mSkillBuffAttSpeedUp += v; break;
                    case SkillType.Passive_CriticalUp: mSkillBuffCriticalUp += v; break;
                    case SkillType.Passive_CriticalPerUp: mSkillBuffCriticalPerUp += v; break;
                    case SkillType.Passive_DoubleAttack: mSkillDoubleAttack += v; break;
                    case SkillType.Passive_TripleAttack: mSkillTripleAttack += v; break;
                    case SkillType.Passive_ExpUp: mSkillBuffExpUp += v; break;
                    case SkillType.Passive_PartyExpUp: mSkillBuffPartyExpUp += v; break;
                    case SkillType.Passive_GoldUp: mSkillBuffGoldUp += v; break;
                    case SkillType.Passive_MonsterDefDown: mSkillDeBuffMonsterDefDown += v; break;
                    case SkillType.Passive_MonsterDexDown: mSkillDeBuffMonsterDexDown += v; break;
                    case SkillType.Passive_MonsterHealDown: mSkillDeBuffMonsterHealDown += v; break;
                    case SkillType.Passive_NormalMonAttDamageUp: mSkillNormalMonAttDmgUp += v; break;
                    case SkillType.Passive_BossMonAttDamageUp: mSkillBossAttDmgUp += v; break;
                    default:
                        if (t >= SkillType.Passive_AttributeFireAttUp && t <= SkillType.Passive_AttributeNeutralAttUp)
                            mSkillBuffAttributeAttUp[t - SkillType.Passive_AttributeFireAttUp] += v;
                        break;
                }
            }
        }
    }

    void NormalMonsterChange()
    {
        MonsterSetting(DM.mDungeonMonsterData.GetData((int)mDungeonType), false);
    }

    void GoldMonsterChange()
    {
        MonsterSetting(DM.mDungeonMonsterData.GetData((int)DungeonType.GoldDungeon), true);
    }

    void WeeklyMonsterChange()
    {
        // Weekly data is indexed by the type's offset from FireDungeon and by the selected floor,
        // which is 1-based.
        MonsterSetting(DM.mWeeklyDungeonData.GetData(mDungeonType - DungeonType.FireDungeon)[DM.mWeeklySelectFloor - 1], true);
        // This must follow MonsterSetting, which sets the reward type to gold.
        mMonsterData.mRewardType = RewardType.Attribute;
    }

    /// <summary>
    /// The monster of the current floor from a list of floor rows (MonsterIndex, nMonsterLevel,
    /// bisBoss, nLimitTime; optional nMinDPS/nMidDPS/nMaxDPS and AttributeCount). The floor
    /// passed the end of the list keeps its last row. A boss floor gives a boss unless the boss
    /// failed; NormalDungeon3 stays in its boss stage.
    /// </summary>
    void MonsterSetting(System.Collections.Generic.List<JsonData> floors, bool special)
    {
        // Floors are 1-based, and a level past the last row reuses that row: level 12 with 10 rows
        // reads index 9. The level must be at least 1.
        JsonData row = floors[System.Math.Min(mDungeonData.sDungeonLevel.Value, floors.Count) - 1];
        int monsterLevel = (int)row["nMonsterLevel"];
        // The integer Random.Range excludes its maximum, so the +1 makes Max selectable.
        MonsterInfoData info = DM.mMonsterData.GetData(UnityEngine.Random.Range((int)row["MonsterIndex"]["Min"], (int)row["MonsterIndex"]["Max"] + 1));
        // The monster is rerolled at most eleven times so the same prefab is not shown twice in a
        // row. After that, a repeat is kept.
        for (int n = 0; n <= 10 && MonsterBackupName.Equals(info.PrefabName); n++)
            info = DM.mMonsterData.GetData(UnityEngine.Random.Range((int)row["MonsterIndex"]["Min"], (int)row["MonsterIndex"]["Max"] + 1));
        MonsterBackupName = info.PrefabName;

        // Clearing this before the boss check below lets NormalDungeon3 reach its boss again after
        // a failure.
        if (mDungeonType == DungeonType.NormalDungeon3)
            mBossFailed = false;

        mMonsterData.MonsterName = TextManager.instance.GetText(info.MonsterName);
        mMonsterData.mRewardType = RewardType.Gold;
        mMonsterData.mRewardValue = info.Gold;
        mMonsterData.GoldLevelPerAcc = info.GoldLevelPerAcc;
        // For example, 1000 HP at level 20 with 50 HP per level gives a max of 2000.
        mMonsterData.MaxHP = info.Hp + (long)(monsterLevel * info.HpLevelPerAcc);
        mMonsterData.HP = mMonsterData.MaxHP;
        mMonsterData.BossMonsterLimitTime = (int)row["nLimitTime"];
        mMonsterData.nMinDPS = JsonInt(row, "nMinDPS");
        mMonsterData.nMidDPS = JsonInt(row, "nMidDPS");
        mMonsterData.nMaxDPS = JsonInt(row, "nMaxDPS");
        mMonsterData.Exp = info.Exp;
        // The check avoids dividing by a zero ExpLevelPerAcc. The bonus is a percent of the base
        // exp, rounded up.
        if (info.ExpLevelPerAcc != 0)
            mMonsterData.Exp += Mathf.CeilToInt(mMonsterData.Exp * 0.01f * ((mDungeonData.sDungeonLevel.Value / info.ExpLevelPerAcc) * Common.DungeonFloorExp));
        mMonsterData.Def = info.Def + (int)(monsterLevel * info.DefLevelPerAcc);
        mMonsterData.Dex = info.Dex + (int)(monsterLevel * info.DexLevelPerAcc);
        isHealer = info.isHealer;
        mMonsterData.Heal = info.Heal + (int)(monsterLevel * info.HealLevelPerAcc);
        mMonsterData.HealTime = info.HealSec;
        mMonsterData.AttributeType = info.attributeType;
        MiniMax count;
        // Without AttributeCount, the range is 0 to 0.
        count.Min = row.ContainsKey("AttributeCount") ? (int)row["AttributeCount"]["Min"] : 0;
        count.Max = row.ContainsKey("AttributeCount") ? (int)row["AttributeCount"]["Max"] : 0;
        mMonsterData.AttributeCount = count;
        HealCoolTime = 0;

        // A boss row gives a boss only if the last boss was not failed. Once NormalDungeon3 is in
        // a boss stage, it stays there on later rows.
        mBossStageFlag = ((bool)row["bisBoss"] && !mBossFailed) || (mBossStageFlag && mDungeonType == DungeonType.NormalDungeon3);
        bool viewed = DM.mNowViewDungeon == mDungeonData.mDungeonType;
        BossEffect.SetActive(mBossStageFlag && viewed);
        if (mBossStageFlag)
        {
            mBossMonsterLimitTime = mMonsterData.BossMonsterLimitTime;
            if (viewed && !DM.mTownView)
                JallaRo.SoundManager.instance.SoundPlay(JallaRo.eSound.BossStart, 1);
            if (viewed)
                DM.GM.StartBossLabelEffect();
        }

        // Special dungeons load the monster into all three skeletons, and the others into the
        // single one.
        Spine.Unity.SkeletonAnimation[] spines = special ? SpecialMonsterSpineObjects : new Spine.Unity.SkeletonAnimation[] { MonsterSpineObject };
        for (int i = 0; i < spines.Length; i++)
        {
            spines[i].skeletonDataAsset = DM.GetSkeletonDataAsset(info.PrefabName);
            spines[i].Initialize(true);
            HDModel.HDUtil.SpineSkinChange(spines[i], info.PrefabSkinName);
            Util.instance.PlaySpineAnimation(spines[i], "idle", true, idlespeed);
        }
        Spine.Unity.SkeletonRenderer[] renderers = special ? mSpecialMonsterRenderer : new Spine.Unity.SkeletonRenderer[] { mMonsterRenderer };
        for (int i = 0; i < renderers.Length; i++)
            renderers[i].skeleton.a = 1.0f;

        CommonUIRefresh();
    }

    static long JsonInt(JsonData row, string key)
    {
        // A missing key gives 0. The value is read as an int and then widened.
        return row.ContainsKey(key) ? (long)(int)row[key] : 0;
    }

    string StageText()
    {
        int level = mDungeonData.sDungeonLevel.Value;
        switch (mDungeonType)
        {
            case DungeonType.TreasureDungeon:
                return DM.mTreasureSelectFloor.ToString();
            case DungeonType.WorldDungeon:
            case DungeonType.DragonRaid:
                // The world stage index is 0-based, so stage 0 at level 4 reads "1-4".
                return string.Format("{0}-{1}", DM.mWorldMapNowStageIndex + 1, level);
        }
        if (mDungeonType <= DungeonType.GoldDungeon)
        {
            if (level == DM.mDungeonMonsterData.GetCount(mDungeonType))
                return "MAX";
            // The gold dungeon shows five per level, so level 3 reads "15". A level equal to the
            // row count reads "MAX".
            return (mDungeonType == DungeonType.GoldDungeon ? level * 5 : level).ToString();
        }
        return string.Format("{0}-{1}", DM.mWeeklySelectFloor, level);
    }

    /// <summary>
    /// Shows this dungeon's monster, stage, boss state, DPS and time on the shared game UI when
    /// it is the one on screen, and its own repair tickets and buff values.
    /// </summary>
    public void CommonUIRefresh()
    {
        BuffAccCountLabelRefresh();
        // Repair is hidden in special dungeons, and also when no tickets are left unless repair is
        // infinite.
        RepairObject.SetActive(!isSpecialDungeon() && (DM.InfiniteAutoRepairFlag || DM.sAutoRepairTicket.Value > 0));
        RepairLabel.ForceText(DM.InfiniteAutoRepairFlag ? "∞" : DM.sAutoRepairTicket.Value.ToString());

        // Everything below writes to the shared game UI, so only the dungeon on screen may run it.
        if (DM.mNowViewDungeon != mDungeonData.mDungeonType || DM.GM == null)
            return;

        GameScript GM = DM.GM;
        GM.MonsterNameLabel.text = mMonsterData.MonsterName;
        // A zero MaxHP shows an empty bar instead of dividing by zero.
        GM.PublicHPSlider.value = (mMonsterData.MaxHP > 0) ? (float)mMonsterData.HP / mMonsterData.MaxHP : 0;
        GM.HpLabel.text = string.Format("{0:#,##0} HP", mMonsterData.HP);
        // A fresh view restarts the backup bar at full and stops its shrinking.
        GM.PublicBackupHpBar.localScale = Vector3.one;
        bHpDecreasingFlag = false;
        fHPDecreasingGapPercent = 0;
        AttributeSpriteSetting(mDungeonType == DungeonType.DragonRaid);

        GM.StageTitleLabel.ForceText(TextManager.instance.GetText(mBossStageFlag ? "Common_BossText" : "Common_Stage"));
        GM.StageLabel.text = StageText();
        GM.PublicBossTimeSlider.gameObject.SetActive(mBossStageFlag || mDungeonType == DungeonType.NormalDungeon3);
        if (mBossStageFlag && mMonsterData.BossMonsterLimitTime > 0)
            GM.PublicBossTimeSlider.value = mBossMonsterLimitTime / mMonsterData.BossMonsterLimitTime;
        // Retry is offered only after a failed boss, while back on normal floors.
        GM.PublicBossReTryButtonObject.SetActive(mBossFailed && !mBossStageFlag);
        BossEffect.SetActive(mBossStageFlag);

        GM.mBottomDPSLabel.text = string.Format(Common.numberFormat, mLongDPS);
        if (isSpecialDungeon())
            GM.DungeonTimeLabel.SetText(((int)SpecialDungeonEndTime).ToString());
    }

    /// <summary>
    /// The HP before the hit is passed; the backup bar behind the HP bar keeps the lost part and
    /// shrinks to the HP in HpBarUpdate.
    /// </summary>
    void HpDecreasing(long hp, int damage)
    {
        if (DM.mNowViewDungeon != mDungeonData.mDungeonType || mMonsterData.MaxHP <= 0)
            return;
        if (!bHpDecreasingFlag)
        {
            bHpDecreasingFlag = true;
            fHPDecreasingGapPercent = 0;
        }
        // Overkill counts only the HP that was left: a monster with 30 HP hit for 100, with a max
        // of 1000, adds 0.03.
        fHPDecreasingGapPercent += System.Math.Min(hp, damage) / (float)mMonsterData.MaxHP;
    }

    void HpBarUpdate()
    {
        if (!bHpDecreasingFlag || DM.mNowViewDungeon != mDungeonData.mDungeonType || mMonsterData.MaxHP <= 0)
            return;
        // The gap shrinks by half the bar per second, so a gap of 0.3 is gone in 0.6 seconds.
        fHPDecreasingGapPercent = System.Math.Max(0f, fHPDecreasingGapPercent - mCommonDeltaTime * 0.5f);
        // The backup bar spans the current HP plus the gap that is still shrinking.
        DM.GM.PublicBackupHpBar.localScale = new Vector3((float)mMonsterData.HP / mMonsterData.MaxHP + fHPDecreasingGapPercent, 1, 1);
        if (fHPDecreasingGapPercent <= 0)
            bHpDecreasingFlag = false;
    }

    void HitSoundPlay()
    {
        // Picks one of seven hit sounds, which must follow Hit1 in order.
        JallaRo.SoundManager.instance.SoundPlay(JallaRo.eSound.Hit1 + UnityEngine.Random.Range(0, 7));
    }

    /// <summary>
    /// Shows a reward on the next effect of the pool, only for the dungeon on screen.
    /// </summary>
    void PlayItemGetEffect(GiftType type, Vector3 pos, int count, AttributeType attribute)
    {
        if (DM.mNowViewDungeon != mDungeonData.mDungeonType || DM.mTownView || mItemGetEffects == null || mItemGetEffects.Length == 0)
            return;
        mItemGetEffects[mItemGetEffectOrder].Play(type, pos, count, attribute);
        // The pool is reused round robin, so each new reward takes the effect used longest ago.
        mItemGetEffectOrder = (mItemGetEffectOrder + 1) % mItemGetEffects.Length;
    }

    /// <summary>
    /// Shows the rank (-1 or 0 = not ranked) and how many places it rose or fell since before.
    /// </summary>
    void RankingRefresh(int prevRanking, int nowRanking)
    {
        RankingBackgroundObject.SetActive(nowRanking > 0);
        if (nowRanking <= 0)
            RankingCountLabel.ForceText("-");
        else if (prevRanking > 0 && prevRanking != nowRanking)
            RankingCountLabel.ForceText(string.Format("{0} ({1:+#;-#})", nowRanking, prevRanking - nowRanking));
        else
            RankingCountLabel.ForceText(nowRanking.ToString());
    }

    void PartyInfoRefresh()
    {
        // A zero max exp shows 0% instead of dividing by zero.
        float percent = (mDungeonData.mPartyMaxExp > 0) ? (float)mDungeonData.mPartyExp / mDungeonData.mPartyMaxExp : 0;
        mDungeonPartyExpSlider.value = percent;
        mDungeonPartyExpLabel.ForceText(string.Format("{0:0.0}%", percent * 100));
        mDungeonPartyLevelLabel.ForceText("Lv." + mDungeonData.mPartyLevel.Value);
    }

    /// <summary>
    /// Every buff of a normal dungeon multiplies by the same value, which grows with the count of
    /// active buffs.
    /// </summary>
    public void BuffAccCountLabelRefresh()
    {
        // Only dungeon types that have an entry in sBuffAccCount show multipliers.
        if ((int)mDungeonType >= DM.sBuffAccCount.Length)
            return;
        for (int i = 0; i < BuffLevelLabels.Length; i++)
            BuffLevelLabels[i].text = string.Format("x{0:0.0}", DM.BuffActiveAccValue(mDungeonType));
    }

    /// <summary>
    /// A bought buff's time (seconds) runs down once a second; at zero it ends.
    /// </summary>
    void BuffTimeUpdate()
    {
        backupTime += mCommonDeltaTime;
        if (backupTime < 1)
            return;
        // Subtracting keeps the leftover fraction, but at most one second is counted per frame.
        backupTime -= 1;

        for (int j = 0; j < (int)BuffType.Count; j++)
        {
            BuffData buff = DM.vBuffData[mDungeonType][(BuffType)j];
            if (!buff.bUseFlag)
                continue;
            buff.longTime = System.Math.Max(0, buff.longTime - 1);
            // There may be fewer time labels than buff types.
            if (j < BuffTimeLabels.Length)
                BuffTimeLabels[j].ForceText(System.TimeSpan.FromSeconds(buff.longTime).ToString());
            if (buff.longTime == 0)
            {
                buff.bUseFlag = false;
                BuffObjects[j].SetActive(false);
                // The active count is refreshed before the label that shows the multiplier.
                DM.BuffActiveCountRefresh();
                BuffAccCountLabelRefresh();
            }
        }
    }
}
