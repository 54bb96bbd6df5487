using HDStruct;

public class WorldMonsterData : LocalData<WorldDungeonMonData>
{
    public int GetMonsterCount()
    {
        return vList.Count;
    }

    /// <summary>
    /// An index outside vList throws.
    /// </summary>
    public WorldDungeonMonData GetMonsterInfo(int index)
    {
        return vList[index];
    }
}
