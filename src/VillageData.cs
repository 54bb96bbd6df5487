using HDDefine;

/// <summary>
/// One row per building, in BuildingType order.
/// </summary>
public class VillageData : LocalData<VillageInfoData>
{
    public VillageInfoData GetData(BuildingType type)
    {
        return vList[(int)type];
    }
}
