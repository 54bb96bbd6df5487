using System.Collections.Generic;
using HDDefine;

/// <summary>
/// Per difficulty, the number of stages of each world.
/// </summary>
public class WorldMapData : LocalData<List<int>>
{
    public int GetDifficultyCount()
    {
        return vList.Count;
    }

    public int GetWorldCount(WorldMapDifficultyType difficulty)
    {
        return vList[(int)difficulty].Count;
    }

    public int GetStageCount(WorldMapDifficultyType difficulty, int world)
    {
        return vList[(int)difficulty][world];
    }
}
