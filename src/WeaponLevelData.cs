using System.Collections.Generic;
using HDDefine;
using HDStruct;

/// <summary>
/// One list per grade, the level-1 entry first.
/// </summary>
public class WeaponLevelData : LocalData<List<WeaponLevelInfo>>
{
    public WeaponLevelInfo GetWeaponInfo(Grade grade, int level)
    {
        return vList[(int)grade][level - 1];
    }
}
