using System.Collections.Generic;
using HDStruct;

/// <summary>
/// One list of monsters per floor.
/// </summary>
public class TreasureDungeonData : LocalData<List<TreasureDungeonMonData>>
{
    public int GetFloorCount()
    {
        return vList.Count;
    }

    /// <summary>
    /// floor is a zero-based index into vList: with 3 floors it runs 0 to 2, and any other value
    /// throws.
    /// </summary>
    public int GetMonsterCount(int floor)
    {
        return vList[floor].Count;
    }

    public TreasureDungeonMonData GetMonsterInfo(int floor, int index)
    {
        return vList[floor][index];
    }
}
