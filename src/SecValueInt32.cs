/// <summary>
/// An int kept in memory only XOR-ed with a key of its own, so memory scanners do not find the
/// plain number.
/// </summary>
public class SecValueInt32
{
    private static readonly System.Random sRandom = new System.Random();

    private int mKey;
    private int mHidden;

    public SecValueInt32()
    {
        lock (sRandom)
        {
            mKey = sRandom.Next(int.MinValue, int.MaxValue);
        }
        mHidden = mKey;
    }

    public int Value
    {
        get { return mHidden ^ mKey; }
        set { mHidden = value ^ mKey; }
    }
}
