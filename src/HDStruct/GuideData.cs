namespace HDStruct
{
    public class GuideData
    {
        public HDDefine.GuideMissionType eMissionType;
        public int nRewardCondition;
        public HDDefine.RewardType eRewardType;
        public int nRewardValue;
        public string strGuideComment;
    }
}
