public class VillageInfoData
{
    public long mExp;
    public long mLevelPerExp;
    public float mBuildCompleteTime;
    public float mLevelPerBuildCompleteTime;
}
