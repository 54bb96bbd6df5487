/// <summary>
/// A long kept in memory only XOR-ed with a key of its own.
/// </summary>
public class SecValueInt64
{
    private static readonly System.Random sRandom = new System.Random();

    private long mKey;
    private long mHidden;

    public SecValueInt64()
    {
        lock (sRandom)
        {
            mKey = sRandom.NextInt64(long.MinValue, long.MaxValue);
        }
        mHidden = mKey;
    }

    public long Value
    {
        get { return mHidden ^ mKey; }
        set { mHidden = value ^ mKey; }
    }
}
