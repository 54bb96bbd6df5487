namespace HDStruct
{
    public class WorldDungeonMonData
    {
        public MiniMax MonsterIndex;
        public int nMonsterLevel;
        public bool bisBoss;
        public int nLimitTime;
        public long nMinDPS;
        public long nMidDPS;
        public long nMaxDPS;
    }
}
