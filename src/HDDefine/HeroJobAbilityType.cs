namespace HDDefine
{
    public enum HeroJobAbilityType
    {
        AttackUp,
        MaxAttackUp,
        CriticalUp,
        /// <summary>
        /// CriticalPercentUp is 3, so Fire attack up is 4 and Neutral attack up is 10.
        /// </summary>
        CriticalPercentUp,
        // 4 to 10: attack up for one attribute, 4 + AttributeType.
        AttackSpeedUp = 11,
        AttackSpeedFixed,
        ExpUp,
        PartyExpUp,
        GoldUp,
        MonsterDefDecrease,
        BossDefDecrease,
        BossDamageUp,
        DurabilityIgnore,
        DexIgnore,
        WeeklyDungeonAttackUp,
        GoldDungeonAttackUp,
        TreasureDungeonAttackUp,
        WorldDungeonAttackUp,
    }

    // Eleven decks, 0 to 10.
    public enum DeckType
    {
    }
}
