namespace HDStruct
{
    public class NotiPoolObject
    {
    }
}
