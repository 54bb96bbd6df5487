namespace HDStruct
{
    public class WeaponUseInfo
    {
        public int nGroupIndex;
        public int nGetCount;
        public int nSellCount;
        public int nReinforceCount;
    }
}
