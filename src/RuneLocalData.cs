public class RuneLocalData
{
    public HDDefine.RuneType eRuneType;
    public int nRuneReinforce;
    public SecValueFloat sRuneAbilityValue;
}
