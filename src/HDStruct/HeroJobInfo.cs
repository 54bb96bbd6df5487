namespace HDStruct
{
    public class HeroJobInfo
    {
        public int nIndex;
        public bool bIsUse;
        public bool bIsOpened;
        public int nReinforce;
        public int nUseHeroIndex;
        public int nReinforceCost;
        public HDDefine.HeroJobAbilityType eAbility1Type;
        public HDDefine.HeroJobAbilityType eAbility2Type;
        public float fAbility1Value;
        public float fAbility2Value;
    }
}
