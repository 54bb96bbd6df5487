/*
 * Drives one dungeon's per-frame state machine in two variants: NormalDungeonUpdate for normal
 * dungeons, and WeeklyDungeonUpdate for the timed special and weekly runs. In Playing, both tick
 * skills, monster healing and shock, let the five party slots attack, and run the boss timer. In
 * MonsterDeadCeremony, a one-shot reward block runs on the first frame of each death, guarded by
 * DeadProcessingFlag. A timed die, fade and disappear animation follows, and at 0.95 s of
 * DeadWaitTime the next monster is spawned and the state returns to Playing. Normal runs grant
 * gold, stones and party experience at once, while weekly runs add them to SpecialDungeonGold and
 * SpecialDungeonStone and end with a result popup.
 */
using UnityEngine;
using Spine.Unity;
using System;
using HDStruct;
using HDPopup;
using HDDefine;
using HDModel;

public partial class DungeonObject : MonoBehaviour
{
	/// <summary>
	/// Called each frame for normal dungeons; every branch reads mCommonDeltaTime as this frame's
	/// elapsed time.
	/// </summary>
	void NormalDungeonUpdate()
	{
		switch(mDungeonState)
		{
		case DungeonState.None:
			break;

		// Waiting is a single-frame step: it hides the boss effect and drops to None, which then
		// does nothing.
		case DungeonState.Waiting:
			BossEffect.SetActive(false);
			mDungeonState = DungeonState.None;

			break;

		case DungeonState.MonsterDeadCeremony:
		{

			// Skills and cooldowns keep ticking during the death ceremony, so buffs do not pause
			// between monsters.
			SkillUpdate();

			CommonNormalMonsterDeadCoolTimePlus();

			DeadWaitTime += mCommonDeltaTime;


			// The flag is set before any reward is granted, so the rewards below run once on the
			// first frame of the ceremony and are skipped on every later frame of it.
			if(DeadProcessingFlag == false)
			{
				DeadProcessingFlag = true;

				// Both accumulators start from the dungeon-wide skill buffs and gain each occupied
				// slot's bonuses below, in units where 10000 means +100%.
				float tSkillExpAccValue = mSkillBuffPartyExpUp;

				float tSkillGoldAccValue = mSkillBuffGoldUp;
				
				#region 장착 영웅들의 경험치를 올린다. (무조건)

				for(int i = 0; i <mDungeonEquipObjects.Length; i++)
				{
					// A slot counts only when it has a hero object and a valid index; empty slots
					// give no experience and add no bonuses.
					if(mDungeonEquipObjects[i].mUO != null && mDungeonEquipObjects[i].mObjectIndex != -1)
					{
						int tExp = mMonsterData.Exp;

						
						float tSkillExpAcc = mSkillBuffExpUp + 
							mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Passive_ExpUp].mSingle;

						if(mSkillUseState[i] == SkillUseState.Using)
						{
							tSkillExpAcc += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Active_ExpUp].mSingle;
						}

						// The job ability lookup uses slot i offset by five per dungeon type; the
						// value is scaled by 100 and truncated before joining the per-hero
						// accumulator.
						tSkillExpAcc += (int)(DM.GetJobAbilityValue(i + (int)mDungeonData.mDungeonType * 5, HeroJobAbilityType.ExpUp, mDungeonType) * 100);

						// Building abilities are laid out one per dungeon type: exp, party exp and
						// gold. The VillageAbilityType order must follow DungeonType.
						tSkillExpAcc += (int)(DM.GetBuildingAbilityValue(VillageAbilityType.NormalDungeon1WeaponExpUp + (int)mDungeonType) * 100);
						
						// Worked example: Exp 200 with an accumulator of 2500 gives ceil(200 ×
						// 0.0001 × 2500) = 50, so the hero gains 250.
						tExp += Mathf.CeilToInt(tExp * 0.0001f * tSkillExpAcc);

						// addExp returns true on a level-up, which triggers the effect and
						// refreshes the equip and inventory views.
						bool tLevelUpFlag = mDungeonEquipObjects[i].mUO.addExp(tExp);

						if(tLevelUpFlag == true)
						{
							mDungeonEquipObjects[i].LevelUpEffect();

							DungeonEquipInfoRefresh(false, false, false);

							DM.GM.InventoryRefresh();
						}



						//던젼 전체에 참여하는 경험치 계산
						tSkillExpAccValue += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Passive_PartyExpUp].mSingle;

						// Party bonuses from every hero are summed into the shared accumulators;
						// the per-hero accumulator above affects only that hero's own experience.
						tSkillGoldAccValue += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Passive_GoldUp].mSingle;

						if(mSkillUseState[i] == SkillUseState.Using)
						{
							tSkillExpAccValue += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Active_PartyExpUp].mSingle;

							tSkillGoldAccValue += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Active_GoldUp].mSingle;
						}

