public class AchievementLocalData
{
    public int nRewardCondition;
    public HDDefine.RewardType eRewardType;
    public int nRewardValue;
}
