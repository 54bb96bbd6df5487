namespace HDStruct
{
    public class PackageConditionProduct
    {
        public int nIndex;
        public HDDefine.PackageConditionType eConditionType;
        public int nConditionValue;
        public HDDefine.RewardType eRewardType;
        public int nRewardCount;
    }
}
