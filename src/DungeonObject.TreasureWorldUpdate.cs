/*
 * Per-frame state machines for the treasure dungeon and the world dungeon, both driven by
 * mDungeonState. In Playing they count down the dungeon timer, let the monster heal, run the
 * party's normal attacks and check for failure. Once a monster dies, MonsterDeadCeremony hands out
 * kill rewards and mission counts once, plays a timed death fade, then raises the dungeon level
 * and either opens the result popup or spawns the next monster. DeadWaitTime, the dead-processing
 * flags and SpecialDungeonEndTime carry progress across frames. DM.mSpecialDungeonMissionFailed is
 * set before SpecialDungeonResultPopup is created and set up.
 */
using UnityEngine;
using HDDefine;
using HDStruct;
using Spine.Unity;
using UNICOM;
using UNICOM.Facebook.RestApi;
using HDPopup;

public partial class DungeonObject : MonoBehaviour
{
    /// <summary>
    /// Runs one frame of the treasure dungeon. The per-frame time step comes from mCommonDeltaTime,
    /// except for the weapon-disable timers in Playing, which count down with Time.deltaTime.
    /// </summary>
    private void TreasureDungeonUpdate()
    {
        switch (mDungeonState)
        {
            case DungeonState.None:
                {
                }
                break;
            case DungeonState.Waiting:
                {
                }
                break;
            // Runs across several frames after a kill. DeadWaitTime measures time since death, and
            // the dungeon timer keeps running during the ceremony.
            case DungeonState.MonsterDeadCeremony:
                {
                    SkillUpdate();
                    CommonNormalMonsterDeadCoolTimePlus();
                    DeadWaitTime += mCommonDeltaTime;
                    SpecialDungeonEndTime -= mCommonDeltaTime;
                    // The label changes only when the whole-second part changes. For example, 12.9
                    // and 12.1 both show "12", so the text is set about once per second rather
                    // than every frame.
                    if ((int)SpecialDungeonEndTime != SpecialDungeonEndNowTime)
                    {
                        SpecialDungeonEndNowTime = (int)SpecialDungeonEndTime;
                        DM.GM.DungeonTimeLabel.SetText(SpecialDungeonEndNowTime.ToString());
                    }
                    // DeadProcessingFlag makes this block run on the first ceremony frame only, so
                    // rewards and kill counts are not added again on later frames. This method
                    // never clears the flag.
                    if (DeadProcessingFlag == false)
                    {
                        DeadProcessingFlag = true;
                        // Starts from the buffs already held on this object, then adds passive
                        // skills for every filled slot and active skills only for slots whose
                        // skill is in use.
                        float fPartyExpUp = mSkillBuffPartyExpUp;
                        float fGoldUp = mSkillBuffGoldUp;
                        for (int i = 0; i < mDungeonEquipObjects.Length; i++)
                        {
                            if (mDungeonEquipObjects[i].mUO != null && mDungeonEquipObjects[i].mObjectIndex != -1)
                            {
                                fPartyExpUp += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Passive_PartyExpUp].mSingle;
                                fGoldUp += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Passive_GoldUp].mSingle;
                                if (mSkillUseState[i] == SkillUseState.Using)
                                {
                                    fPartyExpUp += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Active_PartyExpUp].mSingle;
                                    fGoldUp += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Active_GoldUp].mSingle;
                                }

                                // Job ability values are scaled by 100 to match the skill values.
                                // For example, 0.25 becomes 25. The party-exp share is cast to int
                                // before it is added, so its fraction is dropped; the gold share
                                // keeps its fraction.
                                fGoldUp += DM.GetJobAbilityValue(DM.vDeckStorage[DM.mDeckType].HeroIndexs[i], HeroJobAbilityType.GoldUp, mDungeonType) * 100;
                                fPartyExpUp += (int)(DM.GetJobAbilityValue(DM.vDeckStorage[DM.mDeckType].HeroIndexs[i], HeroJobAbilityType.PartyExpUp, mDungeonType) * 100);
                            }
                        }
                        DPSRefresh();
                        PartyInfoRefresh();

