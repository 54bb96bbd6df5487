namespace HDStruct
{
    public class AchievementInfo
    {
        public int nOrder;
        public int nNowCompleteCount;
    }
}
