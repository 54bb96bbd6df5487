public class LegendWeaponData : LocalData<LegendWeaponLocalData>
{
}
