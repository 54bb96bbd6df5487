public class LegendWeaponLocalData
{
    public int nWeaponIndex;
}
