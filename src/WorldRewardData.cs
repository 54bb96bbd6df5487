using System.Collections.Generic;
using HDDefine;
using LitJson;

/// <summary>
/// Per difficulty, the star rewards of each world.
/// </summary>
public class WorldRewardData : LocalData<List<JsonData>>
{
    public int GetDifficultyCount()
    {
        return vList.Count;
    }

    public int GetWorldCount(WorldMapDifficultyType difficulty)
    {
        return vList[(int)difficulty].Count;
    }
}
