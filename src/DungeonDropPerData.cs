using HDDefine;

/// <summary>
/// A row holds from its floor on, until the next row of its dungeon type.
/// </summary>
public class DungeonDropPerData : LocalData<DungeonDropPerLocalData>
{
    public int[] GetDungeonDropPer(DungeonType type, int floor)
    {
        int[] per = null;
        for (int i = 0; i < vList.Count; i++)
        {
            if (vList[i].eDungeonType == type && vList[i].nFloor <= floor)
                per = vList[i].vDropPer;
        }
        return per;
    }
}
