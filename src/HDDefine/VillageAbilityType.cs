namespace HDDefine
{
    /// <summary>
    /// The same order as GuideMissionType's house runs and the start of TotalBuildingType.
    /// </summary>
    public enum BuildingType
    {
        HeroHouse,
        AttributeLab,
        RebirthLab,
        ForgeHouse,
        SpiritHouse,
        Market,
        LegendLab,
    }

    // Starts with the BuildingType values.
    public enum TotalBuildingType
    {
        HeroHouse,
    }

    // 51 abilities. The gold, party exp and weapon exp groups follow DungeonType order
    // (15, 27 and 32 + dungeon type); the attribute groups follow AttributeType order.
    public enum VillageAbilityType
    {
        RebirthReinforce,

        /// <summary>
        /// Star1 to Star7 are 1 to 7, so each value equals its star count.
        /// </summary>
        Star1WeaponAttUp,
        Star2WeaponAttUp,
        Star3WeaponAttUp,
        Star4WeaponAttUp,
        Star5WeaponAttUp,
        Star6WeaponAttUp,
        Star7WeaponAttUp,

        /// <summary>
        /// 8 + AttributeType, from Fire 8 to Neutral 14.
        /// </summary>
        FireDungeonUp,
        WaterDungeonUp,
        ThunderDungeonUp,
        EarthDungeonUp,
        DarkDungeonUp,
        LightDungeonUp,
        NeurtalDungeonUp,

        Normal1DungeonGoldUp,
        Normal2DungeonGoldUp,
        Normal3DungeonGoldUp,
        RebirthDungeonGoldUp,
        MagicDungeonGoldUp,

        /// <summary>
        /// 20 + AttributeType, from Fire 20 to Neutral 26.
        /// </summary>
        FireAttributeUp,
        WaterAttributeUp,
        ThunderAttributeUp,
        EarthAttributeUp,
        DarkAttributeUp,
        LightAttributeUp,
        NeutralAttributeUp,

        NormalDungeon1PartyExpUp,
        NormalDungeon2PartyExpUp,
        NormalDungeon3PartyExpUp,
        RebirthDungeonPartyExpUp,
        MagicDungeonPartyExpUp,

        NormalDungeon1WeaponExpUp,
        NormalDungeon2WeaponExpUp,
        NormalDungeon3WeaponExpUp,
        RebirthDungeonWeaponExpUp,
        MagicDungeonWeaponExpUp,

        /// <summary>
        /// 37 + AttributeType, from 37 to 43.
        /// </summary>
        FireAttributeSellCostUp,
        WaterAttributeSellCostUp,
        ThunderAttributeSellCostUp,
        EarthAttributeSellCostUp,
        DarkAttributeSellCostUp,
        LightAttributeSellCostUp,
        NeutralAttributeSellCostUp,

        /// <summary>
        /// Star sell runs from 44 to 50, so the value is 43 + star count.
        /// </summary>
        Star1SellCostUp,
        Star2SellCostUp,
        Star3SellCostUp,
        Star4SellCostUp,
        Star5SellCostUp,
        Star6SellCostUp,
        Star7SellCostUp,

        /// <summary>
        /// These aliases share 1 and 20 with the members above, so a switch can hold only one of
        /// each pair.
        /// </summary>
        HeroInventoryAttackUp = Star1WeaponAttUp,
        FireAttackUp = FireAttributeUp,
    }
}
