namespace HDStruct
{
    public class DragonRaidMonData
    {
        public int nMonsterLevel;
        public int nLimitTime;
    }
}
