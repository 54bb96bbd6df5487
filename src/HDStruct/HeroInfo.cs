namespace HDStruct
{
    public class HeroInfo
    {
        public int nIndex;
        public int nLevel;
        public int nReinforce;
        public int nAttackValue;
        public int nUseJobIndex;
    }
}
