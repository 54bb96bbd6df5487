namespace HDStruct
{
    public class RuneItem
    {
        public int nRuneIndex;
        public int nUniqueIndex;
        public int nUseItemIndex;
        public HDDefine.RuneType eRuneType;
        public HDDefine.RuneAbilityType eRuneAbilityType;
        public SecValueInt32 nRuneReinforce;
        public SecValueFloat sRuneAbilityValue;
        public long UpgradeCoolTime;
        public float UpgradeFloatCoolTime;
        public bool bUpgradeFlag;
        public bool bUseFlag;
        public bool bLockFlag;
    }
}
