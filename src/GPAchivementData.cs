using System.Collections.Generic;
using HDDefine;

/// <summary>
/// Google Play achievements, each reached once its achievement count gets to nCondition.
/// </summary>
public class GPAchivementData : LocalData<GPAchivementLocalData>
{
    public List<GPAchivementLocalData> GetData()
    {
        return vList;
    }

    /// <summary>
    /// The id of an achievement that this count reaches for the first time, marked complete; empty
    /// when there is none.
    /// </summary>
    public string isCompleteAchiev(AchievementType type, int count)
    {
        for (int i = 0; i < vList.Count; i++)
        {
            if (vList[i].eAchievementType == type && !vList[i].bCompleteFlag && count >= vList[i].nCondition)
            {
                vList[i].bCompleteFlag = true;
                return vList[i].strAchievementID;
            }
        }
        return string.Empty;
    }
}
