/*
 * Recomputes this dungeon's party damage per second from its five equipment slots and publishes
 * it. For each filled slot, DPSRefresh starts from the slot's mUO stats and adds passive skill,
 * party buff, active skill (only while that slot's skill is Using), job, village building, rune
 * and attribute-harmony bonuses. It stores the slot's attack interval, critical chance and
 * critical damage, then adds the slot's average attack divided by its interval to the total. The
 * total goes to mDPSLabel, mLongDPS and mDPS.
 */
using UnityEngine;

public partial class DungeonObject : MonoBehaviour // 던전 클래스 (타입 정보와 클리어 정보, 스킬 사용, 스킬 쿨타임 등)
{
	void DPSRefresh()
	{
		long lDPS = 0;
		// Exactly five slots are read, so mDungeonEquipObjects, mSkillUseState and the three
		// per-slot result arrays need at least five entries. An empty slot adds nothing and keeps
		// its stored speed and critical entries.
		for(int iEquip = 0; iEquip < 5; ++iEquip)
		{
			if(mDungeonEquipObjects[iEquip].mUO != null && mDungeonEquipObjects[iEquip].mObjectIndex != -1)
			{
				float fAttSpeed = mDungeonEquipObjects[iEquip].mUO.stat.sAttSpeed.Value; // 공격 속도
				// Bonus totals use units where 10000 means 100%, because each is applied as value
				// * total * 0.0001. Job, building and harmony values are multiplied by 100 first,
				// so a job value of 5 becomes 500, which is 5%.
				float fAttSpeedUp = mSkillBuffAttSpeedUp + mDungeonEquipObjects[iEquip].mUO.vSkillAbilityValue[HDDefine.SkillType.Passive_AttSpeedUp].mSingle; // 액티브 스킬 공격 속도 증가
				float fCriticalPercent = mDungeonEquipObjects[iEquip].mUO.stat.sCriticalPercent.Value; // 치명타 확률
				float fCriticalPercentUp = mSkillBuffCriticalPerUp + mDungeonEquipObjects[iEquip].mUO.vSkillAbilityValue[HDDefine.SkillType.Passive_CriticalPerUp].mSingle; // // 액티브 스킬 치명타 확률 증가
				float fCriticalDamage = mDungeonEquipObjects[iEquip].mUO.stat.sCriticalDamage.Value; // 치명타 데미지
				float fCriticalDamageUp = mSkillBuffCriticalUp + mDungeonEquipObjects[iEquip].mUO.vSkillAbilityValue[HDDefine.SkillType.Passive_CriticalUp].mSingle; // 액티브 스킬 치명타 데미지 증가

				if(mSkillUseState[iEquip] == HDDefine.SkillUseState.Using)
				{
					fAttSpeedUp += mDungeonEquipObjects[iEquip].mUO.vSkillAbilityValue[HDDefine.SkillType.Active_AttSpeedUp].mSingle;
					fCriticalPercentUp += mDungeonEquipObjects[iEquip].mUO.vSkillAbilityValue[HDDefine.SkillType.Active_CriticalPerUp].mSingle;
					fCriticalDamageUp += mDungeonEquipObjects[iEquip].mUO.vSkillAbilityValue[HDDefine.SkillType.Active_CriticalUp].mSingle;
				}

				// Below GoldDungeon, each dungeon type owns a block of five heroes: with a type
				// value of 3, slot 2 maps to hero 3*5 + 2 = 17. From GoldDungeon on, the hero
				// comes from the current deck.
				int iRealHeroIndex = 0;

				if((int)mDungeonType < (int)HDDefine.DungeonType.GoldDungeon) // 월드 던전 이전
				{
					iRealHeroIndex = iEquip + (int)mDungeonType*5;
				}
				else // 월드 던전 이후
				{
					iRealHeroIndex = DM.vDeckStorage[DM.mDeckType].HeroIndexs[iEquip];
				}

				fAttSpeedUp += DM.GetJobAbilityValue(iRealHeroIndex, HDDefine.HeroJobAbilityType.AttackSpeedUp, mDungeonType) * 100;

				fCriticalDamageUp += DM.GetJobAbilityValue(iRealHeroIndex, HDDefine.HeroJobAbilityType.CriticalUp, mDungeonType) * 100;

				// The DPS divides by fAttSpeed, so it acts as the time between attacks, and a
				// speed bonus shortens it. For example, 2.0 with a bonus of 2500 becomes 2.0 -
				// 2.0*0.25 = 1.5.
				fAttSpeed -= fAttSpeed * fAttSpeedUp * 0.0001f;

				float fAttSpeedFix = DM.GetJobAbilityValue(iRealHeroIndex, HDDefine.HeroJobAbilityType.AttackSpeedFixed, mDungeonType);

				// A nonzero fixed-speed job value replaces the computed interval and discards
				// every speed bonus.
				if(fAttSpeedFix != 0)
				{
					fAttSpeed = fAttSpeedFix;
				}					

				AttackSpeedTime[iEquip] = fAttSpeed; // 공격 속도 저장

				fCriticalPercentUp += DM.GetJobAbilityValue(iRealHeroIndex, HDDefine.HeroJobAbilityType.CriticalPercentUp, mDungeonType) * 100;

				fCriticalPercent += fCriticalPercent * fCriticalPercentUp * 0.0001f;

				// Critical chance is rounded up to a whole number. It and the critical damage are
				// stored per slot but do not enter lDPS.
				CiritcalPercent[iEquip] = Mathf.CeilToInt(fCriticalPercent); // 치명타 확률 저장

				fCriticalDamageUp += GetRuneAbilityValue(HDDefine.RuneGetAbilityType.CriticalUp, mDungeonEquipObjects[iEquip].mUO);

				fCriticalDamage += fCriticalDamage * fCriticalDamageUp * 0.0001f;

				CriticalValue[iEquip] = fCriticalDamage; // 치명타 데미지 저장

				long lMinAttack = mDungeonEquipObjects[iEquip].mUO.mFixAttack.Min.Value; // 캐릭터의 공격력 최소값
				long lMaxAttack = mDungeonEquipObjects[iEquip].mUO.mFixAttack.Max.Value; // 캐릭터의 공격력 최대값

				float fAttUp = mDungeonEquipObjects[iEquip].mUO.vSkillAbilityValue[HDDefine.SkillType.Passive_AttUp].mSingle; // 공격력 증가 스킬 추가 공격력
				fAttUp += mSkillBuffAttUp;
				if(mSkillUseState[iEquip] == HDDefine.SkillUseState.Using)
					fAttUp += mDungeonEquipObjects[iEquip].mUO.vSkillAbilityValue[HDDefine.SkillType.Active_AttUp].mSingle;
				
				float fAttMaxUp = mDungeonEquipObjects[iEquip].mUO.vSkillAbilityValue[HDDefine.SkillType.Passive_AttMaxUp].mSingle; // 공격력 증가 스킬 추가 최대 공격력
				fAttMaxUp += mSkillBuffAttMaxUp;
				if(mSkillUseState[iEquip] == HDDefine.SkillUseState.Using)
					fAttMaxUp += mDungeonEquipObjects[iEquip].mUO.vSkillAbilityValue[HDDefine.SkillType.Active_AttMaxUp].mSingle;



				fAttMaxUp += GetRuneAbilityValue(HDDefine.RuneGetAbilityType.AttackMaxUp, mDungeonEquipObjects[iEquip].mUO);

				// The attribute skill is found by offsetting the Fire entry by the hero's
				// attribute type, so the enum order must match the attribute order. This also
				// holds for the active entry below and the building entries.
				fAttUp += mDungeonEquipObjects[iEquip].mUO.vSkillAbilityValue[HDDefine.SkillType.Passive_FireAttUp + (int)mDungeonEquipObjects[iEquip].mUO.stat.mAttributeType].mSingle; // 속성별 증가 스킬 추가 공격력

				fAttUp += mSkillBuffAttributeAttUp[(int)mDungeonEquipObjects[iEquip].mUO.stat.mAttributeType];

				if(mSkillUseState[iEquip] == HDDefine.SkillUseState.Using)
					fAttUp += mDungeonEquipObjects[iEquip].mUO.vSkillAbilityValue[HDDefine.SkillType.Active_FireAttUp + (int)mDungeonEquipObjects[iEquip].mUO.stat.mAttributeType].mSingle; // 속성별 증가 스킬 추가 공격력
				
				if((int)mDungeonType < (int)HDDefine.DungeonType.GoldDungeon) // 월드 던전 이전
				{
					// The party level bonus and the hero's flat attack apply only below GoldDungeon.
					// They are added before the percentage step, so they get scaled too.
					fAttUp += Common.PartyLevelPerAttValue*mDungeonData.mPartyLevel.Value*100;
					lMinAttack += DataManager.instance.vHeroList[iRealHeroIndex].nAttackValue;
					lMaxAttack += DataManager.instance.vHeroList[iRealHeroIndex].nAttackValue;
				}

				// These job values are truncated to int after scaling, while the speed and
				// critical job values keep their fractions.
				fAttUp += (int)(DM.GetJobAbilityValue(iRealHeroIndex, HDDefine.HeroJobAbilityType.AttackUp, mDungeonType) * 100);

				// A grade 1 hero reads HeroInventoryAttackUp itself, and each higher grade reads
				// the next entry.
				fAttUp += DM.GetBuildingAbilityValue(HDDefine.VillageAbilityType.HeroInventoryAttackUp + mDungeonEquipObjects[iEquip].mUO.stat.sGrade.Value-1)*100;
				fAttUp += DM.GetBuildingAbilityValue(HDDefine.VillageAbilityType.FireAttackUp +(int) mDungeonEquipObjects[iEquip].mUO.stat.mAttributeType)*100;
				// Dungeon types that are not listed get no dungeon-specific job bonus.
				switch(mDungeonType)
				{
				case HDDefine.DungeonType.FireDungeon:
				case HDDefine.DungeonType.WaterDungeon:
				case HDDefine.DungeonType.ThunderDungeon:
				case HDDefine.DungeonType.EarthDungeon:
				case HDDefine.DungeonType.DarkDungeon:
				case HDDefine.DungeonType.LightDungeon:				
				case HDDefine.DungeonType.NoneDungeon:
					fAttUp += (int)(DM.GetJobAbilityValue(iRealHeroIndex, HDDefine.HeroJobAbilityType.WeeklyDungeonAttackUp, mDungeonType) * 100);
					break;
				case HDDefine.DungeonType.GoldDungeon:
					fAttUp += (int)(DM.GetJobAbilityValue(iRealHeroIndex, HDDefine.HeroJobAbilityType.GoldDungeonAttackUp, mDungeonType) * 100);
					break;
				case HDDefine.DungeonType.TreasureDungeon:
					fAttUp += (int)(DM.GetJobAbilityValue(iRealHeroIndex, HDDefine.HeroJobAbilityType.TreasureDungeonAttackUp, mDungeonType) * 100);
					break;
				case HDDefine.DungeonType.WorldDungeon:
					fAttUp += (int)(DM.GetJobAbilityValue(iRealHeroIndex, HDDefine.HeroJobAbilityType.WorldDungeonAttackUp, mDungeonType) * 100);
					break;				
				}

				// 속성 조화
				fAttUp += GetAttributeAccValue(iEquip) * 100;

				fAttUp += GetRuneAbilityValue(HDDefine.RuneGetAbilityType.AttackUp, mDungeonEquipObjects[iEquip].mUO);
				
				// The maximum also gets the max-only bonus. With min 100, max 200, fAttUp 5000 and
				// fAttMaxUp 1000, min becomes 150 and max becomes 200 + 200*0.6 = 320, and the
				// long casts drop any fractions.
				lMinAttack += (long)((lMinAttack) * fAttUp * 0.0001f);
				lMaxAttack += (long)((lMaxAttack) * (fAttUp + fAttMaxUp) * 0.0001f);


				if((int)mDungeonType < (int)HDDefine.DungeonType.GoldDungeon)
				{
					// The temporary buff multiplies the result after all percentage bonuses, and
					// only below GoldDungeon.
					if(DM.vBuffData[mDungeonType][HDDefine.BuffType.AttUp].bUseFlag) // 공격력 증가 일시 효과
					{
						lMinAttack = (long)(lMinAttack * DM.BuffActiveAccValue(mDungeonType));
						lMaxAttack = (long)(lMaxAttack * DM.BuffActiveAccValue(mDungeonType));
					}
				}




				// Continuing the example with an interval of 1.5, (150 + 320) * 0.5 / 1.5 =
				// 156.67, which is truncated to 156.
				lDPS += (long)(((lMinAttack + lMaxAttack) * 0.5f) / fAttSpeed); // 캐릭터 DPS 계산
			}

		}

		mDPSLabel.text = string.Format(Common.numberFormat, lDPS);

		// The shared bottom label shows only the dungeon on view, so refreshing another dungeon
		// leaves it unchanged.
		if(mDungeonType == DM.mNowViewDungeon)
			DM.GM.mBottomDPSLabel.text = string.Format(Common.numberFormat, lDPS);

		mLongDPS = lDPS;
		mDPS = lDPS;
	}
}
