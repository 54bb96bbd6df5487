namespace HDStruct
{
    public class WeaponLevelInfo
    {
        public int mExp;
    }
}
