using System.Collections.Generic;
using HDDefine;
using HDStruct;

/// <summary>
/// Rows are in mIndex order, grade by grade, so a weapon's mIndex is its position.
/// </summary>
public class Weapon : LocalData<WeaponInfo>
{
    public WeaponInfo GetWeaponInfo(int index)
    {
        return vList[index];
    }

    public List<WeaponInfo> GetItem(Grade grade, int tier)
    {
        return vList.FindAll(w => w.mGrade == grade && w.mTier == tier);
    }

    public List<WeaponInfo> GetWeaponGradeData(Grade grade)
    {
        return vList.FindAll(w => w.mGrade == grade);
    }
}