                        // Only Gold rewards are handled here. Other reward types add no gold in
                        // this dungeon.
                        switch (mMonsterData.mRewardType)
                        {
                            case RewardType.Gold:
                                {
                                    int addValue = (int)mMonsterData.mRewardValue;
                                    // Adds a level-based bonus: the dungeon level divided by
                                    // GoldLevelPerAcc, times Common.DungeonFloorGold. The zero
                                    // check keeps the division from running when GoldLevelPerAcc
                                    // is 0.
                                    if (mMonsterData.GoldLevelPerAcc != 0) fGoldUp += mDungeonData.sDungeonLevel.Value / mMonsterData.GoldLevelPerAcc * Common.DungeonFloorGold;
                                    // fGoldUp is applied in units of 0.01 percent and rounded up.
                                    // For example, a reward of 1000 with fGoldUp 2500 gives 1000 +
                                    // ceil(1000 × 0.0001 × 2500) = 1250.
                                    addValue += Mathf.CeilToInt(addValue * 0.0001f * fGoldUp);
                                    SpecialDungeonGold += addValue;
                                }
                                break;
                        }

                        // The integer Random.Range excludes its upper bound, so the +1 makes Max
                        // reachable. With Min 1 and Max 3 the result is 1, 2 or 3.
                        int rewardStone = UnityEngine.Random.Range
                            (mMonsterData.AttributeCount.Min, mMonsterData.AttributeCount.Max + 1);
                           
                        if (rewardStone != 0)
                        {
                            SpecialDungeonStone += rewardStone;                            
                        }


