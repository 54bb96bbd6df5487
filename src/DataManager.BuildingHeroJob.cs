/*
 * Keeps the village, hero-job and guide-mission state of the partial DataManager in step with its
 * static data tables, and pushes the results to scene objects held by GM. Building upgrades move
 * through BuidingExpUp, which adds experience, and BuildingLevelUp, which spends it, starts the
 * build timer, toggles that building's buttons and saves. Hero jobs are records in vHeroJobList,
 * linked to heroes through vHeroList[].nUseJobIndex and vHeroJobList[].nUseHeroIndex. Their
 * ability values and reinforce costs are derived again from mHeroJobData whenever the reinforce
 * level or the hero-to-job link changes. The gamble helpers share vGambleList as a scratch pool,
 * and GuideMissionRefresh reads building and ability totals to report progress on the current
 * guide mission.
 */
using System;
using UnityEngine;

public partial class DataManager : MonoBehaviour {

	/// <summary>
	/// Finishes an upgrade request for one building. Unless force is set, the required experience
	/// is taken from the current experience and any surplus is kept: with mNowExp 105 and mExp 100,
	/// mNowExp becomes 5. The UI arrays are indexed by the building type's integer value, so their
	/// order must follow HDDefine.BuildingType. The file is saved only at the end, after every flag
	/// and button is set.
	/// </summary>
	public void BuildingLevelUp(HDDefine.BuildingType type, bool force = false) {

		if ( !force ) 
        {
			vVillageDataList[type].mNowExp = vVillageDataList[type].mNowExp - vVillageDataList[type].mExp;
		}
		vVillageDataList[type].mBuildNowTime = 0.0f;
		vVillageDataList[type].BuildingFlag = true;
		// The countdown ends up at the full build time, whatever was written just above.
		vVillageDataList[type].mBuildNowTime = vVillageDataList[type].mBuildTime;
		mBuildingConstructionFlag = true;
		// The fast-complete button and the construction parent are shown and the okay button is
		// hidden while the building is under construction.
		GM.ConstructionFastCompleteButtons[(int)type].SetActive( true );
		GM.ConstructionOkayButtons[(int)type].SetActive( false );
		GM.ConstructionParents[(int)type].SetActive( true );
		TownMenuNotiRefresh(   (HDDefine.TotalBuildingType)type, false, false );

		SaveDataFile();
	}
    /// <summary>
    /// Adds Value to the building's experience. The notification is refreshed only once the total
    /// reaches the threshold. With mExp 100 and mNowExp 90, adding 15 gives 105, so the refresh
    /// runs. Below the threshold, nothing else happens.
    /// </summary>
    public void BuidingExpUp( HDDefine.BuildingType type, int Value )
    {
        vVillageDataList[type].mNowExp = vVillageDataList[type].mNowExp + Value;

        if ( vVillageDataList[type].mNowExp >= vVillageDataList[type].mExp )
            TownMenuNotiRefresh((HDDefine.TotalBuildingType)type, false, false);
    }
    /// <summary>
    /// Raises one village ability by a single level with no cap or cost check here, then calls
    /// BuildAbilityRefresh.
    /// </summary>
    public void BuildingAbilityLevelUp(HDDefine.VillageAbilityType type)
	{
        vVillageAbilityDataList[type].mLevel ++;
		BuildAbilityRefresh();
	}
	/// <summary>
	/// Returns the stored mValue as it is. Nothing here derives it from mLevel.
	/// </summary>
	public float GetBuildingAbilityValue(HDDefine.VillageAbilityType type )
	{
        return vVillageAbilityDataList[type].mValue;
	}
    /// <summary>
    /// Adds up upgrade levels for one building, for use as guide-mission progress. HeroHouse counts
    /// the sum of every hero level above zero. The other listed buildings add the mLevel of a fixed
    /// set of village abilities. Any building type not listed in the switch returns 0.
    /// </summary>
    public int GetBuildingAbilityUpgradeCount( HDDefine.BuildingType bType )
    {
        int Count = 0;
        switch ( bType ) {
            case HDDefine.BuildingType.HeroHouse:
                // Only positive levels count, so heroes at level 0 or below add nothing.
                for ( int i = 0; i < vHeroList.Count; i ++ )
                {
                    if ( vHeroList[i].nLevel > 0 )
                    {
                        Count += vHeroList[i].nLevel;
                    }
                }
            break;
            case HDDefine.BuildingType.AttributeLab:
                {
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.FireDungeonUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.WaterDungeonUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.ThunderDungeonUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.EarthDungeonUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.DarkDungeonUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.LightDungeonUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.NeurtalDungeonUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Normal1DungeonGoldUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Normal2DungeonGoldUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Normal3DungeonGoldUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.RebirthDungeonGoldUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.MagicDungeonGoldUp].mLevel;
                }
            break;
            case HDDefine.BuildingType.ForgeHouse:
                {
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.NormalDungeon1PartyExpUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.NormalDungeon2PartyExpUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.NormalDungeon3PartyExpUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.MagicDungeonPartyExpUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.RebirthDungeonPartyExpUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.NormalDungeon1WeaponExpUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.NormalDungeon2WeaponExpUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.NormalDungeon3WeaponExpUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.MagicDungeonWeaponExpUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.RebirthDungeonWeaponExpUp].mLevel;
                }
            break;
            case HDDefine.BuildingType.LegendLab:
                {
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Star1WeaponAttUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Star2WeaponAttUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Star3WeaponAttUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Star4WeaponAttUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Star5WeaponAttUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Star6WeaponAttUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Star7WeaponAttUp].mLevel;
                }
            break;
            case HDDefine.BuildingType.Market:
                {
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.FireAttributeSellCostUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.WaterAttributeSellCostUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.ThunderAttributeSellCostUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.EarthAttributeSellCostUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.DarkAttributeSellCostUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.LightAttributeSellCostUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.NeutralAttributeSellCostUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Star1SellCostUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Star2SellCostUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Star3SellCostUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Star4SellCostUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Star5SellCostUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Star6SellCostUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.Star7SellCostUp].mLevel;
                }
            break;
            // RebirthLab counts a single ability, so its total is that ability's level.
            case HDDefine.BuildingType.RebirthLab:
                {
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.RebirthReinforce].mLevel;
                }
            break;
            case HDDefine.BuildingType.SpiritHouse:
                {
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.FireAttributeUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.WaterAttributeUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.ThunderAttributeUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.EarthAttributeUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.DarkAttributeUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.LightAttributeUp].mLevel;
                    Count += vVillageAbilityDataList[HDDefine.VillageAbilityType.NeutralAttributeUp].mLevel;
                }
            break;
        }
        return Count;

    }
    /// <summary>
    /// For each job, scans the heroes in order. When a hero whose nUseJobIndex equals the job index
    /// is found, the job is marked in use and its cost and both abilities are set, and then the
    /// scan stops. Each hero checked before that match rewrites only the ability types and values,
    /// not bIsUse or the cost. If the hero list is empty, no job is written. Values follow base +
    /// nReinforce * acc: base 10, acc 2, reinforce 3 gives 16.
    /// </summary>
    public void JobInitialize()
    {
        for ( int i = 0; i < vHeroJobList.Count; i ++ )
        {
            for ( int j = 0; j < vHeroList.Count; j ++ )
            {
                if ( vHeroList[j].nUseJobIndex == i )
                {
                    HDStruct.HeroJobLocalData lData = mHeroJobData.GetData(i);
                    vHeroJobList[i].bIsUse = true;
                    // The reinforce cost grows linearly with the reinforce level in the same way
                    // as the ability values.
                    vHeroJobList[i].nReinforceCost = lData.mReinforceCost + vHeroJobList[i].nReinforce * lData.mReinforceCostAcc;
                    vHeroJobList[i].eAbility1Type = lData.mAbility1Type;
                    vHeroJobList[i].eAbility2Type = lData.mAbility2Type;
                    vHeroJobList[i].fAbility1Value = lData.mAbility1Value + vHeroJobList[i].nReinforce * lData.mAbility1Acc;
                    vHeroJobList[i].fAbility2Value = lData.mAbility2Value + vHeroJobList[i].nReinforce * lData.mAbility2Acc;
                    break;
                }
                HDStruct.HeroJobLocalData lData2 = mHeroJobData.GetData(i);
                vHeroJobList[i].eAbility1Type = lData2.mAbility1Type;
                vHeroJobList[i].eAbility2Type = lData2.mAbility2Type;
                vHeroJobList[i].fAbility1Value = lData2.mAbility1Value + vHeroJobList[i].nReinforce * lData2.mAbility1Acc;
                vHeroJobList[i].fAbility2Value = lData2.mAbility2Value + vHeroJobList[i].nReinforce * lData2.mAbility2Acc;
            }
        }
    }
	/// <summary>
	/// Recomputes each hero's attack from the village hero table. Hero i reads dungeon type i/5 and
	/// slot i%5, so hero 7 reads type 1, slot 2. Attack is the table value times nLevel, so a
	/// level-0 hero gets 0.
	/// </summary>
	public void HeroAbilityRefresh()
	{
		for ( int i = 0; i < vHeroList.Count; i ++ )
		{
			HDStruct.VillageHeroInfo info = mVillageHeroData.GetData( (HDDefine.DungeonType)(i/5), i%5 );
			vHeroList[i].nAttackValue = info.nAttackValue * vHeroList[i].nLevel;
		}
	}
	/// <summary>
	/// Recomputes job stats from mHeroJobData. With All set, index is ignored: every job linked to
	/// some hero gets bIsUse, its cost and its abilities, and jobs with no hero are left untouched.
	/// No branch ever sets bIsUse back to false. Without All, only job index is recomputed and
	/// bIsUse is not touched.
	/// </summary>
	public void JobAbilityRefresh(int index, bool All = false )
	{
		if ( All == true )
		{
			for ( int i = 0; i < vHeroJobList.Count; i ++ )
			{
				for ( int j = 0; j < vHeroList.Count; j ++ )
				{
					if ( vHeroList[j].nUseJobIndex == i )
					{
						HDStruct.HeroJobLocalData lData = mHeroJobData.GetData(i);
						vHeroJobList[i].bIsUse = true;
						vHeroJobList[i].nReinforceCost = lData.mReinforceCost + vHeroJobList[i].nReinforce * lData.mReinforceCostAcc;
						vHeroJobList[i].eAbility1Type = lData.mAbility1Type;
						vHeroJobList[i].eAbility2Type = lData.mAbility2Type;
						vHeroJobList[i].fAbility1Value = lData.mAbility1Value + vHeroJobList[i].nReinforce * lData.mAbility1Acc;
						vHeroJobList[i].fAbility2Value = lData.mAbility2Value + vHeroJobList[i].nReinforce * lData.mAbility2Acc;
						break;
					}
				}
			}
		}
		else
		{
			HDStruct.HeroJobLocalData lData = mHeroJobData.GetData(index);
			vHeroJobList[index].nReinforceCost = lData.mReinforceCost + vHeroJobList[index].nReinforce * lData.mReinforceCostAcc;
			vHeroJobList[index].eAbility1Type = lData.mAbility1Type;
			vHeroJobList[index].eAbility2Type = lData.mAbility2Type;
			vHeroJobList[index].fAbility1Value = lData.mAbility1Value + vHeroJobList[index].nReinforce * lData.mAbility1Acc;
			vHeroJobList[index].fAbility2Value = lData.mAbility2Value + vHeroJobList[index].nReinforce * lData.mAbility2Acc;
		}
	}
	/// <summary>
	/// Opens a job if sCash covers its open cost, and a cost equal to the balance is accepted. On
	/// success, the cash is spent first, and then the job is marked opened and its cost and
	/// abilities are derived from its current reinforce level. On failure it returns false and
	/// changes nothing.
	/// </summary>
	public bool BuyHeroJob( int index )
	{
		HDStruct.HeroJobLocalData lData = mHeroJobData.GetData(index);
		if ( lData.mOpenCost <= sCash.Value )
		{
			useCash( mHeroJobData.GetData(index).mOpenCost );
			vHeroJobList[index].bIsOpened = true;
			vHeroJobList[index].nReinforceCost = lData.mReinforceCost + vHeroJobList[index].nReinforce * lData.mReinforceCostAcc;
			vHeroJobList[index].eAbility1Type = lData.mAbility1Type;
			vHeroJobList[index].eAbility2Type = lData.mAbility2Type;
			vHeroJobList[index].fAbility1Value = lData.mAbility1Value + vHeroJobList[index].nReinforce * lData.mAbility1Acc;
			vHeroJobList[index].fAbility2Value = lData.mAbility2Value + vHeroJobList[index].nReinforce * lData.mAbility2Acc;
			return true;
		}
		return false;
	}
	/// <summary>
	/// No cost is charged and no upper limit is checked here. The single-job refresh then
	/// recomputes the cost and abilities for the new level.
	/// </summary>
	public void HeroJobReinforceUpgrade( int index )
	{
		vHeroJobList[index].nReinforce ++;
		JobAbilityRefresh(index);
	}
	/// <summary>
	/// Returns a job's bonus for one ability type, or 0. If both ability slots have the requested
	/// type, their values are added: 0.1 and 0.2 give 0.3. Otherwise the first matching slot wins,
	/// and if neither matches the result is 0. Both switch cases apply this same rule.
	/// </summary>
	public float GetJobAbilityValue(int heroIndex, HDDefine.HeroJobAbilityType aType, HDDefine.DungeonType dType)
	{
		// For these five dungeon types, the job is found through the hero's nUseJobIndex, and an
		// unopened job yields 0.
		if (dType == HDDefine.DungeonType.NormalDungeon1 || dType == HDDefine.DungeonType.NormalDungeon2
            || dType == HDDefine.DungeonType.NormalDungeon3 || dType == HDDefine.DungeonType.RebirthDungeon
            || dType == HDDefine.DungeonType.MagicDungeon)
		{
			int index = vHeroList[heroIndex].nUseJobIndex;
			if ( vHeroJobList[ index ].bIsOpened == false )
				return 0;
			switch (aType)
			{
			case HDDefine.HeroJobAbilityType.AttackSpeedFixed:
				if (vHeroJobList[index].eAbility1Type == vHeroJobList[index].eAbility2Type && vHeroJobList[index].eAbility1Type == aType)
					return vHeroJobList[index].fAbility1Value + vHeroJobList[index].fAbility2Value;
				if (aType == vHeroJobList[index].eAbility1Type)
					return vHeroJobList[index].fAbility1Value;
				if (aType == vHeroJobList[index].eAbility2Type)
					return vHeroJobList[index].fAbility2Value;
				break;
			default:
				if (vHeroJobList[index].eAbility1Type == vHeroJobList[index].eAbility2Type && vHeroJobList[index].eAbility1Type == aType)
					return vHeroJobList[index].fAbility1Value + vHeroJobList[index].fAbility2Value;
				if (aType == vHeroJobList[index].eAbility1Type)
					return vHeroJobList[index].fAbility1Value;
				if (aType == vHeroJobList[index].eAbility2Type)
					return vHeroJobList[index].fAbility2Value;
				break;
			}
			return 0;
		}
		else
		{
            // For all other dungeon types, heroIndex itself is used as the job index, and the
            // values 0 and -1 return 0 before the list is indexed.
            if ( heroIndex == 0 )
                return 0;
			if ( heroIndex == -1)
				return 0;
			if ( vHeroJobList[ heroIndex ].bIsOpened == false )
				return 0;
			switch ( aType )
			{
			case HDDefine.HeroJobAbilityType.AttackSpeedFixed:
				if ( vHeroJobList[ heroIndex ].eAbility1Type == vHeroJobList[ heroIndex ].eAbility2Type && vHeroJobList[ heroIndex ].eAbility1Type == aType )
					return vHeroJobList[ heroIndex ].fAbility1Value + vHeroJobList[ heroIndex ].fAbility2Value;
				if ( aType == vHeroJobList[ heroIndex ].eAbility1Type )
					return vHeroJobList[ heroIndex ].fAbility1Value;
				if ( aType == vHeroJobList[ heroIndex ].eAbility2Type )
					return vHeroJobList[ heroIndex ].fAbility2Value;
				break;
			default:
				if ( vHeroJobList[ heroIndex ].eAbility1Type == vHeroJobList[ heroIndex ].eAbility2Type && vHeroJobList[ heroIndex ].eAbility1Type == aType )
					return vHeroJobList[ heroIndex ].fAbility1Value + vHeroJobList[ heroIndex ].fAbility2Value;
				if ( aType == vHeroJobList[ heroIndex ].eAbility1Type )
					return vHeroJobList[ heroIndex ].fAbility1Value;
				if ( aType == vHeroJobList[ heroIndex ].eAbility2Type )
					return vHeroJobList[ heroIndex ].fAbility2Value;
				break;
			}
			return 0;
		}
	}
	/// <summary>
	/// Previews a job ability level steps above its current reinforce. An order of 0 selects
	/// ability 1, and any other order selects ability 2. With base 5, acc 1.5, reinforce 2 and
	/// level 1, the result is 5 + 3 * 1.5 = 9.5.
	/// </summary>
	public float GetUIJobAbilityValue(int index, int order, int level = 0 )
	{
		HDStruct.HeroJobLocalData lData = mHeroJobData.GetData(index);
		if ( order == 0 )
			return lData.mAbility1Value + (vHeroJobList[index].nReinforce + level) * lData.mAbility1Acc;
		return lData.mAbility2Value + (vHeroJobList[index].nReinforce + level) * lData.mAbility2Acc;


	}
	/// <summary>
	/// Same formula as GetUIJobAbilityValue, except that PackageHeroJobReinforce replaces the job's
	/// own reinforce level.
	/// </summary>
	public float GetPackageUIJobAbilityValue(int index, int order)
	{
		HDStruct.HeroJobLocalData lData = mHeroJobData.GetData(index);
		if (order == 0)
			return lData.mAbility1Value + PackageHeroJobReinforce * lData.mAbility1Acc;
		else
			return lData.mAbility2Value + PackageHeroJobReinforce * lData.mAbility2Acc;
	}
	/// <summary>
	/// Computes the reinforce cost from the table at the current level rather than reading the
	/// stored nReinforceCost, so it is correct even before any refresh.
	/// </summary>
	public int GetUIJobReinforceValue(int index)
	{
		HDStruct.HeroJobLocalData lData = mHeroJobData.GetData(index);
		return lData.mReinforceCost + vHeroJobList[index].nReinforce * lData.mReinforceCostAcc;
	}
	/// <summary>
	/// Looks up the job record through the hero's nUseJobIndex.
	/// </summary>
	public HDStruct.HeroJobInfo GetHeroJobInfo( int index)
	{
		return vHeroJobList[vHeroList[index].nUseJobIndex];
	}
	/// <summary>
	/// Moves a hero to another job while keeping both links consistent. The old job's nUseHeroIndex
	/// must be cleared to -1 before nUseJobIndex is overwritten, because the old index is read
	/// through the hero. If jobIndex is the current job, it is cleared and then set back to
	/// heroIndex. The full refresh marks the new job in use, and the old job's bIsUse is not reset.
	/// </summary>
	public void UseHeroJob( int heroIndex, int jobIndex )
	{
		vHeroJobList[ vHeroList[heroIndex].nUseJobIndex ].nUseHeroIndex = -1;
		vHeroList[heroIndex].nUseJobIndex = jobIndex;
		vHeroJobList[ vHeroList[heroIndex].nUseJobIndex ].nUseHeroIndex = heroIndex;
		JobAbilityRefresh(0, true);
	}
	/// <summary>
	/// Builds a sprite name from the hero's job. Job 0 uses the hero number: hero 2 gives "3". Jobs
	/// 1 to 23 give 21 + (nHeroSpriteIndex - 1) * 5 + reinforce + level, so sprite index 2,
	/// reinforce 1 and level 0 give "27". Jobs from 24 upward give 116 + nHeroSpriteIndex, with no
	/// reinforce term.
	/// </summary>
	public string GetHeroJobSpriteName(int heroindex, int level = 0)
	{
		if (vHeroList[heroindex].nUseJobIndex == 0)
		{
            return (heroindex + 1).ToString();
		}
        else if ( vHeroList[heroindex].nUseJobIndex < 24)
		{
            int index = mHeroJobData.GetData(vHeroList[heroindex].nUseJobIndex).nHeroSpriteIndex - 1;
            return (21 + index * 5 + vHeroJobList[vHeroList[heroindex].nUseJobIndex].nReinforce + level).ToString();
		}
        else
        {
            int index = mHeroJobData.GetData(vHeroList[heroindex].nUseJobIndex).nHeroSpriteIndex;
            return (116 + index).ToString();
        }
	}
	/// <summary>
	/// Same naming as GetHeroJobSpriteName, but it takes the job index and reinforce directly, with
	/// no hero list lookup. Index 0 gives "1" and index -1 gives "0".
	/// </summary>
	public string GetRankHeroJobSpriteName( int UseJobIndex, int Reinforce)
    {
        if ( UseJobIndex == 0 || UseJobIndex == -1)
        {
            return (UseJobIndex + 1).ToString();
        }
        else if ( UseJobIndex < 24)
        {
            int index = mHeroJobData.GetData(UseJobIndex).nHeroSpriteIndex - 1;
            return (21 + index * 5 + Reinforce).ToString();
        }
        else
        {
            int index = mHeroJobData.GetData(UseJobIndex).nHeroSpriteIndex;
            return (116 + index).ToString();
        }
    }
    /// <summary>
    /// Grades 0 to 4 map to star1 to star5, and any other value falls back to star1.
    /// </summary>
    public string GetRankHeroJobGradeSpriteName( int grade )
    {
        switch ( grade )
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
        return "star1";
    }
	/// <summary>
	/// Job 0 is always star1. Otherwise the grade is the job's reinforce plus level, mapped as in
	/// GetRankHeroJobGradeSpriteName: reinforce 2 and level 1 give star4, and sums outside 0 to 4
	/// give star1.
	/// </summary>
	public string GetHeroJobGradeSpriteName(int heroIndex, int level = 0)
	{
        if ( vHeroList[heroIndex].nUseJobIndex == 0 )
        {
            return "star1";
        }
		switch ( vHeroJobList[vHeroList[heroIndex].nUseJobIndex].nReinforce + level )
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
		return "star1";
	}
	public int GetOpenHeroJobCount()
	{
        int Count = 0;
        // The loop starts at 1, so job 0 is never counted as opened.
        for ( int i = 1; i < vHeroJobList.Count; i ++ )
        {
            if ( vHeroJobList[i].bIsOpened )
                Count ++;
        }
        return Count;
	}

	/// <summary>
	/// Puts every dungeon back to level 1, with party experience at 0, party level 1 and the first
	/// max-experience value, and then resets its scene object. The loop covers every value below
	/// DungeonType.Count, so both dictionaries need an entry for each of those types.
	/// </summary>
	public void Rebirth()
	{
		for( int i = 0; i < (int)HDDefine.DungeonType.Count; i ++ )
		{
			vDungeonDataList[(HDDefine.DungeonType)i].sDungeonLevel.Value = 1;
			vDungeonDataList[(HDDefine.DungeonType)i].mPartyExp = 0;
			vDungeonDataList[(HDDefine.DungeonType)i].mPartyMaxExp = Common.PartyExpFirstValue;
			vDungeonDataList[(HDDefine.DungeonType)i].mPartyLevel.Value = 1; 
			mDungeonObjectList[ (HDDefine.DungeonType)i ].DungeonReset();
		}
	}
	/// <summary>
	/// sGrade is stored one higher than the Grade enum value, so enum value 0 matches items whose
	/// sGrade is 1. Each call logs the count.
	/// </summary>
	public int GetWeaponCountFormGrade( HDDefine.Grade grade)
	{
		int Num = 0;
		for ( int i = 0; i < vItemList.Count; i ++ )
		{
			if ( vItemList[i].stat.sGrade.Value == (int)grade + 1)
				Num ++;
		}
        Debug.Log("7Grade : " + Num);
		return Num;
	}
    /// <summary>
    /// Builds a weighted pool in which index i appears list[i] times, so {3, 1} gives [0, 0, 0, 1]
    /// and index 1 has a 1 in 4 chance. It draws again while the pick equals the last tier stored
    /// for this grade. A new pick is stored and returned. After 51 draws that all repeat, it
    /// returns the repeated tier and leaves the stored value as it was.
    /// </summary>
    public int GetGambleRandomTier( HDDefine.Grade grade, int[] list)
    {
        vGambleList.Clear();
        for ( int i = 0; i < list.Length; i ++ )
        {
            for ( int j = 0; j < list[i]; j ++ )
            {
                vGambleList.Add(i);
            }
        }
		
		int Key = 0;
		int count = 0;
        while ( true )
		{
			Key = UnityEngine.Random.Range(0, vGambleList.Count);
			if ( sGradeTierBackup[(int)grade].Value != vGambleList[Key] )
			{
				sGradeTierBackup[(int)grade].Value = vGambleList[Key];
				break;
			}
			
			// The check runs before the increment, so it breaks when count was 50, which is the
			// 51st repeated draw.
			if ( count ++ >= 50 )
				break;
		}
        return vGambleList[Key];
    }
    /// <summary>
    /// Weighted pick with the same pool as GetGambleRandomTier. An empty or all-zero list returns 0.
    /// Random.Range(0, 0) returns 0, so drawing the key before the empty check does not index the
    /// pool.
    /// </summary>
    public int GetGambleIndex( int[] list)
    {
        // vGambleList is shared with GetGambleRandomTier and is rebuilt on each call, so neither
        // method depends on what the other left in it.
        vGambleList.Clear();
        for ( int i = 0; i < list.Length; i ++ )
        {
            for ( int j = 0; j < list[i]; j ++ )
            {
                vGambleList.Add(i);
            }
        }
        int Key = UnityEngine.Random.Range(0, vGambleList.Count);
        if ( vGambleList.Count == 0 )
        {
            return 0;
        }
        return vGambleList[Key];
    }
	/// <summary>
	/// Passes the request straight to the drop table for this dungeon type and floor.
	/// </summary>
	public int[] GetItemDropPercentFromFloor(HDDefine.DungeonType dType, int floor)
	{
		return mDungeonDropPerData.GetDungeonDropPer(dType, floor);
	}
	/// <summary>
	/// Shows the guide mission at sGuideMissionOrder, or the finished state once the order reaches
	/// the mission count. Progress counts are pushed before the labels are filled, and the labels
	/// read sGuideMissionNowValue after those calls. The reward icon, the reward amount, the
	/// new-marker and the claim-button tint are then set from the mission's reward and condition.
	/// </summary>
	public void GuideMissionRefresh()
	{
		if ( mGuideMissionData.GetCount() > sGuideMissionOrder.Value )
		{
			HDStruct.GuideData gData = mGuideMissionData.GetData(sGuideMissionOrder.Value);
			if ( gData.eMissionType == HDDefine.GuideMissionType.ItemRepair )
			{
				AddGuideCount(HDDefine.GuideMissionType.ItemRepair, 0);
			}
			// For any building-level mission in this enum range, all seven building counts are
			// pushed, each as mLevel + 1, whichever one is current. The range check depends on the
			// order of the GuideMissionType values.
			if ( gData.eMissionType >= HDDefine.GuideMissionType.HeroHouseLv && gData.eMissionType <= HDDefine.GuideMissionType.LengedForgeLv ) {
				instance.AddGuideCount(HDDefine.GuideMissionType.HeroHouseLv, vVillageDataList [ HDDefine.BuildingType.HeroHouse ].mLevel + 1);
				instance.AddGuideCount(HDDefine.GuideMissionType.AttributeHouseLv, vVillageDataList [ HDDefine.BuildingType.AttributeLab ].mLevel + 1);
				instance.AddGuideCount(HDDefine.GuideMissionType.RebirthHouseLv, vVillageDataList [ HDDefine.BuildingType.RebirthLab ].mLevel + 1);
				instance.AddGuideCount(HDDefine.GuideMissionType.ForgeHouseLv, vVillageDataList [ HDDefine.BuildingType.ForgeHouse ].mLevel + 1);
				instance.AddGuideCount(HDDefine.GuideMissionType.SpiritHouseLv, vVillageDataList [ HDDefine.BuildingType.SpiritHouse ].mLevel + 1);
				instance.AddGuideCount(HDDefine.GuideMissionType.MarketLv, vVillageDataList [ HDDefine.BuildingType.Market ].mLevel + 1);
				instance.AddGuideCount(HDDefine.GuideMissionType.LengedForgeLv, vVillageDataList [ HDDefine.BuildingType.LegendLab ].mLevel + 1);
			}
			if ( gData.eMissionType == HDDefine.GuideMissionType.AchievementGet )
				AddGuideCount( HDDefine.GuideMissionType.AchievementGet, GetAchievementCount.Value );
			else if ( gData.eMissionType == HDDefine.GuideMissionType.StageClear )
				AddGuideCount( HDDefine.GuideMissionType.StageClear, vDungeonDataList[ HDDefine.DungeonType.NormalDungeon1 ].sDungeonBestLevel.Value );

			// Likewise, every building's upgrade total from GetBuildingAbilityUpgradeCount is
			// pushed for any upgrade mission in this range.
			if ( gData.eMissionType >= HDDefine.GuideMissionType.HeroHouseUpgrade && gData.eMissionType <= HDDefine.GuideMissionType.LengedForgeUpgrade)
			{
				AddGuideCount(HDDefine.GuideMissionType.HeroHouseUpgrade, GetBuildingAbilityUpgradeCount( HDDefine.BuildingType.HeroHouse ));
				AddGuideCount(HDDefine.GuideMissionType.AttributeHouseUpgrade, GetBuildingAbilityUpgradeCount( HDDefine.BuildingType.AttributeLab ));
				AddGuideCount(HDDefine.GuideMissionType.RebirthHouseUpgrade, GetBuildingAbilityUpgradeCount( HDDefine.BuildingType.RebirthLab ));
				AddGuideCount(HDDefine.GuideMissionType.ForgeHouseUpgrade, GetBuildingAbilityUpgradeCount( HDDefine.BuildingType.ForgeHouse ));
				AddGuideCount(HDDefine.GuideMissionType.SpiritHouseUpgrade, GetBuildingAbilityUpgradeCount( HDDefine.BuildingType.SpiritHouse ));
				AddGuideCount(HDDefine.GuideMissionType.MarketUpgrade, GetBuildingAbilityUpgradeCount( HDDefine.BuildingType.Market ));
				AddGuideCount(HDDefine.GuideMissionType.LengedForgeUpgrade, GetBuildingAbilityUpgradeCount( HDDefine.BuildingType.LegendLab ));
			}
			GM.GuideTitleLabel.SetText( new string[] { sGuideMissionNowValue.Value.ToString(), gData.nRewardCondition.ToString() } );
			GM.GuideCommentLabel.ForceText(string.Format(HDTextLanguage.TextManager.instance.GetText(gData.strGuideComment), gData.nRewardCondition));

			// All reward icons are hidden first so that only the one chosen below stays visible. A
			// reward type with no case here leaves every icon hidden.
			for ( int i = 0; i < GM.GuideRewardSprites.Length; i ++ )
			{
				GM.GuideRewardSprites[i].SetActive(false);
			}
			switch ( gData.eRewardType )
			{
			case HDDefine.RewardType.Gold:
				GM.GuideRewardSprites[ 0 ].SetActive( true );
				break;
			case HDDefine.RewardType.Cash:
				GM.GuideRewardSprites[ 1 ].SetActive( true );
				break;
			case HDDefine.RewardType.FireAttributeStone:
				GM.GuideRewardSprites[ 2 ].SetActive( true );
				break;
			case HDDefine.RewardType.WaterAttributeStone:
				GM.GuideRewardSprites[ 3 ].SetActive( true );
				break;
			case HDDefine.RewardType.ThunderAttributeStone:
				GM.GuideRewardSprites[ 4 ].SetActive( true );
				break;
			case HDDefine.RewardType.EarthAttributeStone:
				GM.GuideRewardSprites[ 5 ].SetActive( true );
				break;
			case HDDefine.RewardType.DarkAttributeStone:
				GM.GuideRewardSprites[ 6 ].SetActive( true );
				break;
			case HDDefine.RewardType.LightAttributeStone:
				GM.GuideRewardSprites[ 7 ].SetActive( true );
				break;
			case HDDefine.RewardType.NeutralAttributeStone:
				GM.GuideRewardSprites[ 8 ].SetActive( true );
				break;
			// The four ticket types in each group share a single icon slot.
			case HDDefine.RewardType.NormalGambleTicket:
			case HDDefine.RewardType.Define1Ticket:
			case HDDefine.RewardType.Define2Ticket:
			case HDDefine.RewardType.Define3Ticket:
				GM.GuideRewardSprites[ 9 ].SetActive( true );
				break;
			case HDDefine.RewardType.BestGambleTicket:
			case HDDefine.RewardType.Define4Ticket:
			case HDDefine.RewardType.Define5Ticket:
			case HDDefine.RewardType.Define6Ticket:
				GM.GuideRewardSprites[ 10 ].SetActive( true );
				break;
			}
			GM.GuideRewardValue.ForceText(string.Format(Common.numberFormat, gData.nRewardValue));
			// The new-marker needs the condition to be met and GuideMissionHideFlag to be set.
			GM.GuideNewSprite.SetActive( gData.nRewardCondition <= sGuideMissionNowValue.Value && GM.GuideMissionHideFlag );
			// The claim button is shown at full white once the condition is met, and at 0.3 grey
			// otherwise. The default, hover and pressed colours are all set to that same tint so
			// that interaction does not change it.
			if ( gData.nRewardCondition <= sGuideMissionNowValue.Value )
			{
				GM.GuideGetButtonSprite.color = new Color( 1.0f, 1.0f , 1.0f );
				GM.GuideGetButton.defaultColor = GM.GuideGetButtonSprite.color;
				GM.GuideGetButton.hover = GM.GuideGetButtonSprite.color;
				GM.GuideGetButton.pressed = GM.GuideGetButtonSprite.color;

			}
			else
			{
				GM.GuideGetButtonSprite.color = new Color( 0.3f, 0.3f , 0.3f );
				GM.GuideGetButton.defaultColor = GM.GuideGetButtonSprite.color;
				GM.GuideGetButton.hover = GM.GuideGetButtonSprite.color;
				GM.GuideGetButton.pressed = GM.GuideGetButtonSprite.color;
			}
		}
		else
		{
			// All guide missions are done, so both labels get a fixed text and the guide UI is
			// hidden.
			GM.GuideTitleLabel.ForceText("완료");
			GM.GuideCommentLabel.ForceText("완료");
			GM.GuideUIObject.SetActive(false);
		}
	}
}
