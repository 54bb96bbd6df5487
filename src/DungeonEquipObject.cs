/*
 * Drives one equipment slot in the dungeon screen, filling its icon, stars, durability bar, level,
 * attribute icon, reinforcement, rune and background from an inventory item, or blanking the slot
 * when the index holds none. InventorySetting and Refresh look the item up through DataManager and
 * route to Setting or Empty; Setting stores the item in mUO, which the star, attribute,
 * durability, click and rune methods read afterwards. UseDurability wears the item down and
 * applies auto-repair through DataManager. A single StringBuilder is shared by all label builders
 * and is cleared before each use. The parent dungeon's type decides whether durability is shown
 * live or always full.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using HDModel; 
public class DungeonEquipObject : MonoBehaviour {

	public GameObject StarParent;
	public UISprite StarSprite;
	public HDLabel LevelLabel;

	public UISlider DurabilitySlider;
	public HDLabel DurabilityLabel;

	public UISlider AttackCoolTimeSlider;
	public GameObject AttackCoolTimeObject;
	
	public UISprite UniversalSprite;
	public GameObject UseSprite;
	public UISprite UniversalBackground;
    public UIButton mUBackgroundButton;

	public HDLabel ReinforcementLabel;

	/// <summary>
	/// Cached in Awake; every lookup, repair and rune-sprite call goes through it, so none of them
	/// may run before Awake.
	/// </summary>
	DataManager DM;

	/// <summary>
	/// Inventory index of the shown item; Empty sets it to -1, which ClickItem treats as an empty
	/// slot.
	/// </summary>
	public int mObjectIndex;

	public GameObject[] SelectButtons;

	/// <summary>
	/// Reused for every label and sprite name to avoid building new strings; each user clears it
	/// first.
	/// </summary>
	StringBuilder stringBuilder;
	/// <summary>
	/// Item currently displayed; null after Empty. Setting must assign it before the star and rune
	/// helpers run, since they read it.
	/// </summary>
	public UniversalObject mUO;

	public GameObject LockObject;
	public GameObject InabilityObject;
	public HDLabel LockLabel;

	public TweenRotation mTR;

	public UISprite AttributeSprite;

	/// <summary>
	/// Its mDungeonType is compared with DungeonAType.Diablo: types at or past Diablo show
	/// durability as full and skip repair; lower types track real wear.
	/// </summary>
	public DungeonObject mParentObject;

	public GameObject mSkillUsePossibleEffect;
	public ParticleSystem mSkillUsePossibleEffectPS;
	public UISlider mSkillSlider;

	public ParticleSystem mLevelUpParticle;
	public TweenPosition mLevelUpTP;
	public TweenAlpha mLevelUpTA;

	public TweenPosition mSlotOpenTP;
	public TweenAlpha mSlotOpenTA;

	#region SkillEffect
	public ParticleSystem mAttUpParticle;
	public ParticleSystem mAttSpeedUpParticle;
	public ParticleSystem mCriticalUpParticle;
	public ParticleSystem mAttMaxUpParticle;
	#endregion
	
	public GameObject mRepairObject;

    public UIWidget RuneRectBasic;
    public UISprite RuneSprite;

    /// <summary>
    /// Runs before any public setup call in normal Unity order, so DM and the builder exist when
    /// InventorySetting is first used.
    /// </summary>
    void Awake()
	{
		DM = DataManager.instance;
		stringBuilder = new StringBuilder();
	}


    /// <summary>
    /// Records the index before the lookup so the slot keeps it even when the item is found; a
    /// missing item resets it to -1 through Empty.
    /// </summary>
    public void InventorySetting(int Index, bool isUse = false)
	{
		mObjectIndex = Index;

		UniversalObject tUO = DM.GetInventoryItem(Index);
		if (tUO != null)
		{
			Setting(tUO);

			
		}
		else
		{
			Empty();
		}
	}

	/// <summary>
	/// Same lookup path as InventorySetting, used to redraw the slot after its item changed.
	/// </summary>
	public void Refresh(int index)
	{
		mObjectIndex = index;

		UniversalObject tUO = DM.GetInventoryItem(index);
		if (tUO != null)
		{
			Setting(tUO);
		}
		else
		{
			Empty();
		}
	}
	
	/// <summary>
	/// Builds the sprite name from the grade, e.g. grade 4 gives "star4".
	/// </summary>
	void starSetting(int Index)
	{
		stringBuilder.Remove(0, stringBuilder.Length);
		stringBuilder.Append("star");
		stringBuilder.Append(Index);

		StarSprite.spriteName = stringBuilder.ToString();
	}

	/// <summary>
	/// Reads mUO's level, so it only works after Setting has stored the item; above level 30 the
	/// transcend sprite family replaces the legend stars.
	/// </summary>
	void legendStarSetting(int Index)
	{ 
		if(mUO.stat.sLevel.Value > 30)
		{
			stringBuilder.Remove(0, stringBuilder.Length);
			stringBuilder.Append("ui_transcend");
			stringBuilder.Append(Index);

			StarSprite.spriteName = stringBuilder.ToString();
		}
		else
		{
			stringBuilder.Remove(0, stringBuilder.Length);
			stringBuilder.Append("ui_legend_star");
			stringBuilder.Append(Index);
			
			StarSprite.spriteName = stringBuilder.ToString();
		}

	}

    /// <summary>
    /// Shows an up or down arrow for how the item's attribute matches the given one: with Fire
    /// given, a Water item gets Up and an Earth item Down. The four elements form a cycle, while
    /// Dark and Light only raise each other and never show Down.
    /// </summary>
    public void AttributeUDSetting(HDDefine.AttributeType aType)
	{
		#region UD off
		// Hides both arrows first so a null mUO or an unmatched attribute leaves none showing.
		UDObjectSetting(HDDefine.AttributeUpDownType.None);
		#endregion

		if(mUO != null)
		{
			switch(aType)
			{
				case HDDefine.AttributeType.Fire:

				if(mUO.stat.mAttributeType == HDDefine.AttributeType.Water)
				{
					UDObjectSetting(HDDefine.AttributeUpDownType.Up);
				}
				else if(mUO.stat.mAttributeType == HDDefine.AttributeType.Earth)
				{
					UDObjectSetting(HDDefine.AttributeUpDownType.Down);
				}
				else
				{
					UDObjectSetting(HDDefine.AttributeUpDownType.None);
				}
				
				break;

				case HDDefine.AttributeType.Water:
				if(mUO.stat.mAttributeType == HDDefine.AttributeType.Thunder)
				{
					UDObjectSetting(HDDefine.AttributeUpDownType.Up);
				}
				else if(mUO.stat.mAttributeType == HDDefine.AttributeType.Fire)
				{
					UDObjectSetting(HDDefine.AttributeUpDownType.Down);
				}
				else
				{
					UDObjectSetting(HDDefine.AttributeUpDownType.None);
				}

				break;

				case HDDefine.AttributeType.Thunder:
				if(mUO.stat.mAttributeType == HDDefine.AttributeType.Earth)
				{
					UDObjectSetting(HDDefine.AttributeUpDownType.Up);
				}
				else if(mUO.stat.mAttributeType == HDDefine.AttributeType.Water)
				{
					UDObjectSetting(HDDefine.AttributeUpDownType.Down);
				}
				else
				{
					UDObjectSetting(HDDefine.AttributeUpDownType.None);
				}

				break;

				case HDDefine.AttributeType.Earth:
				if(mUO.stat.mAttributeType == HDDefine.AttributeType.Fire)
				{
					UDObjectSetting(HDDefine.AttributeUpDownType.Up);
				}
				else if(mUO.stat.mAttributeType == HDDefine.AttributeType.Thunder)
				{
					UDObjectSetting(HDDefine.AttributeUpDownType.Down);
				}
				else
				{
					UDObjectSetting(HDDefine.AttributeUpDownType.None);
				}

				break;

				case HDDefine.AttributeType.Dark:
				if(mUO.stat.mAttributeType == HDDefine.AttributeType.Light)
				{
					UDObjectSetting(HDDefine.AttributeUpDownType.Up);
				}
				else
				{
					UDObjectSetting(HDDefine.AttributeUpDownType.None);
				}

				break;

				case HDDefine.AttributeType.Light:
				if(mUO.stat.mAttributeType == HDDefine.AttributeType.Dark)
				{
					UDObjectSetting(HDDefine.AttributeUpDownType.Up);
				}
				else
				{
					UDObjectSetting(HDDefine.AttributeUpDownType.None);
				}

				break;

				case HDDefine.AttributeType.Neutral:
				UDObjectSetting(HDDefine.AttributeUpDownType.None);
				break;
			}

		}
	}

	#region Ui
	/// <summary>
	/// The only place that toggles the two arrow objects; at most one is active at a time.
	/// </summary>
	void UDObjectSetting(HDDefine.AttributeUpDownType upDownType)
	{
		switch(upDownType)
		{
			case HDDefine.AttributeUpDownType.None:
			AttributeUpObject.SetActive(false);
			AttributeDownObject.SetActive(false);

			break;

			case HDDefine.AttributeUpDownType.Up:
			AttributeUpObject.SetActive(true);
			AttributeDownObject.SetActive(false);

			break;

			case HDDefine.AttributeUpDownType.Down:
			AttributeUpObject.SetActive(false);
			AttributeDownObject.SetActive(true);

			break;
		}
	}

	public GameObject AttributeUpObject;
	public GameObject AttributeDownObject;
	#endregion

	/// <summary>
	/// Fills every slot widget from the item. Order matters: mUO is set first because the star,
	/// rune and level steps below read it, and the level label written here may be replaced by the
	/// Max text further down.
	/// </summary>
	void Setting(UniversalObject UO)
	{
		mUO = UO;

		UniversalSprite.gameObject.SetActive(true);
		UniversalSprite.spriteName = mUO.SpriteName;
		// Places the star sprite against the icon; the 0.05 factor is passed as it stands to Util.
		Util.PerfectRectSetting(StarSprite, UniversalSprite, 0.05f);


		StarParent.SetActive(true);
		if(mUO.stat.mLegendFlag)
		{
			legendStarSetting(mUO.stat.sGrade.Value);
		}
		else
		{
			starSetting(mUO.stat.sGrade.Value);
		}
		

		DurabilitySlider.gameObject.SetActive(true);
		AttackCoolTimeSlider.gameObject.SetActive(true);

		// Dungeon types at or past Diablo show durability as max/max with a full bar and no repair
		// marker, whatever the stored wear.
		if(mParentObject != null && mParentObject.mDungeonType >= HDDefine.DungeonAType.Diablo)
		{
			stringBuilder.Remove(0, stringBuilder.Length);
			stringBuilder.Append(mUO.stat.sDurabilityMax.Value); 
			stringBuilder.Append("/"); 
			stringBuilder.Append(mUO.stat.sDurabilityMax.Value); 
			DurabilityLabel.text = stringBuilder.ToString();
			DurabilitySlider.value = 1;
			mRepairObject.SetActive(false);
		}
		else
		{
			stringBuilder.Remove(0, stringBuilder.Length);
			stringBuilder.Append(mUO.stat.sDurability.Value); 
			stringBuilder.Append("/"); 
			stringBuilder.Append(mUO.stat.sDurabilityMax.Value); 
			DurabilityLabel.text = stringBuilder.ToString();
			// Both sides are cast to float so the bar gets a fraction, e.g. 30 of 120 gives 0.25
			// rather than integer 0.
			DurabilitySlider.value = ((float)mUO.stat.sDurability.Value / (float)mUO.stat.sDurabilityMax.Value);

			// The repair marker shows only when durability is exactly zero.
			mRepairObject.SetActive(mUO.stat.sDurability.Value == 0);
		}

		LevelLabel.gameObject.SetActive(true);
		LevelLabel.text = ("LV."+ mUO.stat.sLevel.Value);

		AttributeSprite.gameObject.SetActive(true);
		// Each attribute picks its own icon and tints the skill-ready particle; an attribute
		// outside these cases keeps the previous sprite and colour.
		switch(mUO.stat.mAttributeType)
		{
			case HDDefine.AttributeType.Fire:
			AttributeSprite.spriteName = "ui_main_25";
			mSkillUsePossibleEffectPS.startColor = HDUtil.hexToColor("e2251d");
			break;

			case HDDefine.AttributeType.Water:
			AttributeSprite.spriteName = "ui_main_27";
			mSkillUsePossibleEffectPS.startColor = HDUtil.hexToColor("004ece");
			break;

			case HDDefine.AttributeType.Thunder:
			AttributeSprite.spriteName = "ui_main_28";
			mSkillUsePossibleEffectPS.startColor = HDUtil.hexToColor("ffdb1e");

			break;

			case HDDefine.AttributeType.Earth:
			AttributeSprite.spriteName = "ui_main_26";
			mSkillUsePossibleEffectPS.startColor = HDUtil.hexToColor("1eac06");

			break;

			case HDDefine.AttributeType.Light:
			AttributeSprite.spriteName = "ui_main_36";
			mSkillUsePossibleEffectPS.startColor = HDUtil.hexToColor("cff8f6");

			break;

			case HDDefine.AttributeType.Dark:
			AttributeSprite.spriteName = "ui_main_29";
			mSkillUsePossibleEffectPS.startColor = HDUtil.hexToColor("7900bc");

			break;
			
			case HDDefine.AttributeType.Neutral:
			AttributeSprite.spriteName = "ui_main_47";
			mSkillUsePossibleEffectPS.startColor = HDUtil.hexToColor("a6a4a4");

			break;
		}

		if(mUO.stat.sReinforcement.Value == 0)
		{
			ReinforcementLabel.gameObject.SetActive(false);
		}
		else
		{
			ReinforcementLabel.gameObject.SetActive(true);
			// At the maximum reinforcement the value is wrapped in an NGUI colour tag, so the
			// label renders differently from a partly reinforced item.
			if(mUO.stat.sReinforcement.Value == mUO.stat.sMaxReinforcement.Value)
			{
				stringBuilder.Remove(0, stringBuilder.Length);
				stringBuilder.Append("[FF5555]+");
				stringBuilder.Append(mUO.stat.sReinforcement.Value);
				stringBuilder.Append("[-]");
				ReinforcementLabel.text = stringBuilder.ToString();
			}
			else
			{
				stringBuilder.Remove(0, stringBuilder.Length);
				stringBuilder.Append("+");
				stringBuilder.Append(mUO.stat.sReinforcement.Value);
				ReinforcementLabel.text = stringBuilder.ToString();
			}
		}

        // Only the first rune slot is drawn; when RuneSprite is not assigned the rune frame is
        // left untouched.
        if (mUO.vRuneSlot.Count > 0)
        {
            if (RuneSprite != null)
            {
                RuneRectBasic.gameObject.SetActive(true);

                RuneSpriteSetting();
            }
        }
        else
        {
            if (RuneSprite != null)
            {
                RuneRectBasic.gameObject.SetActive(false);
            }
        }

		#region 유니크 전승

		// From level 30 the level label turns to Max; a legend item above 30 shows the excess,
		// e.g. level 33 gives "Max+3", and uses the transcend background on both sprite and
		// button.
		if(mUO.stat.sLevel.Value >= 30)
		{
			if (mUO.stat.mLegendFlag)
            {
                if (mUO.stat.sLevel.Value > 30)
                {
                    if (LevelLabel != null)
                    {
                        LevelLabel.text = string.Format("Max+{0}", mUO.stat.sLevel.Value - 30);
                    }

                    if (UniversalBackground != null)
                    {
                        UniversalBackground.spriteName = "ui_transcend1";
                    }

                    if (mUBackgroundButton != null)
                    {
                        mUBackgroundButton.normalSprite = "ui_transcend1";
                    }
                }
                else
                {
                    if (LevelLabel != null)
                    {
                        LevelLabel.text = "Max";
                    }

                    if (UniversalBackground != null)
                    {
                        UniversalBackground.spriteName = "ItemBackground";
                    }

                    if (mUBackgroundButton != null)
                    {
                        mUBackgroundButton.normalSprite = "ItemBackground";
                    }
                }
            }
            else
            {
                if (LevelLabel != null)
                {
                    LevelLabel.text = "Max";
                }

                if (UniversalBackground != null)
                {
                    UniversalBackground.spriteName = "ItemBackground";
                }

                if (mUBackgroundButton != null)
                {
                    mUBackgroundButton.normalSprite = "ItemBackground";
                }
            }
		}
		else
		{
			// Below level 30 the background is reset because a reused slot may still carry the
			// transcend sprite from an earlier item.
			if(UniversalBackground != null)
			{
				UniversalBackground.spriteName = "ItemBackground";
			}

            if (mUBackgroundButton != null)
            {
                mUBackgroundButton.normalSprite = "ItemBackground";
            }
        }
		#endregion
	}

	/// <summary>
	/// Hides every part of the slot and clears mObjectIndex and mUO, so ClickItem and UseDurability
	/// see an empty slot.
	/// </summary>
	public void Empty() // SetActive(false)
	{
		UniversalSprite.gameObject.SetActive(false);
		

		DurabilitySlider.gameObject.SetActive(false);

		LevelLabel.gameObject.SetActive(false);

		if(UseSprite != null)
		{
			UseSprite.SetActive(false);
		}

		ReinforcementLabel.gameObject.SetActive(false);

		StarParent.SetActive(false);

		AttributeSprite.gameObject.SetActive(false);
		AttackCoolTimeSlider.gameObject.SetActive(false);

		mRepairObject.SetActive(false);

		mSkillUsePossibleEffect.SetActive(false);

		mObjectIndex = -1;
		mUO = null;

        if (RuneSprite != null)
        {
            RuneRectBasic.gameObject.SetActive(false);
        }

        UDObjectSetting(HDDefine.AttributeUpDownType.None);
    }

	/// <summary>
	/// Toggled on each UseDurability call, so only every second call applies wear.
	/// </summary>
	bool Durabilityflag = false;
	/// <summary>
	/// Expects mUO to be set. When durability reaches zero or below, infinite auto-repair is tried
	/// first, then a repair ticket, and otherwise the item is marked broken at zero.
	/// </summary>
	public void UseDurability(int value)
	{
		Durabilityflag = !Durabilityflag;
		if(Durabilityflag) { return; }

		mUO.stat.sDurability.Value -= value;

		if( mUO.stat.sDurability.Value <= 0 && DM.InfiniteAutoRepairFlag)
		{ 
			if(DM.mDungeonObjectList.ContainsKey(DM.mNowViewDungeon)) { DM.mDungeonObjectList[DM.mNowViewDungeon].CommonUIRefresh();}

			// Forge experience scales with the restored amount, taken before durability is
			// refilled; with max 100 and durability at -3 it counts 103 points.
			DM.BuidingExpUp(HDDefine.BuildingType.ForgeHouse, Common.WeaponRepairPerExp * (mUO.stat.sDurabilityMax.Value - mUO.stat.sDurability.Value));

			mUO.stat.sDurability.Value = mUO.stat.sDurabilityMax.Value;
			DM.AddGuideCount(HDDefine.GuideMissionType.ItemRepair, 0);
			mRepairObject.SetActive(false);
		}
		else if(mUO.stat.sDurability.Value <= 0 && DM.sAutoRepairTicket.Value > 0)
		{
			// One ticket is spent per repair, and the toast shows the count left.
			DM.sAutoRepairTicket.Value --;

			if(DM.mDungeonObjectList.ContainsKey(DM.mNowViewDungeon)) { DM.mDungeonObjectList[DM.mNowViewDungeon].CommonUIRefresh();}

            DM.BuidingExpUp(HDDefine.BuildingType.ForgeHouse, Common.WeaponRepairPerExp * (mUO.stat.sDurabilityMax.Value - mUO.stat.sDurability.Value));
			
			mUO.stat.sDurability.Value = mUO.stat.sDurabilityMax.Value;
			DM.AddGuideCount(HDDefine.GuideMissionType.ItemRepair, 0);

			HDPopup.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("AutoRepairUseText"),DM.sAutoRepairTicket.Value), false);
			mRepairObject.SetActive(false);
		}
		else if(mUO.stat.sDurability.Value <= 0)
		{
			// Clamps negative wear to zero so the label and bar never go below empty.
			mUO.stat.sDurability.Value = 0;
			HDPopup.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("WeaponIsBreakText"), false);

			mRepairObject.SetActive(true);
		}
		else
		{
			mRepairObject.SetActive(false);
		}

		// Only dungeon types below Diablo update the bar, matching the display rule in Setting.
		if(mParentObject != null && mParentObject.mDungeonType < HDDefine.DungeonAType.Diablo)
		{
			stringBuilder.Remove(0, stringBuilder.Length);
			stringBuilder.Append(mUO.stat.sDurability.Value); 
			stringBuilder.Append("/"); 
			stringBuilder.Append(mUO.stat.sDurabilityMax.Value); 
			DurabilityLabel.text = stringBuilder.ToString();
			DurabilitySlider.value = (mUO.stat.sDurability.Value) / (float)mUO.stat.sDurabilityMax.Value;
		}
	}

	/// <summary>
	/// ResetToBeginning after Play rewinds each tween to its start, so a repeated call replays the
	/// animation from the beginning.
	/// </summary>
	public void LevelUpEffect()
	{
		mLevelUpParticle.gameObject.SetActive(true);
		mLevelUpParticle.Play();

		mLevelUpTP.gameObject.SetActive(true);
		mLevelUpTP.Play(true);
		mLevelUpTP.ResetToBeginning();


		mLevelUpTA.Play(true);
		mLevelUpTA.ResetToBeginning();
	}

	/// <summary>
	/// Reuses the level-up particle but drives the slot-open tweens instead.
	/// </summary>
	public void SlotOpenEffect()
	{
		mLevelUpParticle.gameObject.SetActive(true);
		mLevelUpParticle.Play();

		mSlotOpenTP.gameObject.SetActive(true);
		mSlotOpenTP.Play(true);
		mSlotOpenTP.ResetToBeginning();


		mSlotOpenTA.Play(true);
		mSlotOpenTA.ResetToBeginning();
	}

	/// <summary>
	/// A usable item with its skill Ready, durability above zero and no inability overlay switches
	/// the skill to Use; otherwise a broken item in a dungeon type below Diablo opens the repair
	/// popup for this index.
	/// </summary>
	public void ClickItem()
	{
		if(mObjectIndex != -1 
			&& mUO != null 
			&& mUO.mActiveSkillUseState == HDDefine.SkillUseState.Ready
			&& mUO.stat.sDurability.Value > 0
			&& !InabilityObject.activeSelf)
        {
            mUO.mActiveSkillUseState = HDDefine.SkillUseState.Use;
        }
		else if(mObjectIndex != -1 
			&& mUO != null 
			&& mParentObject != null 
			&& mParentObject.mDungeonType < HDDefine.DungeonAType.Diablo 
			&& mUO.stat.sDurability.Value == 0)
		{
			RepairPopup tPopup = HDPopup.PopupManager.instance.CreatePopup<RepairPopup>(HDDefine.PopupType.RepairPopup);
			tPopup.Setting(mObjectIndex);
		}
    }

	/// <summary>
	/// Only the first entry is null-checked, so the array must hold at least one element and all
	/// entries must be assigned.
	/// </summary>
	public void SelectButtonActive(bool flag)
	{
		if(SelectButtons[0] != null)
		{
			for(int i = 0; i < SelectButtons.Length; i ++)
			{
				SelectButtons[i].SetActive(flag);
			}
		}
	}

	/// <summary>
	/// Every attribute-specific attack-up skill shares the plain attack-up particle; skill types
	/// not listed play nothing.
	/// </summary>
	public void startSkillEffect(HDDefine.SkillType sType)
	{
		switch(sType)
		{
			case HDDefine.SkillType.Active_AttMaxUp:
			mAttMaxUpParticle.gameObject.SetActive(true);
			mAttMaxUpParticle.Play();
			break;

			case HDDefine.SkillType.Active_AttUp:
			case HDDefine.SkillType.Active_AttributeFireAttUp:
			case HDDefine.SkillType.Active_AttributeWaterAttUp:
			case HDDefine.SkillType.Active_AttributeThunderAttUp:
			case HDDefine.SkillType.Active_AttributeEarthAttUp:
			case HDDefine.SkillType.Active_AttributeDarkAttUp:
			case HDDefine.SkillType.Active_AttributeLightAttUp:
			case HDDefine.SkillType.Active_AttributeNeutralAttUp:
			mAttUpParticle.gameObject.SetActive(true);
			mAttUpParticle.Play();
			break;

			case HDDefine.SkillType.Active_AttSpeedUp:
			mAttSpeedUpParticle.gameObject.SetActive(true);
			mAttSpeedUpParticle.Play();
			break;

			case HDDefine.SkillType.Active_CriticalUp:
			mCriticalUpParticle.gameObject.SetActive(true);
			mCriticalUpParticle.Play();
			break;

			default:
			break;
		}
	}
    #region Rune

    /// <summary>
    /// Sizes the rune icon to the frame, minus a margin that depends on rune shape. Example: frame
    /// width 100, pixel-perfect sprite width 50, Rectangle: 100/50 - 0.2 = 1.8, so width becomes 90
    /// and height scales by the same factor.
    /// </summary>
    private void RuneSpriteSetting()
    {
        RuneSprite.spriteName = DM.GetRuneSpriteName(mUO.vRuneSlot[0].eRuneType, mUO.vRuneSlot[0].nRuneReinforce.Value);
        // Resets the sprite to its native size first so the scale is computed from a known width,
        // not from an earlier scaling.
        RuneSprite.MakePixelPerfect();
        float tempSize = 0.1f;
        switch (mUO.vRuneSlot[0].eRuneType)
        {
            case HDDefine.RuneType.Rectangle:
                tempSize = 0.2f;
                break;
            case HDDefine.RuneType.Pentagon:
                tempSize = 0.12f;
                break;
            case HDDefine.RuneType.Hexagon:
                tempSize = 0.12f;
                break;

            default:
                tempSize = 0.12f;
                break;
        }
        float tempMul = RuneRectBasic.width / (float)RuneSprite.width - tempSize;
        RuneSprite.width = (int)(RuneSprite.width * tempMul);
        RuneSprite.height = (int)(RuneSprite.height * tempMul);
    }
    #endregion
}
