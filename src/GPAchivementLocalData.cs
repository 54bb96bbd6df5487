/// <summary>
/// Describes one achievement: type, condition value, ID, and whether it is complete.
/// </summary>
public class GPAchivementLocalData
{
    public HDDefine.AchievementType eAchievementType;
    public int nCondition;
    public string strAchievementID;
    public bool bCompleteFlag;
}
