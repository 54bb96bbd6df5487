using HDDefine;

/// <summary>
/// One row per village ability, in VillageAbilityType order.
/// </summary>
public class VillageAbilityData : LocalData<VillageAbilityInfoData>
{
    public VillageAbilityInfoData GetData(VillageAbilityType type)
    {
        return vList[(int)type];
    }
}
