namespace HDStruct
{
    public class HeroJobLocalData
    {
        public int nHeroSpriteIndex;
        public int mOpenCost;
        public int mReinforceCost;
        public int mReinforceCostAcc;
        public HDDefine.HeroJobAbilityType mAbility1Type;
        public float mAbility1Value;
        public float mAbility1Acc;
        public HDDefine.HeroJobAbilityType mAbility2Type;
        public float mAbility2Value;
        public float mAbility2Acc;
    }
}