						tSkillGoldAccValue += DM.GetJobAbilityValue(i + (int)mDungeonData.mDungeonType * 5, HeroJobAbilityType.GoldUp, mDungeonType) * 100;

						tSkillExpAccValue += (int)(DM.GetJobAbilityValue(i + (int)mDungeonData.mDungeonType * 5, HeroJobAbilityType.PartyExpUp, mDungeonType) * 100);

						tSkillExpAccValue += (int)(DM.GetBuildingAbilityValue(VillageAbilityType.NormalDungeon1PartyExpUp + (int)mDungeonType) * 100);
					}
				}

				#endregion

				#region 캐릭터가 매우 약함에도 보스 과제를 하다보면 더 강하게 느껴져 불만이 많아 도적 경험치를 급격히 상향시킴.

				// Party experience starts from the same monster Exp value and uses the summed
				// party accumulator rather than any hero's own.
				int tPartyExp = mMonsterData.Exp;

				tPartyExp += Mathf.CeilToInt(tPartyExp * 0.0001f * tSkillExpAccValue);
				#endregion

				#region 일일 미션 파티 경험치 획득 미션을 위한 경험치, 설정 단기 3일 동안 증가하는 수치가 버프로 작용하여 있는 지에 대한 여부 파악함.

				if(DM.vBuffData[mDungeonType][BuffType.PartyExpAcc].bUseFlag == true)
				{
					// When the party-exp buff is active, the boosted amount is multiplied again by
					// the buff factor and rounded up.
					tPartyExp = Mathf.CeilToInt(tPartyExp * DM.BuffActiveAccValue(mDungeonType));					


				}
				#endregion

				mDungeonData.mPartyExp += tPartyExp;

				// At most one party level is gained per kill. Example: max 1000, current 950, gain
				// 120 gives 1070, so the level rises, 70 carries over and the max grows by
				// Common.PartyExpAccValue.
				if(mDungeonData.mPartyMaxExp <= mDungeonData.mPartyExp )
				{
					mDungeonData.mPartyExp -= mDungeonData.mPartyMaxExp;

					mDungeonData.mPartyMaxExp += Common.PartyExpAccValue;

					mDungeonData.mPartyLevel.Value += 1;

					// Each party level-up also gives the HeroHouse building a fixed amount of
					// experience.
					DataManager.instance.BuidingExpUp(BuildingType.HeroHouse, Common.HeroHouseExpUpValue);
				}

				

				// These refreshes run after the party data changes, so the displays show the new
				// level and experience.
				DPSRefresh();

				PartyInfoRefresh();
				#region 처치 시 얻는 골드 상시 처리
				int nMonsterGold = (int)mMonsterData.mRewardValue;
				
				// The floor bonus adds DungeonFloorGold to the gold accumulator for each
				// GoldLevelPerAcc step of the current level.
				tSkillGoldAccValue += (mDungeonData.sDungeonLevel.Value / mMonsterData.GoldLevelPerAcc) * (Common.DungeonFloorGold);
				// The order sets the total: the skill and floor percentage comes first, then the
				// gold buff multiplier, then the building percentage on the buffed amount.
				nMonsterGold += Mathf.CeilToInt(nMonsterGold * 0.0001f * tSkillGoldAccValue);

				if(DM.vBuffData[mDungeonType][BuffType.GoldAcc].bUseFlag == true)
				{
					nMonsterGold = Mathf.CeilToInt(nMonsterGold * DM.BuffActiveAccValue(mDungeonType));



				}
				// The building value is scaled by 0.01 here instead of 100, so it works as a plain
				// percentage of the gold already computed.
				nMonsterGold += Mathf.CeilToInt(nMonsterGold * DataManager.instance.GetBuildingAbilityValue(VillageAbilityType.Normal1DungeonGoldUp + (int)mDungeonType) * 0.01f);

				DM.addGold(nMonsterGold);

				// Kept so that the gold pop-up, shown later when the death animation starts,
				// displays this kill's amount.
				backupDisplayGold = nMonsterGold;
				#endregion

				#region 죽은 몬스터가 속성이므로 속성 돌을 일정량 제공한다

				// Random.Range with int bounds excludes the maximum, so the +1 makes
				// AttributeCount.Max reachable; a roll of zero grants nothing.
				int tRandAttributeCount = UnityEngine.Random.Range(mMonsterData.AttributeCount.Min, mMonsterData.AttributeCount.Max + 1);

				if(tRandAttributeCount != 0)
				{
					DM.addAttributeGoods(AttributeGoodsType.Stone, mMonsterData.AttributeType, tRandAttributeCount);

					PlayItemGetEffect(GiftType.AttributeStone,Vector3.one,tRandAttributeCount,HDDefine.AttributeType.Fire);
				}
				#endregion

				#region 스테이지, 면적 증가하기
				bool tFirstLevelClearCheck = false;


				if(
					(mBossFailed == false) ||
					(mBossFailed == false && mBossStageFlag == true)
				  )
				{
					// The level advances only while it is below the number of monster entries for
					// this dungeon, so at the last entry it stays put and nothing in this block
					// runs.
					if(mDungeonData.sDungeonLevel.Value < DM.mDungeonMonsterData.GetCount(mDungeonType))
					{
						mDungeonData.sDungeonLevel.Value += 1;

						if(mDungeonType < DungeonType.UniqueDungeon)
						{
							DM.PackageConditionCheck();
						}

						#region 최고 기록 갱신 시 처리
						// Matching or passing the best level counts as a first clear; that marks
						// tFirstLevelClearCheck, which selects the guaranteed boss drop below.
						if(mDungeonData.sDungeonLevel.Value >= mDungeonData.sDungeonBestLevel.Value)
						{
							mDungeonData.sDungeonBestLevel.Value = mDungeonData.sDungeonLevel.Value;

							if(mDungeonType == DungeonType.NormalDungeon1)
							{
								if(mDungeonData.sDungeonLevel.Value >= Common.AttendOpenStage)
								{
									for(int i = 0; i < DM.GM.mAttendLockObjects.Length; i++)
									{
										DM.GM.mAttendLockObjects[i].SetActive(false);
									}
								}

								// The level was already increased, so level − 1 is the floor just
								// cleared. Reaching level 101 means floor 100 was cleared, and a
								// record is reported every hundredth floor.
								if((mDungeonData.sDungeonLevel.Value - 1) % 100 == 0)
								{
									DM.newRecord(mDungeonType, mDungeonData.sDungeonBestLevel.Value);
								}
							}
							else
							{
								if((mDungeonData.sDungeonLevel.Value -1) % 100 == 0)
								{
									DM.newRecord(mDungeonType, mDungeonData.sDungeonBestLevel.Value);
								}
							}
							

							tFirstLevelClearCheck = true;
						}
						#endregion

						#region 20190916 일일 미션 스테이지 제한 미션을 보충하기 위한 처리
						if(DM.mDailyMissionStageUpFlag == true && mDungeonType == DungeonType.NormalDungeon1)
						{
							DM.addDailyMission(DailyMissionType.NormalDungeon, mDungeonData.sDungeonLevel.Value);
						}
						#endregion

						#region 가이드 미션 완료 체크 처리

						DataManager.instance.AddGuideCount(GuideMissionType.StageClear, mDungeonData.sDungeonBestLevel.Value);


						#endregion
					}
				}
				#endregion
				#region 보스 던젼이었다면 파오픈 및 보스 물품 지퍼 등 운동(?), 알정을 처리 및 보스몹 사쿠쎄스 미션 처리

				if(mBossStageFlag == true)
				{
					// The clear banner appears only when this dungeon is the one on screen;
					// rewards apply either way.
					if(mDungeonType == DM.mNowViewDungeon)
					{
						DM.GM.StartBossClearLabelEffect();
					}

					if(mDungeonType == DungeonType.MagicDungeon)
					{
						// The timestamp is reset whenever the window has passed, whether or not
						// the roll succeeds, so a failed roll also waits a full new window.
						if((DM.sTotalPlayLongTime.Value - DM.mMagicDungeonRewardGetTime.Value) >= Common.MagicDungeonRewardTime)
						{
							// Random.Range(0, 100) yields 0 to 99, so
							// MagicDungeonMagicStonePercent works as a whole-number percent
							// chance.
							int tRandRate = UnityEngine.Random.Range(0, 100);

							if(tRandRate < Common.MagicDungeonMagicStonePercent)
							{
								DM.addCash(Common.MagicDungeonRewardCount);

								PlayItemGetEffect(GiftType.MagicStone,Vector3.zero,Common.MagicDungeonRewardCount,HDDefine.AttributeType.Fire);
							}

							DM.mMagicDungeonRewardGetTime.Value = DM.sTotalPlayLongTime.Value;
						}
					}

					DM.GM.InventoryRefresh();

					#region 보스 과제 관련하여 보스몹(또는 보스 스테이지) 드롭 처리
					// A first clear always drops the boss item, using level − 1 as the cleared
					// floor; a re-clear rolls against the per-dungeon-type percent. Both are
					// skipped while mStoreBuyingFlag is set.
					if(tFirstLevelClearCheck == true)
					{
						if(DataManager.instance.mStoreBuyingFlag == false)
						{
							DM.BossDropItem(mDungeonType, mDungeonData.sDungeonLevel.Value - 1, mGetItemObject);

							HDPopup.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("FloorFirstClearRewardText"),mDungeonData.sDungeonLevel.Value - 1),true);
						}
					}
					else
					{
						int tRand = UnityEngine.Random.Range(0, 100);

						if(tRand < Common.ReClearItemDropPercent[(int)mDungeonType])
						{
							if(DataManager.instance.mStoreBuyingFlag == false)
							{

								DM.BossDropItem(mDungeonType, mDungeonData.sDungeonLevel.Value - 1, mGetItemObject);
							}
						}
					}
					#endregion

					#region 업적 및 보스잡기 성공 처리
					DM.AddGuideCount(GuideMissionType.BossMonsterKill, 0);
					DM.addDailyMission(DailyMissionType.BossMonsterKill, 1);

					DM.AddAchievementCount(AchievementType.MonsterKill, 1);

					#endregion
				}
				else
				{

					DM.AddGuideCount(GuideMissionType.MonsterKill, 0);
					DM.addDailyMission(DailyMissionType.MonsterKill, 1);

					DM.AddAchievementCount(AchievementType.MonsterKill, 1);
				}

				#endregion

			}

			#region 몬스터 사망 연출 처리
			// The death animation waits until 0.6 s, then advances one state per frame. DieEffect
			// lasts 0.03 s, ItemEffect fades the monster's alpha from 1 to 0 over 0.15 s, and
			// Disappear sets DeadRewardFlag.
			if(DeadRewardFlag == false)
			{
				if(DeadWaitTime >= (0.5f+0.1f))
				{
					switch(mMonDeadAniState)
					{
					case MonsterDeadAnimationState.None:

						mMonDeadAniState = MonsterDeadAnimationState.DieEffect;

						// The gold pop-up reuses backupDisplayGold from the reward block, since
						// that block ran on an earlier frame.
						PlayItemGetEffect(GiftType.Gold, new Vector3(0, 100,0),backupDisplayGold, HDDefine.AttributeType.Fire);
						
						
						if(DM.mNowViewDungeon == mDungeonType)
						{
							mDieParticle.gameObject.SetActive(true);
							mDieParticle.Play();
						}

						break;
					case MonsterDeadAnimationState.DieEffect:
						{
							// Example: DeadWaitTime 0.615 gives (0.615 − 0.6) / 0.03 = 0.5, so the
							// state stays in DieEffect until 0.63 s.
							float tValue = (DeadWaitTime - (0.5f+0.1f)) / 0.03f;

							if(1 <= tValue)
							{
								mMonDeadAniState = MonsterDeadAnimationState.ItemEffect;
							}
						}
						break;
					case MonsterDeadAnimationState.ItemEffect:
						{
							// Example: DeadWaitTime 0.705 gives (0.705 − 0.63) / 0.15 = 0.5, so
							// the alpha is 0.5; once the value reaches 1 the alpha is pinned to 0.
							float tValue = (DeadWaitTime - (0.53f+0.1f)) / 0.15f;

							mMonsterRenderer.skeleton.a = 1 - tValue;
							
							if(1 <= tValue)
							{
								mMonDeadAniState = MonsterDeadAnimationState.Disappear;

								mMonsterRenderer.skeleton.a = 0f;
								
							}
						}
						break;
					case MonsterDeadAnimationState.Disappear:
						DeadRewardFlag = true;

						mMonDeadAniState = MonsterDeadAnimationState.None;

						break;

					}
				}

			}
			#endregion



			#region 몬스터 사망 연출 대기 상황 제거 및 몬스터 사망으로 인해 다음 몬스터가 나타나게 하는 기능 제공
			// At 0.95 s the ceremony ends whatever animation state has been reached, and the next
			// monster spawns.
			if(DeadWaitTime >= 0.95f)
			{
				mDungeonState = DungeonState.Playing;

				if(mBossStageFlag == true)
				{
					BackgroundSpriteObject.sprite2D = MapManager.instance.GetMapSprite(mDungeonType);
				}


				// NormalDungeon3 keeps its boss stage flag across deaths; every other dungeon
				// leaves the boss stage after this kill.
				if(mDungeonType != DungeonType.NormalDungeon3)
				{
					mBossStageFlag = false;
				}


				if(mDungeonType == DungeonType.NormalDungeon1)
				{
					if(DM.mReviewFlag == false)
					{
						// The review prompt is offered only on reaching levels 151, 251 or 351 in
						// NormalDungeon1, and only while mReviewFlag is false.
						if(mDungeonData.sDungeonLevel.Value == (100+51) || 
						   mDungeonData.sDungeonLevel.Value == (200+51) ||
						   mDungeonData.sDungeonLevel.Value == (300+51) )
						{
							DM.startReview();
						}
					}
				}

				if(mDungeonType == DungeonType.NormalDungeon1)
				{
					// From level 100 in NormalDungeon1, quick-menu slot 8 and the rebirth house
					// background are shown; below 100 both are hidden.
					if(mDungeonData.sDungeonLevel.Value >= 100)
					{
						DM.GM.TownQuickMenuNotiObjects[8].spriteName = "ui_dungeon_21";
						DM.GM.TownQuickMenuNotiObjects[8].gameObject.SetActive(true);
						DM.GM.RebirthHouseBackground.SetActive(true);
					}
					else
					{
						DM.GM.TownQuickMenuNotiObjects[8].gameObject.SetActive(false);
						DM.GM.RebirthHouseBackground.SetActive(false);
					}
				}

                // The HP-decrease fields and the backup HP bar are reset after the new monster is
                // set, so the bar does not animate away the previous monster's loss.
                MonsterChange();

				bHpDecreasingFlag = false;
				fHPDecreasingGapPercent = 0;


				if(DM.mNowViewDungeon == mDungeonData.mDungeonType)
				{
					DM.GM.PublicBackupHpBar.localScale = Vector3.one;
				}



				DungeonEquipInfoRefresh(true, false, false);


				DeadWaitTime = 0;
			}
			#endregion
		}
		break;
		case DungeonState.Playing:
		{
			SkillUpdate();

			mGiftWaitTime += mCommonDeltaTime;
			
			// A healing monster restores HP every HealTime seconds; the timer resets only when a
			// heal fires.
			if(isHealer == true)
			{
				HealCoolTime += mCommonDeltaTime;

				if(mMonsterData.HealTime <= HealCoolTime)
				{
					skillValue = mMonsterData.Heal;
					skillValueAcc = mSkillDeBuffMonsterHealDown;
					
					for(int i = 0; i < 5; i++)
					{
						if(mDungeonEquipObjects[i].mUO != null && mDungeonEquipObjects[i].mObjectIndex != -1)
						{
							skillValueAcc += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Passive_MonsterHealDown].mSingle;
							
							if(mSkillUseState[i] == SkillUseState.Using)
							{
								skillValueAcc += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Active_MonsterHealDown].mSingle;
								
							}
						}
					}

					// Heal-down is in the same 10000-based units. Example: Heal 1000 with an
					// accumulator of 3000 gives 1000 − round(300) = 700 HP, and the result is
					// capped at MaxHP.
					skillValue = skillValue - (Mathf.RoundToInt((skillValue) * 0.0001f * skillValueAcc));

					mMonsterData.HP += skillValue;

					if(mMonsterData.HP >= mMonsterData.MaxHP)
					{
						mMonsterData.HP = mMonsterData.MaxHP;
					}

					HealCoolTime = 0;


					
					mHealParticle.gameObject.SetActive(true);

					mHealParticle.Play();
				}
			}

			// While shocked, the timer counts down to zero; the idle breathing scale runs only
			// when the monster is not shocked.
			if(mMonsterShockFlag == true)
			{
				mMonsterShockTime -= mCommonDeltaTime;
				
				
				if(mMonsterShockTime <= 0)
				{
					mMonsterShockTime = 0;
					mMonsterShockFlag = false;
				}
			}
			else
			{
				// Special dungeon types and later ones show three monster transforms, each
				// stretched vertically around its default size by up to 0.08 times the repeating
				// value.
				if(mDungeonType >= DungeonType.SpecialDungeon1)
				{
					for(int i = 0; i < 3; i++)
					{
						Vector2 tScale = mSpecialMonsterTrans[i].localScale;
						tScale.y = SpecialMonsterDefaultSize.y + (HDUtil.RepeatValueCurrentTimeBase(Time.time * 0.5f) * 0.08f);
						
						mSpecialMonsterTrans[i].localScale = tScale;
					}
				}
				else
				{
					Vector2 tScale = mMonsterTrans.localScale;
					tScale.y = DefaultSize.y + (HDUtil.RepeatValueCurrentTimeBase(Time.time * 0.5f) * 0.08f);
					
					mMonsterTrans.localScale = tScale;
				}
			}

			// Each of the five party slots gets an attack tick every frame.
			for(int i = 0; i < 5; i++)
			{
				CommonNormalAttack(i);	
			}

			if(mBossStageFlag == true)
			{
				mBossMonsterLimitTime -= mCommonDeltaTime;
				
				// When boss time runs out, most dungeons mark the boss as failed and leave the
				// boss stage, which blocks the level advance on later deaths. NormalDungeon3
				// instead stays on the boss stage with mBossFailed cleared.
				if(mBossMonsterLimitTime <= 0)
				{
					mBossFailed = true;
					//20170317 보스 실패 > 살아남기로 변경되어 수정됨
					if(mDungeonType == DungeonType.NormalDungeon3)
					{
						mBossFailed = false;
						mBossStageFlag = true;
					}
					else
					{
						mBossStageFlag = false;
					}

					MonsterChange();

					bHpDecreasingFlag = false;
					fHPDecreasingGapPercent = 0;


					if(DM.mNowViewDungeon == mDungeonData.mDungeonType)
					{
						DM.GM.PublicBackupHpBar.localScale = Vector3.one;
					}
				}
				else
				{
					if(DM.mNowViewDungeon == mDungeonData.mDungeonType)
					{
						if(DM.GM != null && DM.GM.PublicBossTimeSlider != null)
						{
							// The slider shows the fraction of boss time left, for example 15 of
							// 30 seconds gives 0.5.
							DM.GM.PublicBossTimeSlider.value = mBossMonsterLimitTime / mMonsterData.BossMonsterLimitTime;
						}
					}
				}
			}
		}
		break;
		}
	}

	/// <summary>
	/// Called each frame for special and weekly runs; rewards are pooled for the result popup
	/// instead of being granted on each kill.
	/// </summary>
	void WeeklyDungeonUpdate()
	{
		switch(mDungeonState)
		{
		case DungeonState.None:
		// Here Waiting holds the dungeon idle, for example while the result popup is open.
		case DungeonState.Waiting:
			break;

		case DungeonState.MonsterDeadCeremony:
		{

			SkillUpdate();

			CommonNormalMonsterDeadCoolTimePlus();

			DeadWaitTime += mCommonDeltaTime;

			#region 스페셜 던젼 남은시간 출력을 몬스터 대기중 사망시도 적용

			// The run timer keeps counting down during death ceremonies, so time spent on the
			// death animation still uses up the run.
			SpecialDungeonEndTime -= mCommonDeltaTime;
			
			//1초마다 갱신하는 코드
			if((int)SpecialDungeonEndTime != SpecialDungeonEndNowTime)
			{
				// The label is rewritten only when the whole-second part changes. Going from 60.01
				// to 59.99 changes 60 to 59, which gives one update per second.
				SpecialDungeonEndNowTime = (int)SpecialDungeonEndTime;
				
				DM.GM.DungeonTimeLabel.SetText(SpecialDungeonEndNowTime.ToString());
			}

			#endregion



			if(DeadProcessingFlag == false)
			{
				DeadProcessingFlag = true;
				

				float tSkillExpAccValue = mSkillBuffPartyExpUp;

				float tSkillGoldAccValue = mSkillBuffGoldUp;				
				
				for(int i = 0; i <mDungeonEquipObjects.Length; i++)
				{
					if(mDungeonEquipObjects[i].mUO != null && mDungeonEquipObjects[i].mObjectIndex != -1)
					{
						tSkillExpAccValue += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Passive_PartyExpUp].mSingle;
						
						tSkillGoldAccValue += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Passive_GoldUp].mSingle;
						
						if(mSkillUseState[i] == SkillUseState.Using)
						{
							tSkillExpAccValue += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Active_PartyExpUp].mSingle;
							
							tSkillGoldAccValue += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Active_GoldUp].mSingle;
						}

						// Job abilities here are looked up by the hero index stored in the active
						// deck for slot i, not by the slot offset used in normal dungeons.
						tSkillGoldAccValue += DM.GetJobAbilityValue(DM.vDeckStorage[DM.mDeckType].HeroIndexs[i], HeroJobAbilityType.GoldUp, mDungeonType) * 100;
						
						tSkillExpAccValue += (int)(DM.GetJobAbilityValue(DM.vDeckStorage[DM.mDeckType].HeroIndexs[i], HeroJobAbilityType.PartyExpUp, mDungeonType) * 100);
					}
				}



				DPSRefresh();

				PartyInfoRefresh();


				


				switch(mMonsterData.mRewardType)
				{
				case RewardType.Attribute:

					break;
				case RewardType.Gold:
					int tMonsterGold = (int)mMonsterData.mRewardValue;

					// Zero GoldLevelPerAcc skips the floor bonus instead of dividing by it.
					if(mMonsterData.GoldLevelPerAcc != 0)
					{
						tSkillGoldAccValue += ((mDungeonData.sDungeonLevel.Value / mMonsterData.GoldLevelPerAcc) * (Common.DungeonFloorGold));
					}

					tMonsterGold += Mathf.CeilToInt(tMonsterGold * 0.0001f * tSkillGoldAccValue);
					
					// Gold and stones go into the run totals rather than being added to the player
					// directly.
					SpecialDungeonGold += tMonsterGold;
					

					break;
				}
				
				
				int tRandAttributeCount = UnityEngine.Random.Range(mMonsterData.AttributeCount.Min, mMonsterData.AttributeCount.Max + 1);
				
				if(tRandAttributeCount != 0)
				{
					SpecialDungeonStone += tRandAttributeCount;
				}
				
				
				// Only regular kills are counted here; boss kills are counted when the ceremony
				// ends.
				if(mBossStageFlag == false)
				{
					DM.AddGuideCount(GuideMissionType.MonsterKill, 0);
					DM.addDailyMission(DailyMissionType.MonsterKill, 1);
					
					
					DM.AddAchievementCount(AchievementType.MonsterKill, 1);
				}

			}

			#region 몬스터 사망 연출 처리
			if(DeadRewardFlag == false)
			{
				if(DeadWaitTime >= (0.5f+0.1f))
				{
					switch(mMonDeadAniState)
					{
					case MonsterDeadAnimationState.None:
						
						mMonDeadAniState = MonsterDeadAnimationState.DieEffect;
						
						
						// Unlike the normal variant, the die particle plays even when this dungeon
						// is not the one on screen.
						mDieParticle.gameObject.SetActive(true);
						
						mDieParticle.Play();
						
						break;
					case MonsterDeadAnimationState.DieEffect:
					{
						float tValue = (DeadWaitTime - (0.5f+0.1f)) / 0.03f;
						
						if(1 <= tValue)
						{
							mMonDeadAniState = MonsterDeadAnimationState.ItemEffect;
						}
					}
						break;
					case MonsterDeadAnimationState.ItemEffect:
						{
							float tValue = (DeadWaitTime - (0.53f+0.1f)) / 0.15f;
							
							
							// All three special monster renderers fade together, using the same
							// 0.63 to 0.78 s window as the normal fade.
							mSpecialMonsterRenderer[0].skeleton.a= 1 - tValue;
							mSpecialMonsterRenderer[1].skeleton.a= 1 - tValue;
							mSpecialMonsterRenderer[2].skeleton.a= 1 - tValue;
							
							if(1 <= tValue)
							{
								mMonDeadAniState = MonsterDeadAnimationState.Disappear;

								mSpecialMonsterRenderer[0].skeleton.a= 0f;
								mSpecialMonsterRenderer[1].skeleton.a= 0f;
								mSpecialMonsterRenderer[2].skeleton.a= 0f;

							}
						}
						break;
					case MonsterDeadAnimationState.Disappear:
						DeadRewardFlag = true;
						
						mMonDeadAniState = MonsterDeadAnimationState.None;
						
						break;
						
					}
				}
				
			}
			#endregion

			#region 몬스터 사망 연출 대기 상황 제거 및 몬스터 사망으로 인해 다음 몬스터가 나타나게 하는 기능 제공
			if(DeadWaitTime >= 0.95f)
			{
				mDungeonState = DungeonState.Playing;
				
				
				// Weekly runs advance the level at the end of the ceremony rather than at reward
				// time, and with no cap here; reaching past the monster count is what ends the run
				// below.
				if(mBossFailed == false || (mBossFailed == false && mBossStageFlag == true))
				{
                    mDungeonData.sDungeonLevel.Value += 1;
				}
				
				
				if(mBossStageFlag == true)
				{
					if(mDungeonType != DungeonType.NormalDungeon3)
					{
						mBossStageFlag = false;
					}
					
					BackgroundSpriteObject.sprite2D = MapManager.instance.GetMapSprite(mDungeonType);
					
					DM.AddGuideCount(GuideMissionType.BossMonsterKill, 0);
					DM.addDailyMission(DailyMissionType.BossMonsterKill, 1);
				}

				if(mDungeonType == DungeonType.GoldDungeon)
				{
					// Success means the level has passed the last monster. GoldDungeon uses the
					// dungeon's monster data count, and other types use the weekly table for the
					// selected floor, with mWeeklySelectFloor − 1 as its zero-based index.
					if(mDungeonData.sDungeonLevel.Value > DM.mDungeonMonsterData.GetCount(mDungeonType))
					{

						//성공
						
						DM.mSpecialDungeonMissionFailed = false;
						
						mDungeonState = DungeonState.Waiting;
                        SpecialDungeonResultPopup tSDRP = HDPopup.PopupManager.instance.CreatePopup<SpecialDungeonResultPopup>(PopupType.SpecialDungeonResultPopup);
						
						tSDRP.Setting();
					}
				}
				else
				{
					if(mDungeonData.sDungeonLevel.Value > DM.mWeeklyDungeonData.GetMonsterCount(mDungeonType, DM.mWeeklySelectFloor - 1))
					{

						//성공
						
						DM.mSpecialDungeonMissionFailed = false;
						
						mDungeonState = DungeonState.Waiting;
                        SpecialDungeonResultPopup tSDRP = HDPopup.PopupManager.instance.CreatePopup<SpecialDungeonResultPopup>(PopupType.SpecialDungeonResultPopup);
						
						tSDRP.Setting();

						// Returning here keeps the next monster from spawning once the run is
						// finished.
						return;
					}
				}
                
				MonsterChange();
				bHpDecreasingFlag = false;
				fHPDecreasingGapPercent = 0;
				
				
				if(DM.mNowViewDungeon == mDungeonData.mDungeonType)
				{
					DM.GM.PublicBackupHpBar.localScale = Vector3.one;
				}
				
				
				
				DungeonEquipInfoRefresh(true, false, false);
				
				
				DeadWaitTime = 0;
			}
			#endregion
		}
		break;
		case DungeonState.Playing:
		{
			
			#region 버프 및 디버프 스킬 처리
			SkillUpdate();
			
			#endregion
			
			#region 스페셜 던젼 남은시간 출력
			//20170125 패치로 1초당 1씩 감소 처리
			SpecialDungeonEndTime -= mCommonDeltaTime;
			//1초마다 갱신하는 코드
			if((int)SpecialDungeonEndTime != SpecialDungeonEndNowTime)
			{
				SpecialDungeonEndNowTime = (int)SpecialDungeonEndTime;
				
				DM.GM.DungeonTimeLabel.SetText(SpecialDungeonEndNowTime.ToString());
			}
			#endregion

			if(isHealer == true)
			{
				HealCoolTime += mCommonDeltaTime;
				
				if(mMonsterData.HealTime <= HealCoolTime)
				{
					skillValue = mMonsterData.Heal;
					skillValueAcc = mSkillDeBuffMonsterHealDown;

					for(int i = 0; i < 5; i++)
					{
						if(mDungeonEquipObjects[i].mUO != null && mDungeonEquipObjects[i].mObjectIndex != -1)
						{
							skillValueAcc += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Passive_MonsterHealDown].mSingle;
							
							if(mSkillUseState[i] == SkillUseState.Using)
							{
								skillValueAcc += mDungeonEquipObjects[i].mUO.vSkillAbilityValue[SkillType.Active_MonsterHealDown].mSingle;
								
							}
						}
					}
					
					skillValue = skillValue - (Mathf.RoundToInt((skillValue) * 0.0001f * skillValueAcc));

                    mMonsterData.HP += skillValue;
					
					if(mMonsterData.HP >= mMonsterData.MaxHP)
					{
						mMonsterData.HP = mMonsterData.MaxHP;
					}
					
					HealCoolTime = 0;
					
					
					
					mHealParticle.gameObject.SetActive(true);
					
					mHealParticle.Play();
				}
			}

			if(mMonsterShockFlag == true)
			{
				mMonsterShockTime -= mCommonDeltaTime;
				
				
				if(mMonsterShockTime <= 0)
				{
					mMonsterShockTime = 0;
					mMonsterShockFlag = false;
				}
			}
			
			for(int i = 0; i < 5; i++)
			{
				CommonNormalAttack(i);	
			}

			// Timing out on the boss ends the run with the result popup. Every type except
			// GoldDungeon is marked as failed, and GoldDungeon leaves mSpecialDungeonMissionFailed
			// unchanged.
			if(mBossStageFlag == true)
			{
				mBossMonsterLimitTime -= mCommonDeltaTime;
				
				if(mBossMonsterLimitTime <= 0)
				{
					//20190904 특계 보스 제한시간 수정 변경전에는 StartRoutine 코루틴을 이용해서 별의 갯수를 별 3개정도 줄 갯수를 계산했으
					//정확한 계산이 어렵기 때문에 유저에게 해당 스테이지에서 알려주고, 넘어가는 로직으로 변경
					if(mDungeonType != DungeonType.GoldDungeon)
					{
						DM.mSpecialDungeonMissionFailed = true;
					}
					
					mDungeonState = DungeonState.Waiting;
					
					SpecialDungeonResultPopup tSDRP = HDPopup.PopupManager.instance.CreatePopup<SpecialDungeonResultPopup>(PopupType.SpecialDungeonResultPopup);
					
					tSDRP.Setting();
				}
				else
				{
					if(DM.mNowViewDungeon == mDungeonData.mDungeonType)
					{
						DM.GM.PublicBossTimeSlider.value = mBossMonsterLimitTime / mMonsterData.BossMonsterLimitTime;
					}
				}
			}
			
			// When the whole run's timer reaches zero, the run ends the same way as a boss
			// timeout, with the same GoldDungeon exception.
			if(SpecialDungeonEndTime <= 0)
			{
				//20190904 특계 보스 제한시간 수정 변경전에는 StartRoutine 코루틴을 이용해서 별의 갯수를 별 3개정도 줄 갯수를 계산했으
				//정확한 계산이 어렵기 때문에 유저에게 해당 스테이지에서 알려주고, 넘어가는 로직으로 변경
				if(mDungeonType != DungeonType.GoldDungeon)
				{
					DM.mSpecialDungeonMissionFailed = true;
				}
				
				mDungeonState = DungeonState.Waiting;
				
				SpecialDungeonResultPopup tSDRP = HDPopup.PopupManager.instance.CreatePopup<SpecialDungeonResultPopup>(PopupType.SpecialDungeonResultPopup);
				
				tSDRP.Setting();
			}

		}
		break;
		}
	}
}
