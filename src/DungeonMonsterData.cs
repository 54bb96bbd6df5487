using System.Collections.Generic;
using HDDefine;
using LitJson;

/// <summary>
/// One list of floors per dungeon type, from NormalDungeon1; a type past the list has no floors.
/// </summary>
public class DungeonMonsterData : LocalData<List<JsonData>>
{
    public int GetCount(DungeonType type)
    {
        if (type < 0 || (int)type >= vList.Count)
            return 0;
        return vList[(int)type].Count;
    }
}
