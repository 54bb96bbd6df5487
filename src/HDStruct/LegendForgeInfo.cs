namespace HDStruct
{
    public class LegendForgeInfo
    {
        public int nWeaponIndex;
        public int nGetCount;
        public int nReinforce;
    }
}
