namespace HDDefine
{
    public enum BuffType
    {
        AttUp,
        PartyExpAcc,
        GoldBuff,
        MonsterBoss,
        DoubleItem,
        MagicPowderIncrease,
        Count,

        GoldAcc = GoldBuff,

        // Names of the six slots in old save files.
        ADHammer = 0,
        GoldSword,
        ADGoldSword,
        AutoRepair,
        Attribute,
        ADAttribute,
    }
}
