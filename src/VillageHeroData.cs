using System.Collections.Generic;
using HDDefine;
using HDStruct;

/// <summary>
/// Five heroes for each dungeon type, from NormalDungeon1.
/// </summary>
public class VillageHeroData : LocalData<List<VillageHeroInfo>>
{
    public VillageHeroInfo GetData(DungeonType type, int slot)
    {
        return vList[(int)type][slot];
    }
}
