namespace HDStruct
{
    public class VillageAbilityInfo
    {
        public int mIndex;
        public HDDefine.VillageAbilityType mAbilityType;
        public int mLevel;
        public float mValue;
        public int mCost;
    }
}
