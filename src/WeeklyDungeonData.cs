using System.Collections.Generic;
using HDDefine;
using LitJson;

/// <summary>
/// Floors of monsters for each weekly dungeon, in DungeonType order from FireDungeon.
/// </summary>
public class WeeklyDungeonData : LocalData<List<List<JsonData>>>
{
    public int GetFloorCount(DungeonType type)
    {
        return vList[type - DungeonType.FireDungeon].Count;
    }

    public int GetMonsterCount(DungeonType type, int floor)
    {
        return vList[type - DungeonType.FireDungeon][floor].Count;
    }
}
