namespace HDStruct
{
    public class VillageHeroInfo
    {
        public int nAttackValue;
        public int nOpenVillagePoint;
    }
}
