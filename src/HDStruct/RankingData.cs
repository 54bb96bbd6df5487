namespace HDStruct
{
    public class RankingData
    {
        public SecValueInt32 nFloor;
        public SecValueInt32 nPartyLevel;
        public int nPrevRanking;
        public int nNowRanking;
        public UniversalObject[] vUOs;
        public HeroInfo[] vHeroInfo;
    }
}
