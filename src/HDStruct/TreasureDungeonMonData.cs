namespace HDStruct
{
    public class TreasureDungeonMonData
    {
        public MiniMax MonsterIndex;
        public int nMonsterLevel;
        public bool bisBoss;
        public int nLimitTime;
        public int nInability;
        public long nMinDPS;
        public long nMidDPS;
        public long nMaxDPS;
    }
}
