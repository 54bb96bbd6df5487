/*
 * Resolves one weapon slot's special-attack hit on this dungeon's monster and drives the hit's
 * visuals, the HP change and the related dungeon-panel upkeep. SpecialAttack scales the damage by
 * any attack-up buff. It plays particles, tint flashes, a damage number and a shake only while
 * this dungeon is on screen, and then always passes the damage to Damage, which lowers HP, enters
 * the death ceremony at zero and updates the shared HP bar. mDungeonType decides almost every
 * branch. Most methods send the normal, rebirth, magic and dragon-raid types to the single monster
 * (MonsterSpineObject, mMonsterRenderer, mMonsterTrans), and every other type to a group of three
 * special monsters whose arrays are read at indices 0 to 2. The rest of the file holds the
 * attribute matchup lookup, monster replacement with its Spine listeners, the boss retry toggle,
 * the scale-and-tilt wobble, and the refresh of the five weapon slots and hero portraits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HDDefine;
using Spine.Unity;
using Spine;
using UnityEngine.UI;
using System;

public partial class DungeonObject : MonoBehaviour
{
    /// <summary>
    /// Index picks the weapon slot in both mDungeonEquipObjects and mDamageScore. The damage number
    /// shown and the damage applied are both the buffed value, so the buff step must stay ahead of
    /// everything else.
    /// </summary>
    void SpecialAttack(int Index, int damage, bool isCritical, HDDefine.SkillType eSkillType)
    {


        //속성의 공격력 상승 비율
        if (mDungeonType < DungeonType.NormalDungeon4)
        {
            // The buff only applies to dungeon types ordered before NormalDungeon4 in the enum.
            // vBuffData is indexed by dungeon type, then by buff type.
            if (DM.vBuffData[mDungeonType][BuffType.AttUp].bUseFlag)
            {
                // The cast truncates toward zero. For example, 999 damage with a factor of 1.25
                // gives 1248.75, which becomes 1248.
                damage = (int)(damage * DM.BuffActiveAccValue(mDungeonType));
            }
        }

        // All effects need this dungeon to be the viewed one and the town view to be off. Damage,
        // score and ranking below still update when the dungeon is hidden.
        if (DM.mNowViewDungeon == mDungeonData.mDungeonType && !DM.mTownView)
        {
            // The normal and critical branches differ only in the upward spread of the
            // world-dungeon touch effect (60 versus 100) and in the storage that supplies the
            // damage number.
            if (!isCritical)
            {
                //넣은 캐릭터가 x축 날때문에 50에서 60으로 수정
                Vector2 touchEffectPos = new Vector2();
                // The particle lands at a random point near WorldTouchPos so that repeated hits do
                // not stack on one spot.
                if (mDungeonType == DungeonType.WorldDungeon)
                {
                    // With no touching user, the spread is ±30% of WorldTouchRect on each axis
                    // around the touch point. For example, a width of 200 allows x within ±60.
                    // Otherwise x varies by ±50 and y rises from 0 to 60 above the point.
                    if (mWorldTouchUserIndex == WorldMonsterTouchType.None)
                        touchEffectPos = new Vector2(UnityEngine.Random.Range(WorldTouchPos.x - (WorldTouchRect.width * 0.3f), (WorldTouchPos.x + (WorldTouchRect.width * 0.3f))),
                           UnityEngine.Random.Range((WorldTouchPos.y - (WorldTouchRect.height * 0.3f)), (WorldTouchPos.y + (WorldTouchRect.height * 0.3f))));
                    else
                        touchEffectPos = new Vector2(UnityEngine.Random.Range(WorldTouchPos.x - 50, WorldTouchPos.x + 50),
                           UnityEngine.Random.Range(WorldTouchPos.y, (WorldTouchPos.y + 60)));
                }
                else
                {
                    // Every non-world dungeon uses the fixed ±50 horizontal and 0 to 60 upward
                    // range for both hit kinds.
                    touchEffectPos = new Vector2(UnityEngine.Random.Range(WorldTouchPos.x - 50, WorldTouchPos.x + 50),
                           UnityEngine.Random.Range(WorldTouchPos.y, (WorldTouchPos.y + 60)));
                }
                // 무기 속성에 따른 이펙트 색상 변경
                switch (mDungeonEquipObjects[Index].mUO.stat.mAttributeType)
                {
                    // The weapon's attribute picks the min/max colour pair for a pooled particle.
                    // Each case takes a fresh object from mAttackEffectStoreage. An attribute
                    // outside these seven cases plays no particle, but the rest of the hit still
                    // runs.
                    case AttributeType.Fire:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay(mEffectParent, touchEffectPos, new ParticleSystem.MinMaxGradient(FireMin, FireMax));
                        break;
                    case AttributeType.Water:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay(mEffectParent, touchEffectPos, new ParticleSystem.MinMaxGradient(WaterMin, WaterMax));
                        break;
                    case AttributeType.Thunder:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay(mEffectParent, touchEffectPos, new ParticleSystem.MinMaxGradient(ThunderMin, ThunderMax));
                        break;
                    case AttributeType.Earth:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay(mEffectParent, touchEffectPos, new ParticleSystem.MinMaxGradient(EarthMin, EarthMax));
                        break;
                    case AttributeType.Dark:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay(mEffectParent, touchEffectPos, new ParticleSystem.MinMaxGradient(DarkMin, DarkMax));
                        break;
                    case AttributeType.Light:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay(mEffectParent, touchEffectPos, new ParticleSystem.MinMaxGradient(LightMin, LightMax));
                        break;
                    case AttributeType.Neutral:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay(mEffectParent, touchEffectPos, new ParticleSystem.MinMaxGradient(NeutralMin, NeutralMax));
                        break;
                }

                // Single-monster types start one DamageEffect with no argument, which then tints
                // mMonsterRenderer. All other types start one coroutine per special monster, so
                // mSpecialMonsterRenderer needs at least three entries.
                switch (mDungeonType)
                {
                    case DungeonType.NormalDungeon1:
                    case DungeonType.NormalDungeon2:
                    case DungeonType.NormalDungeon3:
                    case DungeonType.RebirthDungeon:
                    case DungeonType.MagicDungeon:
                    case DungeonType.DragonRaid:
                        StartCoroutine(DamageEffect());
                        break;
                    default:
                        for (int i = 0; i < 3; i++)
                            StartCoroutine(DamageEffect(mSpecialMonsterRenderer[i]));
                        break;
                }

                mDungeonEquipObjects[Index].mTR.Play(false);
                mDungeonEquipObjects[Index].mTR.ResetToBeginning();


                // Normal hits draw their floating number from mDamageEffectStoreage. The critical
                // branch uses mCriticalDamageEffectStoreage instead.
                DM.mDamageEffectStoreage.GetStorageObject().DamageEffectPlay(mEffectUIParent, damage, false);

            }
            else
            {
                //넣은 캐릭터가 x축 날때문에 50에서 60으로 수정
                Vector2 touchEffectPos = new Vector2();

                // On a critical world-dungeon hit with a touching user, the effect can rise up to
                // 100 above the touch point instead of 60.
                if (mDungeonType == DungeonType.WorldDungeon)
                {
                    if (mWorldTouchUserIndex == WorldMonsterTouchType.None)
                        touchEffectPos = new Vector2(UnityEngine.Random.Range(WorldTouchPos.x - (WorldTouchRect.width * 0.3f), (WorldTouchPos.x + (WorldTouchRect.width * 0.3f))),
                           UnityEngine.Random.Range((WorldTouchPos.y - (WorldTouchRect.height * 0.3f)), (WorldTouchPos.y + (WorldTouchRect.height * 0.3f))));
                    else
                        touchEffectPos = new Vector2(UnityEngine.Random.Range(WorldTouchPos.x - 50, WorldTouchPos.x + 50),
                           UnityEngine.Random.Range(WorldTouchPos.y, (WorldTouchPos.y + 100)));
                }
                else
                {
                    // Critical hits outside the world dungeon use the same ±50 by 0 to 60 area as
                    // normal hits.
                    touchEffectPos = new Vector2(UnityEngine.Random.Range(WorldTouchPos.x - 50, WorldTouchPos.x + 50),
                           UnityEngine.Random.Range(WorldTouchPos.y, (WorldTouchPos.y + 60)));
                }

                // 무기 속성에 따른 이펙트 색상 변경
                switch (mDungeonEquipObjects[Index].mUO.stat.mAttributeType)
                {
                    case AttributeType.Fire:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay(mEffectParent, touchEffectPos, new ParticleSystem.MinMaxGradient(FireMin, FireMax));
                        break;
                    case AttributeType.Water:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay(mEffectParent, touchEffectPos, new ParticleSystem.MinMaxGradient(WaterMin, WaterMax));
                        break;
                    case AttributeType.Thunder:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay(mEffectParent, touchEffectPos, new ParticleSystem.MinMaxGradient(ThunderMin, ThunderMax));
                        break;
                    case AttributeType.Earth:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay(mEffectParent, touchEffectPos, new ParticleSystem.MinMaxGradient(EarthMin, EarthMax));
                        break;
                    case AttributeType.Dark:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay(mEffectParent, touchEffectPos, new ParticleSystem.MinMaxGradient(DarkMin, DarkMax));
                        break;
                    case AttributeType.Light:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay(mEffectParent, touchEffectPos, new ParticleSystem.MinMaxGradient(LightMin, LightMax));
                        break;
                    case AttributeType.Neutral:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay(mEffectParent, touchEffectPos, new ParticleSystem.MinMaxGradient(NeutralMin, NeutralMax));
                        break;
                }

                // The tint dispatch is the same as in the normal branch: one flash for the single
                // monster, three for the special group.
                switch (mDungeonType)
                {
                    case DungeonType.NormalDungeon1:
                    case DungeonType.NormalDungeon2:
                    case DungeonType.NormalDungeon3:
                    case DungeonType.RebirthDungeon:
                    case DungeonType.MagicDungeon:
                    case DungeonType.DragonRaid:
                        StartCoroutine(DamageEffect());
                        break;
                    default:
                        for (int i = 0; i < 3; i++)
                            StartCoroutine(DamageEffect(mSpecialMonsterRenderer[i]));
                        break;
                }

                mDungeonEquipObjects[Index].mTR.Play(false);
                mDungeonEquipObjects[Index].mTR.ResetToBeginning();

                // The critical number is pooled separately from the normal one, so the two can
                // have different looks.
                DM.mCriticalDamageEffectStoreage.GetStorageObject().DamageEffectPlay(mEffectUIParent, damage, false);

            }

            // Both hit kinds shake the ShakeObjects set, passing ShakeObjectsBasicPosition
            // alongside it, through the shared DM.ObjectShakes coroutine.
            StartCoroutine(DM.ObjectShakes(ShakeObjects, ShakeObjectsBasicPosition, 0.15f, 30.0f));
        }
        // Damage handles HP, death and the HP bar. mDamageScore then adds up this slot's buffed
        // damage for the bottom ranking, which is refreshed right after.
        Damage(damage);
        mDamageScore[Index] += damage;
        BottomRankingRefresh();
    }

    /// <summary>
    /// Returns a matchup value from Common.AttributeAccValues, using the monster's attribute and
    /// the weapon's attribute in WeaponIndex. The four elements form a cycle. For example, a Water
    /// monster hit by a Thunder weapon gets the entry at AttributeAccType.Less, and one hit by a
    /// Fire weapon gets the entry at Acc. Dark and Light only return Less against each other. Every
    /// other pairing, including a Neutral monster, returns 0.
    /// </summary>
    public int GetAttributeAccValue(int WeaponIndex)
    {
        switch (mMonsterData.AttributeType)
        {
            // Fire monster: a Water weapon gives Less, an Earth weapon gives Acc.
            case AttributeType.Fire:
                if (mDungeonEquipObjects[WeaponIndex].mUO.stat.mAttributeType == AttributeType.Water)
                    return Common.AttributeAccValues[(int)AttributeAccType.Less];
                else if (mDungeonEquipObjects[WeaponIndex].mUO.stat.mAttributeType == AttributeType.Earth)
                    return Common.AttributeAccValues[(int)AttributeAccType.Acc];
                else
                    return 0;
            // Water monster: a Thunder weapon gives Less, a Fire weapon gives Acc.
            case AttributeType.Water:
                if (mDungeonEquipObjects[WeaponIndex].mUO.stat.mAttributeType == AttributeType.Thunder)
                    return Common.AttributeAccValues[(int)AttributeAccType.Less];
                else if (mDungeonEquipObjects[WeaponIndex].mUO.stat.mAttributeType == AttributeType.Fire)
                    return Common.AttributeAccValues[(int)AttributeAccType.Acc];
                else
                    return 0;
            // Thunder monster: an Earth weapon gives Less, a Water weapon gives Acc.
            case AttributeType.Thunder:
                if (mDungeonEquipObjects[WeaponIndex].mUO.stat.mAttributeType == AttributeType.Earth)
                    return Common.AttributeAccValues[(int)AttributeAccType.Less];
                else if (mDungeonEquipObjects[WeaponIndex].mUO.stat.mAttributeType == AttributeType.Water)
                    return Common.AttributeAccValues[(int)AttributeAccType.Acc];
                else
                    return 0;
            // Earth monster: a Fire weapon gives Less, a Thunder weapon gives Acc.
            case AttributeType.Earth:
                if (mDungeonEquipObjects[WeaponIndex].mUO.stat.mAttributeType == AttributeType.Fire)
                    return Common.AttributeAccValues[(int)AttributeAccType.Less];
                else if (mDungeonEquipObjects[WeaponIndex].mUO.stat.mAttributeType == AttributeType.Thunder)
                    return Common.AttributeAccValues[(int)AttributeAccType.Acc];
                else
                    return 0;
            // Dark and Light have no Acc case. Only the opposite attribute changes the result.
            case AttributeType.Dark:
                if (mDungeonEquipObjects[WeaponIndex].mUO.stat.mAttributeType == AttributeType.Light)
                    return Common.AttributeAccValues[(int)AttributeAccType.Less];
                else
                    return 0;
            case AttributeType.Light:
                if (mDungeonEquipObjects[WeaponIndex].mUO.stat.mAttributeType == AttributeType.Dark)
                    return Common.AttributeAccValues[(int)AttributeAccType.Less];
                else
                    return 0;
        }
        return 0;
    }

    public void SuperAttack(int index)
    {
    }


    /// <summary>
    /// Subtracts damage from the monster's HP and keeps mTotalDamage as a running sum. It also
    /// picks the dead or damage Spine animation and refreshes the shared HP bar. SpecialAttack and
    /// ClickSkillSlot1 both call it.
    /// </summary>
    void Damage(int damage)
    {
        // HpDecreasing receives the HP from before the hit, so this call must stay ahead of the
        // subtraction.
        HpDecreasing(mMonsterData.HP, damage);
        mMonsterData.HP -= damage;

        mTotalDamage += damage;



        // Overkill is clamped so that HP never stays negative. The death ceremony state then takes
        // over from normal combat.
        if (mMonsterData.HP <= 0L)
        {
            mMonsterData.HP = 0L;
            mDungeonState = DungeonState.MonsterDeadCeremony;

            // DeadProcessingFlag, DeadRewardFlag and backupDisplayGold are cleared on every kill
            // before the ceremony begins.
            DeadProcessingFlag = false;
            DeadRewardFlag = false;
            backupDisplayGold = 0;


            // Single-monster types play "dead" on MonsterSpineObject. All other types play it on
            // each of the three special Spine objects.
            switch (mDungeonType)
            {
                case DungeonType.NormalDungeon1:
                case DungeonType.NormalDungeon2:
                case DungeonType.NormalDungeon3:
                case DungeonType.RebirthDungeon:
                case DungeonType.MagicDungeon:
                case DungeonType.DragonRaid:
                    Util.instance.PlaySpineAnimation(MonsterSpineObject, "dead", false, 2.0f);
                    break;
                default:
                    for (int i = 0; i < 3; i++)
                        Util.instance.PlaySpineAnimation(SpecialMonsterSpineObjects[i], "dead", false, 2.0f);
                    break;
            }

            // The HP slider and label belong to the shared DM.GM view, so only the dungeon being
            // viewed writes to them. Unlike SpecialAttack, this check ignores mTownView.
            if (DM.mNowViewDungeon == mDungeonData.mDungeonType)
            {
                DM.GM.PublicHPSlider.value = 0.0f;
                DM.GM.HpLabel.text = "0 HP";
            }
        }
        else
        {
            switch (mDungeonType)
            {
                case DungeonType.NormalDungeon1:
                case DungeonType.NormalDungeon2:
                case DungeonType.NormalDungeon3:
                case DungeonType.RebirthDungeon:
                case DungeonType.MagicDungeon:
                case DungeonType.DragonRaid:
                    Util.instance.PlaySpineAnimation(MonsterSpineObject, "damage", false, 2.0f);
                    break;
                default:
                    for (int i = 0; i < 3; i++)
                        Util.instance.PlaySpineAnimation(SpecialMonsterSpineObjects[i], "damage", false, 2.0f);
                    break;
            }


            if (DM.mNowViewDungeon == mDungeonData.mDungeonType)
            {
                // Both operands are cast to float before dividing. For example, HP 2500 of MaxHP
                // 10000 gives 0.25, and the label reads "2,500 HP" through the #,##0 grouping.
                DM.GM.PublicHPSlider.value = (float)mMonsterData.HP / (float)mMonsterData.MaxHP;
                DM.GM.HpLabel.text = string.Format("{0:#,##0} HP", mMonsterData.HP);
            }
        }
    }

    private void LateUpdate()
    {
    }

    /// <summary>
    /// Asks the shared GM to check a new dungeon only while mDungeonCount is below
    /// Common.DungeonCreateMaxValue. At the cap, nothing happens.
    /// </summary>
    public void DungeonAdd()
    {
        if (Common.DungeonCreateMaxValue > DataManager.instance.mDungeonCount)
            DataManager.instance.GM.ClickAddCheck();
    }

    /// <summary>
    /// Calls the type-specific replacement, then subscribes the Spine Complete listeners. Listener
    /// 1 goes to the single monster, and listeners 2, 3 and 4 go to special objects 0, 1 and 2. A
    /// dungeon type not listed here does nothing.
    /// </summary>
    public void MonsterChange()
    {
        switch (mDungeonType)
        {
            case DungeonType.NormalDungeon1:
            case DungeonType.NormalDungeon2:
            case DungeonType.NormalDungeon3:
            case DungeonType.RebirthDungeon:
            case DungeonType.MagicDungeon:
                NormalMonsterChange();
                MonsterSpineObject.state.Complete += CompleteListener1;
                break;

            case DungeonType.GoldDungeon:
                GoldMonsterChange();
                SpecialMonsterSpineObjects[0].state.Complete += CompleteListener2;
                SpecialMonsterSpineObjects[1].state.Complete += CompleteListener3;
                SpecialMonsterSpineObjects[2].state.Complete += CompleteListener4;
                break;

            case DungeonType.FireDungeon:
            case DungeonType.WaterDungeon:
            case DungeonType.ThunderDungeon:
            case DungeonType.EarthDungeon:
            case DungeonType.DarkDungeon:
            case DungeonType.LightDungeon:
            case DungeonType.NoneDungeon:
                WeeklyMonsterChange();
                SpecialMonsterSpineObjects[0].state.Complete += CompleteListener2;
                SpecialMonsterSpineObjects[1].state.Complete += CompleteListener3;
                SpecialMonsterSpineObjects[2].state.Complete += CompleteListener4;
                break;

            case DungeonType.TreasureDungeon:
                TreasureMonsterChange();
                SpecialMonsterSpineObjects[0].state.Complete += CompleteListener2;
                SpecialMonsterSpineObjects[1].state.Complete += CompleteListener3;
                SpecialMonsterSpineObjects[2].state.Complete += CompleteListener4;
                break;

            case DungeonType.WorldDungeon:
                WorldMonsterChange();
                SpecialMonsterSpineObjects[0].state.Complete += CompleteListener2;
                SpecialMonsterSpineObjects[1].state.Complete += CompleteListener3;
                SpecialMonsterSpineObjects[2].state.Complete += CompleteListener4;
                break;

            // The dragon raid shares the single-monster listener but has its own replacement step.
            case DungeonType.DragonRaid:
                //새로운 몬스터 생성
                DragonRaidMonsterChange();

                MonsterSpineObject.state.Complete += CompleteListener1;

                break;
        }
    }

    /// <summary>
    /// Flips mBossFailed and replaces the monster in both cases. Only when clearing a failure does
    /// it reset the retry button's text to the "Common_Challenge" entry.
    /// </summary>
    public void ClickBossChallengeButton()
    {
        if (mBossFailed)
        {
            mBossFailed = false;
            DM.GM.BossReTryButtonLabel.text = (HDTextLanguage.TextManager.instance.GetText("Common_Challenge"));
            MonsterChange();
        }
        else
        {
            mBossFailed = true;
            MonsterChange();
        }
    }

    /// <summary>
    /// Flashes the monster tint in two phases that advance by mCommonDeltaTime per frame. Over 0.09
    /// the green channel moves from 1 down to Green and blue from 1 to 0, with red held at 1. Over
    /// 0.04 both move back to white. For example, a delta of 0.05 gives a first frame with percent
    /// ≈ 0.556, so g ≈ 0.662 and b ≈ 0.444, and the next frame clamps to 1. Single-monster types
    /// ignore monsterRenderer and use mMonsterRenderer. Other types need a non-null renderer.
    /// </summary>
    IEnumerator DamageEffect(SkeletonRenderer monsterRenderer = null)
    {
        switch (mDungeonType)
        {
            case DungeonType.NormalDungeon1:
            case DungeonType.NormalDungeon2:
            case DungeonType.NormalDungeon3:
            case DungeonType.RebirthDungeon:
            case DungeonType.MagicDungeon:
            case DungeonType.DragonRaid:
                {
                    float effectTime = 0;
                    float Percent = 0;
                    float Green = 0.392156869f;
                    while (effectTime < 0.09f)
                    {
                        effectTime += mCommonDeltaTime;
                        Percent = effectTime / 0.09f;

                        // The clamp stops the last frame from overshooting past the target colour
                        // when effectTime passes the phase length.
                        if (Percent >= 1)
                            Percent = 1;

                        mMonsterRenderer.skeleton.r = 1;
                        mMonsterRenderer.skeleton.g = 1 - (1 - Green) * Percent;
                        mMonsterRenderer.skeleton.b = 1 - (1) * Percent;
                        yield return null;
                    }
                    // The tint colour is set exactly before the return phase starts, whatever the
                    // frame timing was.
                    mMonsterRenderer.skeleton.r = 1;
                    mMonsterRenderer.skeleton.g = Green;
                    mMonsterRenderer.skeleton.b = 0;


                    effectTime = 0;
                    while (effectTime < 0.04f)
                    {
                        effectTime += mCommonDeltaTime;
                        Percent = effectTime / 0.04f;

                        if (Percent >= 1)
                            Percent = 1;

                        mMonsterRenderer.skeleton.r = 1;
                        mMonsterRenderer.skeleton.g = Green + (1 - Green) * Percent;
                        mMonsterRenderer.skeleton.b = 1 * Percent;
                        yield return null;
                    }
                }
                // The renderer ends at pure white, which the tint phases treat as the untinted
                // colour.
                mMonsterRenderer.skeleton.r = 1;
                mMonsterRenderer.skeleton.g = 1;
                mMonsterRenderer.skeleton.b = 1;
                break;
            // The special-monster branch runs the same two-phase tint on the renderer that was
            // passed in, so each of the three monsters flashes in its own coroutine.
            default:
                {
                    float effectTime = 0;
                    float Percent = 0;
                    float Green = 0.392156869f;
                    while (effectTime < 0.09f)
                    {
                        effectTime += mCommonDeltaTime;
                        Percent = effectTime / 0.09f;

                        if (Percent >= 1)
                            Percent = 1;

                        monsterRenderer.skeleton.r = 1;
                        monsterRenderer.skeleton.g = 1 - (1 - Green) * Percent;
                        monsterRenderer.skeleton.b = 1 - (1) * Percent;
                        yield return null;
                    }
                    monsterRenderer.skeleton.r = 1;
                    monsterRenderer.skeleton.g = Green;
                    monsterRenderer.skeleton.b = 0;


                    effectTime = 0;
                    while (effectTime < 0.04f)
                    {
                        effectTime += mCommonDeltaTime;
                        Percent = effectTime / 0.04f;

                        if (Percent >= 1)
                            Percent = 1;

                        monsterRenderer.skeleton.r = 1;
                        monsterRenderer.skeleton.g = Green + (1 - Green) * Percent;
                        monsterRenderer.skeleton.b = 1 * Percent;
                        yield return null;
                    }
                }
                monsterRenderer.skeleton.r = 1;
                monsterRenderer.skeleton.g = 1;
                monsterRenderer.skeleton.b = 1;
                break;
        }
    }

    /// <summary>
    /// Wobbles a monster using a random tilt between -12 and 12 degrees. Over EndTime the scale
    /// grows from the default size by SizeUp while the tilt is held. Over a second EndTime the
    /// scale shrinks back and the tilt eases to 0, and then both are reset exactly. Single-monster
    /// types ignore trans and use mMonsterTrans.
    /// </summary>
    IEnumerator ObjectShake(Transform trans, float EndTime)
    {
        switch (mDungeonType)
        {
            case DungeonType.NormalDungeon1:
            case DungeonType.NormalDungeon2:
            case DungeonType.NormalDungeon3:
            case DungeonType.RebirthDungeon:
            case DungeonType.MagicDungeon:
            case DungeonType.DragonRaid:
                {
                    float ShakeTime = 0;

                    // The clamp writes back to the field, so RealSizePercent stays at most 1 after
                    // this call and each axis grows by at most 1.
                    if (RealSizePercent > 1)
                        RealSizePercent = 1;

                    Vector2 SizeUp = new Vector2((1f * RealSizePercent), (1f * RealSizePercent));  // 스왑 사이즈 조절을 위해 X 값 수정
                    float percent = 0;
                    float degree = UnityEngine.Random.Range(-12.0f, 12.0f);
                    while (EndTime > ShakeTime)
                    {
                        // percent is taken before ShakeTime advances, so the first frame uses 0.
                        // For example, DefaultSize (1,1), RealSizePercent 0.2 and EndTime 0.1 give
                        // a scale of 1.1 at ShakeTime 0.05.
                        percent = ShakeTime / EndTime;
                        mMonsterTrans.localRotation = Quaternion.Euler(0, 0, degree);
                        mMonsterTrans.localScale = new Vector3(DefaultSize.x + (percent * SizeUp.x), DefaultSize.y + (percent * SizeUp.y), 1.0f);
                        ShakeTime += mCommonDeltaTime;
                        yield return null;
                    }
                    // Pins the peak scale and tilt before the return phase, in case the last frame
                    // stopped short of percent 1.
                    mMonsterTrans.localScale = new Vector3(DefaultSize.x + SizeUp.x, DefaultSize.y + SizeUp.y, 1.0f);
                    mMonsterTrans.localRotation = Quaternion.Euler(0, 0, degree);
                    percent = 0;
                    ShakeTime = 0;
                    while (EndTime > ShakeTime)
                    {
                        percent = ShakeTime / EndTime;
                        float value = (percent) * degree;
                        // The tilt shrinks in step with the scale, so both reach rest at the same
                        // time.
                        mMonsterTrans.localRotation = Quaternion.Euler(0, 0, degree - value);
                        mMonsterTrans.localScale = new Vector3(DefaultSize.x + SizeUp.x - (percent * SizeUp.x), DefaultSize.y + SizeUp.y - (percent * SizeUp.y), 1.0f);
                        ShakeTime += mCommonDeltaTime;
                        yield return null;
                    }
                }
                mMonsterTrans.localScale = new Vector3(DefaultSize.x, DefaultSize.y, 1.0f);
                mMonsterTrans.localRotation = Quaternion.Euler(0, 0, 0);
                yield break;
            // The special-monster branch uses trans, SpecialMonsterDefaultSize and
            // SpecialMonsterRealSizePercent, which is clamped and written back the same way.
            default:
                {
                    float ShakeTime = 0;

                    if (SpecialMonsterRealSizePercent > 1)
                        SpecialMonsterRealSizePercent = 1;

                    Vector2 SizeUp = new Vector2((1f * SpecialMonsterRealSizePercent), (1f * SpecialMonsterRealSizePercent));  // 스왑 사이즈 조절을 위해 X 값 수정
                    float percent = 0;
                    float degree = UnityEngine.Random.Range(-12.0f, 12.0f);
                    while (EndTime > ShakeTime)
                    {
                        percent = ShakeTime / EndTime;
                        trans.localRotation = Quaternion.Euler(0, 0, degree);
                        trans.localScale = new Vector3(SpecialMonsterDefaultSize.x + (percent * SizeUp.x), SpecialMonsterDefaultSize.y + (percent * SizeUp.y), 1.0f);
                        ShakeTime += mCommonDeltaTime;
                        yield return null;
                    }
                    trans.localScale = new Vector3(SpecialMonsterDefaultSize.x + SizeUp.x, SpecialMonsterDefaultSize.y + SizeUp.y, 1.0f);
                    trans.localRotation = Quaternion.Euler(0, 0, degree);
                    percent = 0;
                    ShakeTime = 0;
                    while (EndTime > ShakeTime)
                    {
                        percent = ShakeTime / EndTime;
                        float value = (percent) * degree;
                        trans.localRotation = Quaternion.Euler(0, 0, degree - value);
                        trans.localScale = new Vector3(SpecialMonsterDefaultSize.x + SizeUp.x - (percent * SizeUp.x), SpecialMonsterDefaultSize.y + SizeUp.y - (percent * SizeUp.y), 1.0f);
                        ShakeTime += mCommonDeltaTime;
                        yield return null;
                    }
                }
                // If EndTime is zero or less, both loops are skipped and the transform snaps to
                // its default within the same frame.
                trans.localScale = new Vector3(SpecialMonsterDefaultSize.x, SpecialMonsterDefaultSize.y, 1.0f);
                trans.localRotation = Quaternion.Euler(0, 0, 0);
                yield break;

        }
    }


    /// <summary>
    /// Plays mSkillParticle1 and flashes the monster or monsters. It then applies mDPS × 30
    /// straight through Damage, so the attack-up buff, the per-slot damage score and the on-screen
    /// check are all skipped. For example, an mDPS of 125.5 deals 3765.
    /// </summary>
    public void ClickSkillSlot1()
    {
        mSkillParticle1.Play();

        switch (mDungeonType)
        {
            case DungeonType.NormalDungeon1:
            case DungeonType.NormalDungeon2:
            case DungeonType.NormalDungeon3:
            case DungeonType.RebirthDungeon:
            case DungeonType.MagicDungeon:
            case DungeonType.DragonRaid:
                StartCoroutine(DamageEffect());
                break;
            default:
                for (int i = 0; i < 3; i++)
                    StartCoroutine(DamageEffect(mSpecialMonsterRenderer[i]));
                break;
        }

        Damage((int)(mDPS * 30.0f));
    }

    /// <summary>
    /// The toast only appears while the dungeon is in the Lock state, and it repeats the lock
    /// label's current text.
    /// </summary>
    public void ClickLockButton()
    {
        if (mDungeonState == DungeonState.Lock)
            HDPopup.PopupManager.instance.CreateToast(mDungeonLockLabel.text, true);
    }

    /// <summary>
    /// Updates each of the five weapon slots, then the hero portraits, then the skill effects.
    /// DurabilityRefresh skips the item re-setup and the ability/DPS refresh. InitFlag unlocks
    /// slots without recording them or playing the open effect. FirstUse resets each equipped
    /// slot's skill timers.
    /// </summary>
    public void DungeonEquipInfoRefresh(bool DurabilityRefresh = false, bool InitFlag = false, bool FirstUse = false)
    {
        for (int i = 0; i < 5; i++)
        {
            // Any dungeon type at or after NormalDungeon4 unlocks every slot. Earlier types unlock
            // a slot when its saved open state is set, its opening level is at most the best
            // level, or mOpenEquipFlag is set. For example, an opening level of 30 with a best
            // level of 25 and no flags keeps the slot locked.
            if (((int)mDungeonData.mDungeonType < (int)DungeonType.NormalDungeon4 &&
                DM.OpenWeaponSlotState[(int)mDungeonData.mDungeonType * 5 + i]) ||
                (mDungeonData.mOpenEquipLevel[i] <= mDungeonData.sDungeonBestLevel.Value &&
                (int)mDungeonData.mDungeonType < (int)DungeonType.NormalDungeon4) ||
                ((int)mDungeonData.mDungeonType >= (int)DungeonType.NormalDungeon4 ||
                mDungeonData.mOpenEquipFlag[i] && (int)mDungeonData.mDungeonType < (int)DungeonType.NormalDungeon4))
            {

                // A slot still shown as locked that now qualifies is recorded in
                // OpenWeaponSlotState at index type × 5 + slot. For example, a type with int value
                // 1 and slot 3 gives index 8. The open effect plays once, because the lock object
                // is hidden right after.
                if (mDungeonEquipObjects[i].LockObject.activeSelf && (int)mDungeonData.mDungeonType < (int)DungeonType.NormalDungeon4 && !InitFlag)
                {
                    DM.OpenWeaponSlotState[(int)mDungeonData.mDungeonType * 5 + i] = true;
                    mDungeonEquipObjects[i].SlotOpenEffect();
                }

                mDungeonEquipObjects[i].LockObject.SetActive(false);
                // An mUseEquipIndex of -1 marks an empty slot. Any other value is an item that
                // shows a durability bar.
                if (mDungeonData.mUseEquipIndex[i] != -1)
                {
                    mDungeonEquipObjects[i].DurabilitySlider.gameObject.SetActive(true);
                    if (!DurabilityRefresh)
                    {
                        // Reloads the item and sets its up/down marker against the monster's
                        // attribute. The skill ability refresh only runs when an item object
                        // exists and the object index is not -1.
                        mDungeonEquipObjects[i].InventorySetting(mDungeonData.mUseEquipIndex[i], true);
                        mDungeonEquipObjects[i].AttributeUDSetting(mMonsterData.AttributeType);
                        if (mDungeonEquipObjects[i].mUO != null && mDungeonEquipObjects[i].mObjectIndex != -1)
                        {
                            mDungeonEquipObjects[i].mUO.SkillAbilityRefresh();
                        }
                    }
                    // Timers come from the item's first skill (vSkill[0]). The slot goes back to
                    // Waiting with zero crit count, empty bars and no special attack pending.
                    if (FirstUse && mDungeonEquipObjects[i].mUO != null)
                    {
                        SkillCoolTime[i] = mDungeonEquipObjects[i].mUO.vSkill[0].mSkillInfo.mCoolTime;
                        SkillRetainTime[i] = mDungeonEquipObjects[i].mUO.vSkill[0].mSkillInfo.mRetainTime;
                        mSkillUseState[i] = SkillUseState.Waiting;
                        SpecialCriCount[i] = 0;
                        mDungeonEquipObjects[i].mSkillSlider.value = 0f;
                        SkillUsingSprites[i].fillAmount = 0f;
                        SpecialAttackFlag[i] = false;
                    }
                }
                else
                {
                    // An open but empty slot clears its skill bar and fill before showing as
                    // empty.
                    mDungeonEquipObjects[i].mSkillSlider.value = 0f;
                    SkillUsingSprites[i].fillAmount = 0f;
                    mDungeonEquipObjects[i].Empty();
                }


            }
            else
            {
                // A locked slot shows a neutral attribute marker and the "WeaponOpenText" format
                // filled with that slot's opening level.
                mDungeonEquipObjects[i].LockObject.SetActive(true);
                mDungeonEquipObjects[i].AttributeUDSetting(AttributeType.Neutral);
                mDungeonEquipObjects[i].LockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("WeaponOpenText"), mDungeonData.mOpenEquipLevel[i]);
            }
        }

        if (!DurabilityRefresh)
        {
            SkillAbilityPercentRefresh();
            DPSRefresh();
        }

        //영웅덱을 보여주는 장비강화창.. 영웅없으면 숫자 , 영웅 있으면 클래스와 성급이 표현됨
        if (mDungeonType < DungeonType.NormalDungeon4)
        {
            // Earlier dungeon types read five heroes per dungeon from vHeroList at i + type × 5.
            // An nUseJobIndex of 0 shows a numbered sprite name. For example, type value 2 and i =
            // 0 give "11".
            for (int i = 0; i < HeroObjectSprites.Length; i++)
            {
                if (DM.vHeroList[i + (int)mDungeonType * 5].nUseJobIndex == 0)
                {
                    HeroObjectSprites[i].spriteName = (i + 1 + (int)mDungeonType * 5).ToString();
                }
                else
                {
                    HDStruct.HeroInfo HI = DM.vHeroList[i + 5 * (int)mDungeonType];
                    HeroObjectSprites[i].spriteName = DM.GetHeroJobSpriteName(HI.nIndex, 0);
                    // The star grade comes from the job entry picked by the nUseJobIndex of the
                    // hero at HI.nIndex.
                    HeroObjectGradeSprites[i].spriteName = getStarString(DM.vHeroJobList[DM.vHeroList[HI.nIndex].nUseJobIndex].nReinforce);
                }
            }
        }
        else
        {
            // Later dungeon types show the active deck instead. A hero index of 0 or -1 counts as
            // empty and shows "1" to "5" by position.
            for (int i = 0; i < HeroObjectSprites.Length; i++)
            {
                if (DM.vDeckStorage[DM.mDeckType].HeroIndexs[i] == 0 || DM.vDeckStorage[DM.mDeckType].HeroIndexs[i] == -1)
                {
                    HeroObjectSprites[i].spriteName = (i + 1).ToString();
                }
                else
                {
                    HeroObjectSprites[i].spriteName = DM.GetRankHeroJobSpriteName(DM.vDeckStorage[DM.mDeckType].HeroIndexs[i], DM.vHeroJobList[DM.vDeckStorage[DM.mDeckType].HeroIndexs[i]].nReinforce);
                    HeroObjectGradeSprites[i].spriteName = getStarString(DM.vHeroJobList[DM.vDeckStorage[DM.mDeckType].HeroIndexs[i]].nReinforce);
                }
            }
        }

        // The skill effect check runs on every refresh, including durability-only ones.
        SkillEffectCheck();

    }


    //무기 스타에 따라서 다른 문구나오게 하기
    string getStarString(int reinforce)
    {
        // Reinforce values 0 to 4 map to "star1" to "star5". Any other value, including a negative
        // one or 5 and above, returns string.Empty.
        switch (reinforce)
        {
            case 0:
                return "star1";
            case 1:
                return "star2";
            case 2:
                return "star3";
            case 3:
                return "star4";
            case 4:
                return "star5";
        }
        return string.Empty;
    }

    /// <summary>
    /// Clears every entry of SpecialCriCount, whatever its length.
    /// </summary>
    public void SpecialCriCountReset()
    {
        for (int i = 0; i < SpecialCriCount.Length; i++)
            SpecialCriCount[i] = 0;
    }

    /// <summary>
    /// This only acts on a failed boss outside a boss stage. Since mBossFailed is true there, the
    /// button handler clears it, resets the label and replaces the monster.
    /// </summary>
    public void WeaponChangeBossTryCheck()
    {
        if (mBossFailed && !mBossStageFlag)
        {
            ClickBossChallengeButton();
        }
    }


}
