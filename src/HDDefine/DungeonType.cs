namespace HDDefine
{
    public enum DungeonType
    {
        /// <summary>
        /// None is -1, so NormalDungeon1 is 0, which GameScript uses as a count and a grid cell.
        /// </summary>
        None = -1,
        NormalDungeon1,
        NormalDungeon2,
        NormalDungeon3,
        RebirthDungeon,
        MagicDungeon,
        GoldDungeon,
        FireDungeon,
        WaterDungeon,
        ThunderDungeon,
        EarthDungeon,
        DarkDungeon,
        LightDungeon,
        NoneDungeon,
        TreasureDungeon,
        WorldDungeon,
        DragonRaid,

        // Bounds and group starts, sharing the values above.
        Count = GoldDungeon,
        NormalDungeon4 = GoldDungeon,
        UniqueDungeon = GoldDungeon,
        SpecialDungeon1 = GoldDungeon,
        WorldMap = GoldDungeon,
        TreasureMap = TreasureDungeon,
        DragonRaidDungeon = DragonRaid,
    }

    public static class DungeonAType
    {
        /// <summary>
        /// Shares the value 5 with GoldDungeon.
        /// </summary>
        public const DungeonType Diablo = DungeonType.GoldDungeon;
    }

    /// <summary>
    /// GameScript keeps a recharge timer for each of these except NormalDungeon.
    /// </summary>
    public enum SelectDungeonType
    {
        NormalDungeon,
        SpecialDungeon,
        GoldDungeon,
        TreasureDungeon,
        WorldDungeon,
    }

    public enum DungeonState
    {
        None,
        Lock,
        Waiting,
        Playing,
        MonsterDeadCeremony,
    }
}
