public class VillageAbilityInfoData
{
    public float mLevelPerAbility;
    public int mCost;
    public int mLevelPerCost;
}
