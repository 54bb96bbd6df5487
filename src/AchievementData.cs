using System.Collections.Generic;
using HDDefine;

/// <summary>
/// The steps of each achievement, in AchievementType order.
/// </summary>
public class AchievementData : LocalData<List<AchievementLocalData>>
{
    public int GetAchievementCount(AchievementType type)
    {
        return vList[(int)type].Count;
    }

    public AchievementLocalData GetData(AchievementType type, int order)
    {
        return vList[(int)type][order];
    }
}
