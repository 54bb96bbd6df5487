namespace HDStruct
{
    public class VillageInfo
    {
        public int mIndex;
        public HDDefine.BuildingType mBuildingType;
        public int mLevel;
        public long mExp;
        public long mNowExp;
        public float mBuildTime;
        public float mBuildNowTime;
        public bool BuildingFlag;
    }
}
