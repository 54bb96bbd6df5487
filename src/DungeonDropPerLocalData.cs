/// <summary>
/// One dungeon type and floor with their drop percentages.
/// </summary>
public class DungeonDropPerLocalData
{
    public HDDefine.DungeonType eDungeonType;
    public int nFloor;
    public int[] vDropPer;
}