                        // A normal kill counts toward the guide, daily and achievement missions. A
                        // boss kill is counted later, when the ceremony ends.
                        if (mBossStageFlag == false)
                        {
                            DM.AddGuideCount(GuideMissionType.MonsterKill, 0);
                            DM.addDailyMission(DailyMissionType.MonsterKill, 1);
                            DM.AddAchievementCount(AchievementType.MonsterKill, 1);
                        }                        
                    }
                    // The fade starts 0.6 s after death. The switch moves at most one state per
                    // frame: None starts the die particle, DieEffect waits until 0.63 s,
                    // ItemEffect fades, and Disappear sets DeadRewardFlag so this block stops
                    // running.
                    if (DeadRewardFlag == false && DeadWaitTime >= 0.6f)
                    {
                        switch (mMonDeadAniState)
                        {
                            case MonsterDeadAnimationState.None:
                                {
                                    mMonDeadAniState = MonsterDeadAnimationState.DieEffect;
                                    mDieParticle.gameObject.SetActive(true);
                                    mDieParticle.Play();
                                }
                                break;
                            case MonsterDeadAnimationState.DieEffect:
                                {
                                    // 0.03 s is the length of the die-effect step. effectLive
                                    // reaches 1 at DeadWaitTime 0.63, which is where the
                                    // ItemEffect fade starts.
                                    float effectLive = (DeadWaitTime - 0.6f) / 0.03f;
                                    if (effectLive >= 1)
                                    {
                                        mMonDeadAniState = MonsterDeadAnimationState.ItemEffect;
                                    }
                                }
                                break;
                            case MonsterDeadAnimationState.ItemEffect:
                                {
                                    // Alpha drops linearly from 1 to 0 between 0.63 s and 0.78 s.
                                    // For example, at 0.705 s Colorvalue is 0.5 and alpha is 0.5.
                                    // All three special-monster renderers are faded together.
                                    float Colorvalue = (DeadWaitTime - 0.63f) /
                                        0.15f;
                                    mSpecialMonsterRenderer[0].skeleton.a = 1 - Colorvalue;
                                    mSpecialMonsterRenderer[1].skeleton.a = 1 - Colorvalue;
                                    mSpecialMonsterRenderer[2].skeleton.a = 1 - Colorvalue;
                                    // Once the fade finishes, alpha is set to exactly 0 so a frame
                                    // that overshoots does not leave a negative value.
                                    if (Colorvalue >= 1)
                                    {
                                        mMonDeadAniState = MonsterDeadAnimationState.Disappear;
                                        mSpecialMonsterRenderer[0].skeleton.a = 0;
                                        mSpecialMonsterRenderer[1].skeleton.a = 0;
                                        mSpecialMonsterRenderer[2].skeleton.a = 0;
                                    }
                                }
                                break;
                            case MonsterDeadAnimationState.Disappear:
                                {
                                    DeadRewardFlag = true;
                                    mMonDeadAniState = MonsterDeadAnimationState.None;
                                }
                                break;
                        }
                    }

                    // At 0.95 s the ceremony ends, after the fade, which finishes near 0.78 s.
                    // Play resumes here unless the clear check below switches the state to
                    // Waiting.
                    if (DeadWaitTime >= 0.95f)
                    {
                        mDungeonState = DungeonState.Playing;
                        // The level goes up whenever mBossFailed is false.
                        if ((mBossFailed == false) || (mBossFailed == false && mBossStageFlag))
                        {
                            mDungeonData.sDungeonLevel.Value += 1;
                        }

                        if (mBossStageFlag)
                        {
                            // In every dungeon type except NormalDungeon3 the boss stage ends with
                            // this kill. The background is reset to the dungeon's map sprite
                            // either way.
                            if (mDungeonType != DungeonType.NormalDungeon3)
                                mBossStageFlag = false;
                            BackgroundSpriteObject.sprite2D = MapManager.instance.GetMapSprite(mDungeonType);
                            DM.AddGuideCount(GuideMissionType.BossMonsterKill, 0);
                            DM.addDailyMission(DailyMissionType.BossMonsterKill, 1);
                        }

                        // The floor is looked up with mTreasureSelectFloor - 1. The dungeon is
                        // cleared once the level passes that floor's monster count. With a count
                        // of 10, the kill that raises the level to 11 opens the popup with a
                        // success result.
                        if (mDungeonData.sDungeonLevel.Value > DM.mTreasureDungeonData.GetMonsterCount(DM.mTreasureSelectFloor - 1))
                        {
                            DM.mSpecialDungeonMissionFailed = false;
                            mDungeonState = DungeonState.Waiting;

                            // Returning here skips MonsterChange, so no new monster is spawned
                            // after the clear.
                            SpecialDungeonResultPopup popup = PopupManager.instance.CreatePopup<SpecialDungeonResultPopup>(PopupType.SpecialDungeonResultPopup);
                            popup.Setting();
                            return;
                        }
                        // Spawns the next monster, then clears the HP-bar drain state. The shared
                        // backup HP bar is reset only if this dungeon is the one on screen.
                        MonsterChange();
                        bHpDecreasingFlag = false;
                        fHPDecreasingGapPercent = 0;
                        if (DM.mNowViewDungeon == mDungeonData.mDungeonType)
                            DM.GM.PublicBackupHpBar.localScale = Vector3.one;
                        DungeonEquipInfoRefresh(true, false, false);
                        
                        // Resetting DeadWaitTime lets the next death start its ceremony from zero.
                        DeadWaitTime = 0.0f;
                    }
                }
                break;
            // Normal combat frame. It ticks weapon disables, the timer and monster heal, runs
            // attacks, and then checks the boss time limit, the HP-triggered disables and the
            // overall time-out in that order.
            case DungeonState.Playing:
                {
                    SkillUpdate();
                    // Counts down weapons disabled by the monster. When a timer runs out, the
                    // slot's overlay is hidden and SkillEffectCheck runs again so skill-ready
                    // effects can be restored.
                    for(int i = 0;i< 5;i++)
                    {
                        if (mWeaponInabilityFlag[i] == true)
                        {
                            mWeaponInabilityTime[i] -= Time.deltaTime;
                            if(mWeaponInabilityTime[i] <= 0.0f)
                            {
                                mDungeonEquipObjects[i].InabilityObject.SetActive(false);
                                mWeaponInabilityFlag[i] = false;
                                SkillEffectCheck();
                            }
                        }
                    }
                    SpecialDungeonEndTime -= mCommonDeltaTime;
                    if ((int)SpecialDungeonEndTime != SpecialDungeonEndNowTime)
                    {
                        SpecialDungeonEndNowTime = (int)SpecialDungeonEndTime;
                        DM.GM.DungeonTimeLabel.SetText(SpecialDungeonEndNowTime.ToString());
                    }
                    // A healer monster heals each time HealCoolTime reaches mMonsterData.HealTime,
                    // and the timer then restarts from 0.
                    if (isHealer)
                    {
                        HealCoolTime += mCommonDeltaTime;
                        if (mMonsterData.HealTime <= HealCoolTime)
                        {
                            skillValue = mMonsterData.Heal;
                            // Heal reduction adds up the same way as the rewards: the debuff held
                            // on this object, plus passive skills of filled slots, plus active
                            // skills of slots whose skill is in use.
                            skillValueAcc = mSkillDeBuffMonsterHealDown;
                            for (int i = 0; i < 5; i++)
                            {
                                if (mDungeonEquipObjects[i].mUO != null && mDungeonEquipObjects[i].mObjectIndex != -1)
                                {
                                    skillValueAcc += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Passive_MonsterHealDown].mSingle;
                                    if (mSkillUseState[i] == SkillUseState.Using)
                                    {
                                        skillValueAcc += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Active_MonsterHealDown].mSingle;
                                    }
                                }
                            }
                            // Reduction is in units of 0.01 percent and rounded. For example, Heal
                            // 1000 with skillValueAcc 3000 heals 1000 − 300 = 700. HP is then
                            // capped at MaxHP.
                            skillValue -= Mathf.RoundToInt(skillValue * 0.0001f * skillValueAcc);
                            mMonsterData.HP += skillValue;
                            if (mMonsterData.HP >= mMonsterData.MaxHP) mMonsterData.HP = mMonsterData.MaxHP;
                            HealCoolTime = 0.0f;

                            mHealParticle.gameObject.SetActive(true);
                            mHealParticle.Play();
                        }
                    }

                    // The shock timer is clamped to 0 when it expires so it never stays negative.
                    if (mMonsterShockFlag == true)
                    {
                        mMonsterShockTime -= mCommonDeltaTime;
                        if (mMonsterShockTime <= 0)
                        {
                            mMonsterShockTime = 0;
                            mMonsterShockFlag = false;
                        }
                    }

                    // Slots disabled by the monster skip their attack for as long as the disable
                    // lasts.
                    for (int i = 0; i < 5; i++)
                    {
                        if(mWeaponInabilityFlag[i] == true)
                        {
                            continue;
                        }
                        CommonNormalAttack(i);                         
                    }
                    // A boss must die within its time limit. When time runs out the run fails, a
                    // result popup opens and the frame ends at once.
                    if (mBossStageFlag)
                    {
                        mBossMonsterLimitTime -= mCommonDeltaTime;
                        if (mBossMonsterLimitTime <= 0)
                        {
                            DM.mSpecialDungeonMissionFailed = true;
                            mDungeonState = DungeonState.Waiting;

                            SpecialDungeonResultPopup popup = PopupManager.instance.CreatePopup<SpecialDungeonResultPopup>(PopupType.SpecialDungeonResultPopup);
                            popup.Setting();
                            return;
                        }
                        // The boss time slider shows the remaining fraction and is updated only
                        // while this dungeon is being viewed.
                        if (DM.mNowViewDungeon == mDungeonData.mDungeonType)
                            DM.GM.PublicBossTimeSlider.value = mBossMonsterLimitTime / mMonsterData.BossMonsterLimitTime;
                    }

                    // Two HP thresholds can each trigger the monster's disable skill once per
                    // monster; mInabilityUsedFlag records which ones have fired. Index 1 is
                    // checked first, and the else means that if both are crossed in one frame,
                    // index 0 can only fire on a later frame.
                    if (mInabilityUsedFlag[1] == false && ((float)mMonsterData.HP) / ((float)mMonsterData.MaxHP)<= Common.TreasureDungeonHPPercent[1])
                    {
                        mInabilityUsedFlag[1] = true;
                        // Candidates are the slots that hold equipment (mObjectIndex other than
                        // -1).
                        randomList.Clear();
                        for (int i = 0; i < 5; i++)
                        {
                            if(mDungeonEquipObjects[i].mObjectIndex != -1)
                            {
                                randomList.Add(i);
                            }
                        }

                        // The number of rolls comes from the first monster entry of the selected
                        // floor. Random.Range(0, 100) gives 0–99, so a skill percentage of 30
                        // succeeds 30 times in 100.
                        for(int i =0;i < DM.mTreasureDungeonData.GetMonsterInfo(DM.mTreasureSelectFloor-1,0).nInability;i++)
                        {
                            int percentValue = UnityEngine.Random.Range(0, 100);
                            if(percentValue < Common.TreasureDungeonMonsterSkillPer)
                            {
                                // A slot may be picked more than once; a repeat pick only resets
                                // its timer to Common.TreasureDungeonSkillTime. The skill-ready
                                // effect is hidden while the slot is disabled.
                                int randomIndex = UnityEngine.Random.Range(0, randomList.Count);
                                mWeaponInabilityFlag[randomList[randomIndex]] = true;
                                mWeaponInabilityTime[randomList[randomIndex]] = Common.TreasureDungeonSkillTime;
                                mDungeonEquipObjects[randomList[randomIndex]].InabilityObject.SetActive(true);
                                mDungeonEquipObjects[randomList[randomIndex]].mSkillUsePossibleEffect.SetActive(false);
                            }
                        }
                    }
                    else if(mInabilityUsedFlag[0] == false && ((float)mMonsterData.HP) / ((float)mMonsterData.MaxHP) <= Common.TreasureDungeonHPPercent[0])
                    {
                        // Same disable roll as above, triggered by the threshold at index 0.
                        mInabilityUsedFlag[0] = true;

                        randomList.Clear();
                        for (int i = 0; i < 5; i++)
                        {
                            if (mDungeonEquipObjects[i].mObjectIndex != -1)
                            {
                                randomList.Add(i);
                            }
                        }

                        for (int i = 0; i < DM.mTreasureDungeonData.GetMonsterInfo(DM.mTreasureSelectFloor-1,0).nInability; i++)
                        {
                            int percentValue = UnityEngine.Random.Range(0, 100);
                            if (percentValue < Common.TreasureDungeonMonsterSkillPer)
                            {
                                int randomIndex = UnityEngine.Random.Range(0, randomList.Count);
                                mWeaponInabilityFlag[randomList[randomIndex]] = true;
                                mWeaponInabilityTime[randomList[randomIndex]] = Common.TreasureDungeonSkillTime;
                                mDungeonEquipObjects[randomList[randomIndex]].InabilityObject.SetActive(true);
                                mDungeonEquipObjects[randomList[randomIndex]].mSkillUsePossibleEffect.SetActive(false);
                            }
                        }
                    }

                    // Running out of overall dungeon time fails the run. This check is the last
                    // step of the frame, so no early return is needed.
                    if(SpecialDungeonEndTime <= 0)
                    {
                        DM.mSpecialDungeonMissionFailed = true;
                        mDungeonState = DungeonState.Waiting;

                        SpecialDungeonResultPopup popup = PopupManager.instance.CreatePopup<SpecialDungeonResultPopup>(PopupType.SpecialDungeonResultPopup);
                        popup.Setting();
                    }
                }
                break;
        }
    }
    #region WorldDungeonUpdate
    /// <summary>
    /// Runs one frame of the world dungeon. It follows the same steps as the treasure update but
    /// gives no gold or stone and has no weapon disables. A boss stage adds a touch prompt that
    /// moves to a new position every few seconds.
    /// </summary>
    private void WorldDungeonUpdate()
    {
        switch (mDungeonState)
        {
            case DungeonState.None:
                {
                }
                break;
            case DungeonState.Waiting:
                {
                }
                break;
            // The death ceremony is the same as in the treasure dungeon, with the same 0.6 s, 0.63
            // s, 0.78 s and 0.95 s timing, but no reward is added on the first frame.
            case DungeonState.MonsterDeadCeremony:
                {
                    SkillUpdate();
                    CommonNormalMonsterDeadCoolTimePlus();
                    DeadWaitTime += mCommonDeltaTime;
                    SpecialDungeonEndTime -= mCommonDeltaTime;
                    if ((int)SpecialDungeonEndTime != SpecialDungeonEndNowTime)
                    {
                        SpecialDungeonEndNowTime = (int)SpecialDungeonEndTime;
                        DM.GM.DungeonTimeLabel.SetText(SpecialDungeonEndNowTime.ToString());
                    }
                    // Runs on the first ceremony frame only. It refreshes the DPS and party
                    // displays and counts normal kills toward missions.
                    if (DeadProcessingFlag == false)
                    {
                        DeadProcessingFlag = true;
                        DPSRefresh();
                        PartyInfoRefresh();
                        if (mBossStageFlag == false)
                        {
                            DM.AddGuideCount(GuideMissionType.MonsterKill, 0);
                            DM.addDailyMission(DailyMissionType.MonsterKill, 1);
                            DM.AddAchievementCount(AchievementType.MonsterKill, 1);
                        }
                    }
                    // The same one-step-per-frame fade as the treasure dungeon. Disappear sets
                    // DeadRewardFlag so this block stops running.
                    if (DeadRewardFlag == false && DeadWaitTime >= 0.6f)
                    {
                        switch (mMonDeadAniState)
                        {
                            case MonsterDeadAnimationState.None:
                                {
                                    mMonDeadAniState = MonsterDeadAnimationState.DieEffect;
                                    mDieParticle.gameObject.SetActive(true);
                                    mDieParticle.Play();
                                }
                                break;
                            case MonsterDeadAnimationState.DieEffect:
                                {
                                    float effectLive = (DeadWaitTime - 0.6f) / 0.03f;
                                    if (effectLive >= 1)
                                    {
                                        mMonDeadAniState = MonsterDeadAnimationState.ItemEffect;
                                    }
                                }
                                break;
                            case MonsterDeadAnimationState.ItemEffect:
                                {
                                    float Colorvalue = (DeadWaitTime - 0.63f) /
                                        0.15f;
                                    mSpecialMonsterRenderer[0].skeleton.a = 1 - Colorvalue;
                                    mSpecialMonsterRenderer[1].skeleton.a = 1 - Colorvalue;
                                    mSpecialMonsterRenderer[2].skeleton.a = 1 - Colorvalue;
                                    if (Colorvalue >= 1)
                                    {
                                        mMonDeadAniState = MonsterDeadAnimationState.Disappear;
                                        mSpecialMonsterRenderer[0].skeleton.a = 0;
                                        mSpecialMonsterRenderer[1].skeleton.a = 0;
                                        mSpecialMonsterRenderer[2].skeleton.a = 0;
                                    }
                                }
                                break;
                            case MonsterDeadAnimationState.Disappear:
                                {
                                    DeadRewardFlag = true;
                                    mMonDeadAniState = MonsterDeadAnimationState.None;
                                }
                                break;
                        }
                    }
                    // The level goes up when mBossFailed is false. The dungeon is cleared once the
                    // level passes the world monster count; otherwise the next monster is spawned
                    // and the ceremony state is reset.
                    if (DeadWaitTime >= 0.95f)
                    {
                        mDungeonState = DungeonState.Playing;
                        if ((mBossFailed == false) || (mBossFailed == false && mBossStageFlag))
                        {
                            mDungeonData.sDungeonLevel.Value += 1;
                        }

                        if (mBossStageFlag)
                        {
                            if (mDungeonType != DungeonType.NormalDungeon3)
                                mBossStageFlag = false;
                            BackgroundSpriteObject.sprite2D = MapManager.instance.GetMapSprite(mDungeonType);
                            DM.AddGuideCount(GuideMissionType.BossMonsterKill, 0);
                            DM.addDailyMission(DailyMissionType.BossMonsterKill, 1);
                        }

                        // The world monster count does not depend on a selected floor, unlike the
                        // treasure dungeon.
                        if (mDungeonData.sDungeonLevel.Value > DM.mWorldMonsterData.GetMonsterCount())
                        {
                            DM.mSpecialDungeonMissionFailed = false;
                            mDungeonState = DungeonState.Waiting;

                            SpecialDungeonResultPopup popup = PopupManager.instance.CreatePopup<SpecialDungeonResultPopup>(PopupType.SpecialDungeonResultPopup);
                            popup.Setting();
                            return;
                        }
                        MonsterChange();
                        bHpDecreasingFlag = false;
                        fHPDecreasingGapPercent = 0;
                        if (DM.mNowViewDungeon == mDungeonData.mDungeonType)
                            DM.GM.PublicBackupHpBar.localScale = Vector3.one;
                        DungeonEquipInfoRefresh(true, false, false);

                        DeadWaitTime = 0.0f;
                    }
                }
                break;
            // Combat frame without weapon disables, so every one of the five slots attacks each
            // frame.
            case DungeonState.Playing:
                {
                    SkillUpdate();
                    SpecialDungeonEndTime -= mCommonDeltaTime;
                    if ((int)SpecialDungeonEndTime != SpecialDungeonEndNowTime)
                    {
                        SpecialDungeonEndNowTime = (int)SpecialDungeonEndTime;
                        DM.GM.DungeonTimeLabel.SetText(SpecialDungeonEndNowTime.ToString());
                    }
                    if (isHealer)
                    {
                        HealCoolTime += mCommonDeltaTime;
                        if (mMonsterData.HealTime <= HealCoolTime)
                        {
                            skillValue = mMonsterData.Heal;
                            skillValueAcc = mSkillDeBuffMonsterHealDown;
                            for (int i = 0; i < 5; i++)
                            {
                                if (mDungeonEquipObjects[i].mUO != null && mDungeonEquipObjects[i].mObjectIndex != -1)
                                {
                                    skillValueAcc += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Passive_MonsterHealDown].mSingle;
                                    if (mSkillUseState[i] == SkillUseState.Using)
                                    {
                                        skillValueAcc += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Active_MonsterHealDown].mSingle;
                                    }
                                }
                            }
                            skillValue -= Mathf.RoundToInt(skillValue * 0.0001f * skillValueAcc);
                            mMonsterData.HP += skillValue;
                            if (mMonsterData.HP >= mMonsterData.MaxHP) mMonsterData.HP = mMonsterData.MaxHP;
                            HealCoolTime = 0.0f;

                            mHealParticle.gameObject.SetActive(true);
                            mHealParticle.Play();
                        }
                    }

                    if (mMonsterShockFlag == true)
                    {
                        mMonsterShockTime -= mCommonDeltaTime;
                        if (mMonsterShockTime <= 0)
                        {
                            mMonsterShockTime = 0;
                            mMonsterShockFlag = false;
                        }
                    }

                    for (int i = 0; i < 5; i++)
                    {
                        CommonNormalAttack(i);
                    }
                    // The boss stage has a time limit with the same failure handling as the
                    // treasure dungeon, and also runs the touch-prompt rotation below.
                    if (mBossStageFlag)
                    {
                        mBossMonsterLimitTime -= mCommonDeltaTime;
                        if (mBossMonsterLimitTime <= 0)
                        {
                            DM.mSpecialDungeonMissionFailed = true;
                            mDungeonState = DungeonState.Waiting;

                            SpecialDungeonResultPopup popup = PopupManager.instance.CreatePopup<SpecialDungeonResultPopup>(PopupType.SpecialDungeonResultPopup);
                            popup.Setting();
                            return;
                        }
                        if (DM.mNowViewDungeon == mDungeonData.mDungeonType)
                            DM.GM.PublicBossTimeSlider.value = mBossMonsterLimitTime / mMonsterData.BossMonsterLimitTime;

                        // Each time mWorldTouchWaitTime runs out, it is reloaded with
                        // Common.WorldDungeonTouchRandomTime and a new prompt is chosen.
                        mWorldTouchWaitTime -= mCommonDeltaTime;
                        if(mWorldTouchWaitTime <= 0.0f)
                        {
                            mWorldTouchWaitTime = Common.WorldDungeonTouchRandomTime;
                            // The current index is stored first, and the loop keeps rolling until
                            // it gets a different one. Random.Range(0, 4) returns 0–3, so each
                            // roll has a 3 in 4 chance of ending the loop.
                            mWorldTouchUserIndex = mWorldTouchIndex;
                            while(mWorldTouchIndex == mWorldTouchUserIndex)
                            {
                                mWorldTouchIndex = (WorldMonsterTouchType)UnityEngine.Random.Range(0, 4);
                            } 
                            // All four prompt sprites are hidden, then only the chosen one is
                            // shown and its particle is played.
                            for(int i =0;i< 4;i++)
                            {
                                WorldTouchSprites[i].gameObject.SetActive(false);
                            }
                            WorldTouchSprites[(int)mWorldTouchIndex].gameObject.SetActive(true);
                            WorldTouchParticles[(int)mWorldTouchIndex].Play();

                            // Clears WorldTouchPos whenever a new prompt appears.
                            WorldTouchPos = Vector2.zero;
                        }

                    }

                    // Running out of overall dungeon time fails the world run in the same way as
                    // the treasure dungeon.
                    if (SpecialDungeonEndTime <= 0)
                    {
                        DM.mSpecialDungeonMissionFailed = true;
                        mDungeonState = DungeonState.Waiting;

                        SpecialDungeonResultPopup popup = PopupManager.instance.CreatePopup<SpecialDungeonResultPopup>(PopupType.SpecialDungeonResultPopup);
                        popup.Setting();
                    }
                }
                break;
        }
    }
    #endregion WorldDungeonUpdate
}
