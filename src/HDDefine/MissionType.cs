namespace HDDefine
{
    /// <summary>
    /// Two runs follow BuildingType order: house levels from 6, HeroHouseLv, and upgrades from 13.
    /// </summary>
    public enum GuideMissionType
    {
        MonsterKill,
        BossMonsterKill,
        StageClear,
        ItemCombination,
        ItemRepair,
        AchievementGet,

        HeroHouseLv,
        AttributeHouseLv,
        RebirthHouseLv,
        ForgeHouseLv,
        SpiritHouseLv,
        MarketLv,
        LengedForgeLv,

        HeroHouseUpgrade,
        AttributeHouseUpgrade,
        RebirthHouseUpgrade,
        ForgeHouseUpgrade,
        SpiritHouseUpgrade,
        MarketUpgrade,
        LengedForgeUpgrade,
    }

    public enum DailyMissionType
    {
        MonsterKill,
        BossMonsterKill,
        NormalDungeon,
        Mix,
    }

    public enum AchievementType
    {
        MonsterKill,
        ItemGet,
        ItemCombination,
        Rebirth,
        VillagePoint,
        /// <summary>
        /// Count is 5, the number of achievement types, so new types go before it.
        /// </summary>
        Count,
    }
}
