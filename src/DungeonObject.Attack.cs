/*
 * Works out one hero's hit on the current monster and applies it, in two steps: calculation, then
 * presentation. Attack builds the damage in stages: a random roll inside a boosted attack range,
 * percentage bonuses, a critical, multipliers for each dungeon type, monster defense, a durability
 * charge, a dodge roll, and boss or normal damage bonuses. It then passes the result to
 * SpecialAttack for special skill types, or to one or more NormalAttack calls. NormalAttack
 * applies the dungeon attack buff to each hit and plays effects only when this dungeon is on
 * screen. It always passes the damage to Damage and adds it to the slot's score. Most bonuses are
 * summed in basis points, where 10000 means +100%.
 */
using System;
using UnityEngine;

public partial class DungeonObject : MonoBehaviour
{
    /// <summary>
    /// Index is the attacking equipment slot and selects the entries of mDungeonEquipObjects,
    /// mSkillUseState, SpecialCriCount, CriticalValue and mDamageScore. Any eSpecialType not listed
    /// in the final switch, including the default None, gives a normal attack with double and
    /// triple attack chances. isCritical can be forced on inside the method, so the caller's value
    /// is only a starting point.
    /// </summary>
    void Attack( int Index, bool isCritical = false, HDDefine.SkillType eSpecialType = HDDefine.SkillType.None )
    {
        //팀 딜
        HDStruct.MiniMax Range;
        // heroIndex picks the hero row used for the hero attack value and for every job ability
        // lookup below. In a normal dungeon, for example, slot 2 in the dungeon type with value 3
        // gives 2 + 3 * 5 = 17.
        int heroIndex = 0;
        // Dungeon types at or above GoldDungeon take the hero from the current deck. Lower types
        // use five fixed slots per dungeon type. This check depends on the order of the
        // DungeonType enum, so new types must be placed on the correct side of GoldDungeon.
        if ( (int)mDungeonType >= (int)HDDefine.DungeonType.GoldDungeon )
        {
            heroIndex = DM.vDeckStorage[DM.mDeckType].HeroIndexs[Index];
        }
        else
        {
            //팀 파티 아이디
            heroIndex = (Index) + ( (int)mDungeonType * 5 );
        }
        //영웅 공격력
        Range.Min = (int)mDungeonEquipObjects[Index].mUO.mFixAttack.Min.Value;
        Range.Max = (int)mDungeonEquipObjects[Index].mUO.mFixAttack.Max.Value;

        // The hero's own attack value is added only in the normal dungeons, the same ones that
        // take the fixed five-slot party.
        if ( (int)mDungeonType < (int)HDDefine.DungeonType.GoldDungeon )
        {
            Range.Min += DataManager.instance.vHeroList[heroIndex].nAttackValue;
            Range.Max += DataManager.instance.vHeroList[heroIndex].nAttackValue;
        }
        // The maximum attack bonus is a sum in basis points: party buff, weapon passive, the
        // active skill only while the slot's skill is Using, job ability and rune ability.
        float value = mSkillBuffAttMaxUp + mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Passive_AttMaxUp].mSingle;
        if ( mSkillUseState[Index] == HDDefine.SkillUseState.Using )
        {
            value += mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Active_AttMaxUp].mSingle;
        }
        // Job ability values are multiplied by 100 and truncated to int before they are added.
        // 12.5 becomes 1250, and anything below 0.01 adds nothing.
        value += (int)( DM.GetJobAbilityValue( heroIndex, HDDefine.HeroJobAbilityType.MaxAttackUp, mDungeonType ) * 100f );
        value += GetRuneAbilityValue( HDDefine.RuneGetAbilityType.AttackMaxUp, mDungeonEquipObjects[Index].mUO );
        // Only the upper bound grows. Max 1000 with value 2500 becomes 1000 + round(250) = 1250,
        // while Min stays the same.
        Range.Max += Mathf.RoundToInt( Range.Max * ( value * 0.0001f ) );

        // The integer form of Random.Range excludes its upper bound, so the roll lands between Min
        // and Max - 1. If Min equals Max, the roll is Min.
        int FinalValue = UnityEngine.Random.Range( Range.Min, Range.Max );
        // value is reused to collect the general attack bonuses in basis points. They are summed
        // first and applied to the rolled value once, further down.
        value = mSkillBuffAttUp + mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Passive_AttUp].mSingle;
        value += GetRuneAbilityValue( HDDefine.RuneGetAbilityType.AttackUp, mDungeonEquipObjects[Index].mUO );
        if ( mSkillUseState[Index] == HDDefine.SkillUseState.Using )
        {
            value += mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Active_AttUp].mSingle;
        }

        // The attribute buff array and the attribute skill types are indexed by the numeric
        // attribute type. Passive_AttFire and Active_AttributeFireAttUp must therefore be followed
        // by the other attributes in the same order as AttributeType.
        value += mSkillBuffAttributeAttUp[(int)mDungeonEquipObjects[Index].mUO.stat.mAttributeType];
        value += mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[(HDDefine.SkillType)( (int)HDDefine.SkillType.Passive_AttFire + (int)mDungeonEquipObjects[Index].mUO.stat.mAttributeType )].mSingle;
        if ( mSkillUseState[Index] == HDDefine.SkillUseState.Using )
        {
            value += mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Active_AttributeFireAttUp + (int)mDungeonEquipObjects[Index].mUO.stat.mAttributeType].mSingle;
        }

        value += (int)( DM.GetJobAbilityValue( heroIndex, HDDefine.HeroJobAbilityType.AttackUp, mDungeonType ) * 100f );
        // Only attributes from Fire up to, but not including, Neutral get an attribute job
        // ability. It is read from the HeroJobAbilityType value four places after the attribute's
        // numeric value, so those two enums must stay aligned.
        if ( mDungeonEquipObjects[Index].mUO.stat.mAttributeType >= HDDefine.AttributeType.Fire && mDungeonEquipObjects[Index].mUO.stat.mAttributeType < HDDefine.AttributeType.Neutral )
        {
            if ( (int)mDungeonType < (int)HDDefine.DungeonType.GoldDungeon )
            {
                value += (int)( DM.GetJobAbilityValue( heroIndex, (HDDefine.HeroJobAbilityType)( mDungeonEquipObjects[Index].mUO.stat.mAttributeType + 4 ), mDungeonType ) * 100f );
            }
            else
            {
                value += (int)( DM.GetJobAbilityValue( heroIndex, (HDDefine.HeroJobAbilityType)( mDungeonEquipObjects[Index].mUO.stat.mAttributeType + 4 ), mDungeonType ) * 100f );
            }
        }


        // Each dungeon family adds its own job ability on top. Types not listed here, such as the
        // normal dungeons and DragonRaid, get nothing from this switch.
        switch ( mDungeonType )
        {
            case HDDefine.DungeonType.FireDungeon:
            case HDDefine.DungeonType.WaterDungeon:
            case HDDefine.DungeonType.ThunderDungeon:
            case HDDefine.DungeonType.EarthDungeon:
            case HDDefine.DungeonType.DarkDungeon:
            case HDDefine.DungeonType.LightDungeon:
            case HDDefine.DungeonType.NoneDungeon:
                value += (int)( DM.GetJobAbilityValue( heroIndex, HDDefine.HeroJobAbilityType.WeeklyDungeonAttackUp, mDungeonType ) * 100f );
                break;
            case HDDefine.DungeonType.GoldDungeon:
                value += (int)( DM.GetJobAbilityValue( heroIndex, HDDefine.HeroJobAbilityType.GoldDungeonAttackUp, mDungeonType ) * 100f );
                break;
            case HDDefine.DungeonType.TreasureDungeon:
                value += (int)( DM.GetJobAbilityValue( heroIndex, HDDefine.HeroJobAbilityType.TreasureDungeonAttackUp, mDungeonType ) * 100f );
                break;
            case HDDefine.DungeonType.WorldDungeon:
                value += (int)( DM.GetJobAbilityValue( heroIndex, HDDefine.HeroJobAbilityType.WorldDungeonAttackUp, mDungeonType ) * 100f );
                break;
            default:
                break;
        }

        // The building bonus follows the weapon star grade. Grade 1 reads Star1WeaponAttUp and
        // grade 3 reads the entry two after it, so those VillageAbilityType entries must stay in
        // grade order. The next line offsets FireAttributeUp by the attribute in the same way.
        value += DM.GetBuildingAbilityValue( HDDefine.VillageAbilityType.Star1WeaponAttUp + mDungeonEquipObjects[Index].mUO.stat.sGrade.Value - 1 ) * 100f;
        value += DM.GetBuildingAbilityValue( HDDefine.VillageAbilityType.FireAttributeUp + (int)mDungeonEquipObjects[Index].mUO.stat.mAttributeType ) * 100f;
        if ( (int)mDungeonType < (int)HDDefine.DungeonType.GoldDungeon )
        {
            // The party level bonus applies only in normal dungeons and is scaled by 100 like the
            // job values. The party level grows it linearly.
            value += Common.PartyLevelPerAttValue * mDungeonData.mPartyLevel.Value * 100f;
        }

        // Adds 5000 basis points, that is +50%, whenever GetWorldTouchCorrespond returns true,
        // whatever the dungeon type.
        value += ( GetWorldTouchCorrespond() ) ? 5000 : 0;

        value += GetAttributeAccValue( Index ) * 100;
        // The whole bonus is applied once. A roll of 1000 with value 3000 gives 1000 + round(300)
        // = 1300.
        FinalValue += Mathf.RoundToInt( FinalValue * ( value * 0.0001f ) );

        // SpecialCriCount is a per-slot stock of guaranteed criticals. Each attack uses one, so a
        // count of 2 makes the next two attacks from this slot critical, whatever the caller
        // passed.
        if ( SpecialCriCount[Index] > 0 )
        {
            SpecialCriCount[Index]--;
            isCritical = true;
        }

        if ( isCritical )
        {
            // CriticalValue is a percent. 1300 with CriticalValue 150 adds round(1950), giving
            // 3250. The critical is applied before defense, so defense is subtracted from the
            // boosted figure.
            FinalValue += Mathf.RoundToInt( FinalValue * CriticalValue[Index] * 0.01f );
        }

        switch ( mDungeonType )
        {
            case HDDefine.DungeonType.FireDungeon:
            case HDDefine.DungeonType.WaterDungeon:
            case HDDefine.DungeonType.ThunderDungeon:
            case HDDefine.DungeonType.EarthDungeon:
            case HDDefine.DungeonType.DarkDungeon:
            case HDDefine.DungeonType.LightDungeon:
            case HDDefine.DungeonType.NoneDungeon:
            case HDDefine.DungeonType.TreasureDungeon:
            case HDDefine.DungeonType.WorldDungeon:
                // These dungeon types multiply by the factor from GetDPSPlusPercent and truncate
                // the result toward zero.
                FinalValue = (int)( FinalValue * GetDPSPlusPercent( Common.WeelyDPSPlus ) );
                break;
            case HDDefine.DungeonType.DragonRaid:
                // In DragonRaid the hit becomes zero when today's dragon skill for the current
                // difficulty is attribute invincibility and the hero's attribute matches the
                // invincible one. The attack still spends durability, rolls dodge and reaches
                // NormalAttack with zero damage.
                if ( DM.mTodayDragonSkillType[(int)DM.mDifficultyType] == HDDefine.DragonSkillType.AttributeInvincibility && mDungeonEquipObjects[Index].mUO.stat.mAttributeType == DM.mDragonInvincibilityType[(int)DM.mDifficultyType] )
                {
                    FinalValue = 0;
                }
                break;
            default:
                break;
        }

        // The Special1 skill types skip monster defense entirely. Every other type, including None
        // and the Special2 and Special3 types, has the defense subtracted.
        switch ( eSpecialType )
        {
            case HDDefine.SkillType.Active_MonsterAttSpecial1_1:
            case HDDefine.SkillType.Active_MonsterAttSpecial1_2:
            case HDDefine.SkillType.Active_MonsterAttSpecial1_3:
                break;
            default:
                // skillValue and skillValueAcc are instance fields, not locals. After Attack
                // returns they hold the last defense or dexterity figures computed here.
                skillValue = mMonsterData.Def;
                skillValueAcc = mSkillDeBuffMonsterDefDown;
                skillValueAcc += mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Passive_MonsterDefDown].mSingle;
                if ( mSkillUseState[Index] == HDDefine.SkillUseState.Using )
                {
                    skillValueAcc += mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Active_MonsterDefDown].mSingle;
                }

                skillValueAcc += (int)( DM.GetJobAbilityValue( heroIndex, HDDefine.HeroJobAbilityType.MonsterDefDecrease, mDungeonType ) * 100f );
                if ( mBossStageFlag )
                {
                    skillValueAcc += (int)( DM.GetJobAbilityValue( heroIndex, HDDefine.HeroJobAbilityType.BossDefDecrease, mDungeonType ) * 100f );
                }
                // Defense is reduced in basis points. Def 200 with skillValueAcc 2500 gives 200 -
                // round(50) = 150, which is then taken off the damage. The clamp keeps a hit
                // weaker than the defense at zero.
                skillValue -= Mathf.RoundToInt( skillValue * 0.0001f * skillValueAcc );
                FinalValue -= skillValue;
                if ( FinalValue < 0 )
                {
                    FinalValue = 0;
                }
                break;
        }

        // Durability is charged before the dodge roll, so an attack that then misses still costs a
        // point. When isSpecialDungeon is true, there is no wear at all.
        if ( !isSpecialDungeon() )
        {
            int durabilityIgnorePercent = (int)DM.GetJobAbilityValue( heroIndex, HDDefine.HeroJobAbilityType.DurabilityIgnore, mDungeonType );
            // Random.Range(0, 100) gives 0 to 99, and the point is kept only when the roll is at
            // most the ignore percent. With 30, rolls 0 to 30 skip wear (31 of 100). With 0, only
            // a roll of 0 does.
            if ( durabilityIgnorePercent < UnityEngine.Random.Range( 0, 100 ) )
            {
                mDungeonEquipObjects[Index].UseDurability( 1 );
                // At zero durability the skill goes back to Waiting, its slider is emptied and the
                // ready effect is hidden. Every active skill bonus above checks mSkillUseState, so
                // later attacks from this slot lose them.
                if ( mDungeonEquipObjects[Index].mUO.stat.sDurability.Value == 0 )
                {
                    mSkillUseState[Index] = HDDefine.SkillUseState.Waiting;
                    mDungeonEquipObjects[Index].mSkillSlider.value = 0;
                    mDungeonEquipObjects[Index].mSkillUsePossibleEffect.SetActive( false );
                }
            }
        }
        // The dodge roll happens only while the monster is not shocked. Dexterity is reduced in
        // basis points, then compared as a percent: Dex 20 with 5000 of reduction becomes 10,
        // which misses on rolls 0 to 9, a 10% chance.
        if ( mMonsterShockFlag == false )
        {
            skillValue = mMonsterData.Dex;
            skillValueAcc = mSkillDeBuffMonsterDexDown;

            skillValueAcc += mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Passive_MonsterDexDown].mSingle;
            if ( mSkillUseState[Index] == HDDefine.SkillUseState.Using )
            {
                skillValueAcc += mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Active_MonsterDexDown].mSingle;
            }
            skillValueAcc += (int)( DM.GetJobAbilityValue( heroIndex, HDDefine.HeroJobAbilityType.DexIgnore, mDungeonType ) * 100f );
            skillValue -= Mathf.RoundToInt( skillValue * 0.0001f * skillValueAcc );
            // A critical hit never misses. A miss returns here, before any boss bonus, special
            // attack, damage, score or ranking update.
            if ( skillValue > UnityEngine.Random.Range( 0, 100 ) && isCritical == false )
            {
                DM.mTextEffectStoreage.GetStorageObject().IMSIEffectPlay( mEffectUIParent, "Miss", HDModel.HDUtil.hexToColor( "dcdcdc" ), true );
                return;
            }
        }
        // The boss or normal monster damage bonus is in basis points and is applied after defense
        // and dodge. The boss job ability is rounded to int here, not truncated as elsewhere.
        if ( mBossStageFlag )
        {
            float value2 = mSkillBossAttDmgUp + mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Passive_BossMonAttDamageUp].mSingle;
            if ( mSkillUseState[Index] == HDDefine.SkillUseState.Using )
            {
                value2 += mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Active_BossMonAttDamageUp].mSingle;
            }
            value2 += Mathf.RoundToInt( DM.GetJobAbilityValue( heroIndex, HDDefine.HeroJobAbilityType.BossDamageUp, mDungeonType ) * 100f );
            FinalValue += Mathf.RoundToInt( FinalValue * 0.0001f * value2 );
        }
        else
        {
            float value2 = mSkillNormalMonAttDmgUp + mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Passive_NormalMonAttDamageUp].mSingle;
            if ( mSkillUseState[Index] == HDDefine.SkillUseState.Using )
            {
                value2 += mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Active_NormalMonAttDamageUp].mSingle;
            }
            FinalValue += Mathf.RoundToInt( FinalValue * 0.0001f * value2 );
        }
        // Special1 and Special3 take a share of the damage from the skill's own value in basis
        // points, rounded up: 1300 with 15000 gives 1950. Special2 uses fixed multiples of 3, 4.5
        // and 6. All of these go only to SpecialAttack and never to NormalAttack.
        switch ( eSpecialType )
        {
            case HDDefine.SkillType.Active_MonsterAttSpecial1_1:
            case HDDefine.SkillType.Active_MonsterAttSpecial1_2:
            case HDDefine.SkillType.Active_MonsterAttSpecial1_3:
                float percentValue = mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[eSpecialType].mSingle * 0.0001f;
                SpecialAttack( Index, Mathf.CeilToInt( FinalValue * percentValue ), isCritical, eSpecialType );
                break;
            case HDDefine.SkillType.Active_MonsterAttSpecial2_1:
                SpecialAttack( Index, FinalValue * 3, isCritical, eSpecialType );
                break;
            case HDDefine.SkillType.Active_MonsterAttSpecial2_2:
                SpecialAttack( Index, Mathf.RoundToInt( FinalValue * 4.5f ), isCritical, eSpecialType );
                break;
            case HDDefine.SkillType.Active_MonsterAttSpecial2_3:
                SpecialAttack( Index, FinalValue * 6, isCritical, eSpecialType );
                break;
            case HDDefine.SkillType.Active_MonsterAttSpecial3_1:
            case HDDefine.SkillType.Active_MonsterAttSpecial3_2:
            case HDDefine.SkillType.Active_MonsterAttSpecial3_3:
                // percentValue was declared in the Special1 section. A local declared in a switch
                // section is in scope for the whole switch block, so this section can assign and
                // reuse it.
                percentValue = mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[eSpecialType].mSingle * 0.0001f;
                SpecialAttack( Index, Mathf.CeilToInt( FinalValue * percentValue ), isCritical, eSpecialType );
                break;
            default:
                #region 더블어택 스킬 
                // The double attack chance is in basis points and is rolled against 0 to 9999. A
                // total of 2500 succeeds on a quarter of rolls.
                float value2 = mSkillDoubleAttack + mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Passive_DoubleAttack].mSingle;
                if ( mSkillUseState[Index] == HDDefine.SkillUseState.Using )
                {
                    value2 += mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Active_DoubleAttack].mSingle;
                }
                bool isDouble = false;
                if ( value2 > UnityEngine.Random.Range( 0, 10000 ) )
                {
                    // A successful double adds one extra hit before the final one. In DragonRaid,
                    // on days whose dragon skill for the current difficulty is DoubleTriple, the
                    // extra hit is suppressed.
                    if ( mDungeonType == HDDefine.DungeonType.DragonRaid )
                    {
                        if ( DM.mTodayDragonSkillType[(int)DM.mDifficultyType] == HDDefine.DragonSkillType.DoubleTriple )
                        {
                            isDouble = false;
                        }
                        else
                        {
                            NormalAttack( Index, FinalValue, isCritical, true );
                            // The effect, text and sound play only when this dungeon is the one
                            // being viewed. The extra hit's damage is applied either way inside
                            // NormalAttack.
                            if ( mDungeonType == DM.mNowViewDungeon )
                            {
                                DM.mDoubleAttackEffectStoreage.GetStorageObject().EffectPlay( mEffectParent, new UnityEngine.Vector2( UnityEngine.Random.Range( -50, 50 ), UnityEngine.Random.Range( 0, 60 ) ) );
                                DM.mTextEffectStoreage.GetStorageObject().IMSIEffectPlay( mEffectUIParent, HDTextLanguage.TextManager.instance.GetText( "DoubleAttackText" ), HDModel.HDUtil.hexToColor( "FFFFFF" ) );
                                JallaRo.SoundManager.instance.SoundPlay( JallaRo.eSound.DoubleAttack );
                            }
                            isDouble = true;

                        }
                    }
                    else
                    {
                        NormalAttack( Index, FinalValue, isCritical, true );
                        if ( mDungeonType == DM.mNowViewDungeon )
                        {
                            DM.mDoubleAttackEffectStoreage.GetStorageObject().EffectPlay( mEffectParent, new UnityEngine.Vector2( UnityEngine.Random.Range( -50, 50 ), UnityEngine.Random.Range( 0, 60 ) ) );
                            DM.mTextEffectStoreage.GetStorageObject().IMSIEffectPlay( mEffectUIParent, HDTextLanguage.TextManager.instance.GetText( "DoubleAttackText" ), HDModel.HDUtil.hexToColor( "FFFFFF" ) );
                            JallaRo.SoundManager.instance.SoundPlay( JallaRo.eSound.DoubleAttack );
                        }
                        isDouble = true;
                    }
                }

                #endregion

                #region 트리플어택 스킬 
                // The triple chance is rolled on its own, after the double. It adds two extra
                // hits, so when both succeed the slot makes four NormalAttack calls, all with the
                // same damage.
                float value3 = mSkillTripleAttack + mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Passive_TripleAttack].mSingle;
                if ( mSkillUseState[Index] == HDDefine.SkillUseState.Using )
                {
                    value3 += mDungeonEquipObjects[Index].mUO.vSkillAbilityValue[HDDefine.SkillType.Active_TripleAttack].mSingle;
                }
                if ( value3 > UnityEngine.Random.Range( 0, 10000 ) )
                {
                    if ( mDungeonType == HDDefine.DungeonType.DragonRaid )
                    {
                        if ( DM.mTodayDragonSkillType[(int)DM.mDifficultyType] == HDDefine.DragonSkillType.DoubleTriple )
                        {
                            isDouble = false;
                        }
                        else
                        {
                            NormalAttack( Index, FinalValue, isCritical, true );
                            NormalAttack( Index, FinalValue, isCritical, true );
                            if ( mDungeonType == DM.mNowViewDungeon )
                            {
                                DM.mTripleAttackEffectStoreage.GetStorageObject().EffectPlay( mEffectParent, new UnityEngine.Vector2( UnityEngine.Random.Range( -50, 50 ), UnityEngine.Random.Range( 0, 60 ) ) );
                                DM.mTextEffectStoreage.GetStorageObject().IMSIEffectPlay( mEffectUIParent, HDTextLanguage.TextManager.instance.GetText( "TripleAttackText" ), HDModel.HDUtil.hexToColor( "FFFFFF" ) );
                                JallaRo.SoundManager.instance.SoundPlay( JallaRo.eSound.TripleAttack );
                            }
                            isDouble = true;

                        }
                    }
                    else
                    {
                        NormalAttack( Index, FinalValue, isCritical, true );
                        NormalAttack( Index, FinalValue, isCritical, true );
                        if ( mDungeonType == DM.mNowViewDungeon )
                        {
                            DM.mTripleAttackEffectStoreage.GetStorageObject().EffectPlay( mEffectParent, new UnityEngine.Vector2( UnityEngine.Random.Range( -50, 50 ), UnityEngine.Random.Range( 0, 60 ) ) );
                            DM.mTextEffectStoreage.GetStorageObject().IMSIEffectPlay( mEffectUIParent, HDTextLanguage.TextManager.instance.GetText( "TripleAttackText" ), HDModel.HDUtil.hexToColor( "FFFFFF" ) );
                            JallaRo.SoundManager.instance.SoundPlay( JallaRo.eSound.TripleAttack );
                        }
                        isDouble = true;
                    }
                }
                #endregion

                // The final hit always happens. isDouble is true when any extra hit happened,
                // which switches this hit's number to the moving style as well.
                NormalAttack( Index, FinalValue, isCritical, isDouble );
                break;
        }
    }


    /// <summary>
    /// Applies one hit of damage that is already calculated. All on-screen work is guarded, but the
    /// damage, the score and the ranking refresh always run.
    /// </summary>
    void NormalAttack( int Index, int damage, bool isCritical, bool isDouble = false )
    {
        // The dungeon attack buff applies only to the normal dungeons and is applied here, to each
        // hit separately. Double and triple strikes therefore each get it too.
        if ( (int)mDungeonType < (int)HDDefine.DungeonType.GoldDungeon && DM.vBuffData[mDungeonType][HDDefine.BuffType.AttUp].bUseFlag )
        {
            // The buff multiplier from BuffActiveAccValue is applied to each hit, and the result
            // is truncated toward zero.
            damage = (int)( damage * DM.BuffActiveAccValue( mDungeonType ) );
        }
        // Visuals run only when this dungeon is the viewed one and the town view is off. Dungeons
        // running in the background still deal and score damage below.
        if ( DM.mNowViewDungeon == mDungeonData.mDungeonType && DM.mTownView == false )
        {
            if ( isCritical == false )
            {
                UnityEngine.Vector2 EffectRandomPos;
                // In the world dungeon with no touch user, the effect is scattered within 30% of
                // WorldTouchRect's width and height around WorldTouchPos. Otherwise it lands up to
                // 50 units left or right of WorldTouchPos and up to 60 above it.
                if ( mDungeonType == HDDefine.DungeonType.WorldDungeon )
                {
                    if ( mWorldTouchUserIndex == HDDefine.WorldMonsterTouchType.None )
                    {
                        EffectRandomPos = new UnityEngine.Vector2( UnityEngine.Random.Range( WorldTouchPos.x - ( WorldTouchRect.width * 0.3f ), WorldTouchPos.x + ( WorldTouchRect.width * 0.3f ) ), UnityEngine.Random.Range( WorldTouchPos.y - ( WorldTouchRect.height * 0.3f ), WorldTouchPos.y + ( WorldTouchRect.height * 0.3f ) ) );
                    }
                    else
                    {
                        EffectRandomPos = new UnityEngine.Vector2( UnityEngine.Random.Range( WorldTouchPos.x - 50f, WorldTouchPos.x + 50f ), UnityEngine.Random.Range( WorldTouchPos.y, WorldTouchPos.y + 60f ) );
                    }
                }
                else
                {
                    EffectRandomPos = new UnityEngine.Vector2( UnityEngine.Random.Range( WorldTouchPos.x - 50f, WorldTouchPos.x + 50f ), UnityEngine.Random.Range( WorldTouchPos.y, WorldTouchPos.y + 60f ) );
                }
                // The attribute picks the particle colour gradient. An attribute outside these
                // cases plays no attack effect but still gets the flash and the number.
                switch ( mDungeonEquipObjects[Index].mUO.stat.mAttributeType )
                {
                    case HDDefine.AttributeType.Fire:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay( mEffectParent, EffectRandomPos, new ParticleSystem.MinMaxGradient( FireMin, FireMax ) );
                        break;
                    case HDDefine.AttributeType.Water:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay( mEffectParent, EffectRandomPos, new ParticleSystem.MinMaxGradient( WaterMin, WaterMax ) );
                        break;
                    case HDDefine.AttributeType.Thunder:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay( mEffectParent, EffectRandomPos, new ParticleSystem.MinMaxGradient( ThunderMin, ThunderMax ) );
                        break;
                    case HDDefine.AttributeType.Earth:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay( mEffectParent, EffectRandomPos, new ParticleSystem.MinMaxGradient( EarthMin, EarthMax ) );
                        break;
                    case HDDefine.AttributeType.Dark:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay( mEffectParent, EffectRandomPos, new ParticleSystem.MinMaxGradient( DarkMin, DarkMax ) );
                        break;
                    case HDDefine.AttributeType.Light:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay( mEffectParent, EffectRandomPos, new ParticleSystem.MinMaxGradient( LightMin, LightMax ) );
                        break;
                    case HDDefine.AttributeType.Neutral:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay( mEffectParent, EffectRandomPos, new ParticleSystem.MinMaxGradient( NeutralMin, NeutralMax ) );
                        break;
                    default:
                        break;
                }
                // The listed dungeons flash through DamageEffect(null). All other types flash the
                // first three mSpecialMonsterRenderer entries, so that array needs at least three
                // elements there.
                switch ( mDungeonType )
                {
                    case HDDefine.DungeonType.NormalDungeon1:
                    case HDDefine.DungeonType.NormalDungeon2:
                    case HDDefine.DungeonType.NormalDungeon3:
                    case HDDefine.DungeonType.RebirthDungeon:
                    case HDDefine.DungeonType.MagicDungeon:
                    case HDDefine.DungeonType.DragonRaid:
                        StartCoroutine( DamageEffect( null ) );
                        break;
                    default:
                        for ( int i = 0; i < 3; i++ )
                        {
                            StartCoroutine( DamageEffect( mSpecialMonsterRenderer[i] ) );
                        }
                        break;
                }
                mDungeonEquipObjects[Index].mTR.Play( false );
                mDungeonEquipObjects[Index].mTR.ResetToBeginning();

                // DoubleIsLeft flips on every visible hit, so consecutive moving damage numbers
                // alternate sides. It only changes while the dungeon is on screen.
                DoubleIsLeft = !DoubleIsLeft;
                HitSoundPlay();
                // A single hit shows a static number. A hit that is part of a double or triple
                // attack shakes the objects and shows a moving number instead.
                if ( isDouble == false )
                {
                    DM.mDamageEffectStoreage.GetStorageObject().DamageEffectPlay( mEffectUIParent, damage );
                }
                else
                {
                    StartCoroutine( DM.ObjectShakes( ShakeObjects, ShakeObjectsBasicPosition, 0.1f, 20f ) );
                    DM.mMoveDamageEffectStorage.GetStorageObject().Play( mEffectUIParent, damage.ToString(), HDModel.HDUtil.hexToColor( "FFFFFF" ), DoubleIsLeft );
                }
            }
            else
            {
                // The critical branch uses the same effect placement and flash as the normal one.
                // It always shakes, and it uses the critical number storage unless the hit is part
                // of a multi-hit.
                UnityEngine.Vector2 EffectRandomPos;
                if ( mDungeonType == HDDefine.DungeonType.WorldDungeon )
                {
                    if ( mWorldTouchUserIndex == HDDefine.WorldMonsterTouchType.None )
                    {
                        EffectRandomPos = new UnityEngine.Vector2( UnityEngine.Random.Range( WorldTouchPos.x - ( WorldTouchRect.width * 0.3f ), WorldTouchPos.x + ( WorldTouchRect.width * 0.3f ) ), UnityEngine.Random.Range( WorldTouchPos.y - ( WorldTouchRect.height * 0.3f ), WorldTouchPos.y + ( WorldTouchRect.height * 0.3f ) ) );
                    }
                    else
                    {
                        EffectRandomPos = new UnityEngine.Vector2( UnityEngine.Random.Range( WorldTouchPos.x - 50f, WorldTouchPos.x + 50f ), UnityEngine.Random.Range( WorldTouchPos.y, WorldTouchPos.y + 60f ) );
                    }
                }
                else
                {
                    EffectRandomPos = new UnityEngine.Vector2( UnityEngine.Random.Range( WorldTouchPos.x - 50f, WorldTouchPos.x + 50f ), UnityEngine.Random.Range( WorldTouchPos.y, WorldTouchPos.y + 60f ) );
                }
                switch ( mDungeonEquipObjects[Index].mUO.stat.mAttributeType )
                {
                    case HDDefine.AttributeType.Fire:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay( mEffectParent, EffectRandomPos, new ParticleSystem.MinMaxGradient( FireMin, FireMax ) );
                        break;
                    case HDDefine.AttributeType.Water:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay( mEffectParent, EffectRandomPos, new ParticleSystem.MinMaxGradient( WaterMin, WaterMax ) );
                        break;
                    case HDDefine.AttributeType.Thunder:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay( mEffectParent, EffectRandomPos, new ParticleSystem.MinMaxGradient( ThunderMin, ThunderMax ) );
                        break;
                    case HDDefine.AttributeType.Earth:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay( mEffectParent, EffectRandomPos, new ParticleSystem.MinMaxGradient( EarthMin, EarthMax ) );
                        break;
                    case HDDefine.AttributeType.Dark:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay( mEffectParent, EffectRandomPos, new ParticleSystem.MinMaxGradient( DarkMin, DarkMax ) );
                        break;
                    case HDDefine.AttributeType.Light:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay( mEffectParent, EffectRandomPos, new ParticleSystem.MinMaxGradient( LightMin, LightMax ) );
                        break;
                    case HDDefine.AttributeType.Neutral:
                        DM.mAttackEffectStoreage.GetStorageObject().ColorChangeEffectPlay( mEffectParent, EffectRandomPos, new ParticleSystem.MinMaxGradient( NeutralMin, NeutralMax ) );
                        break;
                    default:
                        break;
                }
                switch ( mDungeonType )
                {
                    case HDDefine.DungeonType.NormalDungeon1:
                    case HDDefine.DungeonType.NormalDungeon2:
                    case HDDefine.DungeonType.NormalDungeon3:
                    case HDDefine.DungeonType.RebirthDungeon:
                    case HDDefine.DungeonType.MagicDungeon:
                    case HDDefine.DungeonType.DragonRaid:
                        StartCoroutine( DamageEffect( null ) );
                        break;
                    default:
                        for ( int i = 0; i < 3; i++ )
                        {
                            StartCoroutine( DamageEffect( mSpecialMonsterRenderer[i] ) );
                        }
                        break;
                }
                mDungeonEquipObjects[Index].mTR.Play( false );
                mDungeonEquipObjects[Index].mTR.ResetToBeginning();

                StartCoroutine( DM.ObjectShakes( ShakeObjects, ShakeObjectsBasicPosition, 0.1f, 20f ) );
                DoubleIsLeft = !DoubleIsLeft;
                HitSoundPlay();
                if ( isDouble == false )
                {
                    DM.mCriticalDamageEffectStoreage.GetStorageObject().DamageEffectPlay( mEffectUIParent, damage );
                }
                else
                {
                    DM.mMoveDamageEffectStorage.GetStorageObject().Play( mEffectUIParent, damage.ToString(), HDModel.HDUtil.hexToColor( "FFFFFF" ), DoubleIsLeft );
                }
            }
        }
        // Damage is applied and added to this slot's running score whether or not visuals played.
        // A zero-damage hit still triggers a ranking refresh.
        Damage( damage );
        mDamageScore[Index] += damage;
        BottomRankingRefresh();
    }

}
