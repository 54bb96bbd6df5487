namespace HDStruct
{
    public class RankerPool
    {
    }
}
