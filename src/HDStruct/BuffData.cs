namespace HDStruct
{
    public class BuffData
    {
        public bool bUseFlag;
        public float fTime;
        public long longTime;
    }
}
