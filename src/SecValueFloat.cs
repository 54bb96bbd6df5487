/// <summary>
/// A float kept in memory only as its bits XOR-ed with a key of its own.
/// </summary>
public class SecValueFloat
{
    private static readonly System.Random sRandom = new System.Random();

    private int mKey;
    private int mHidden;

    public SecValueFloat()
    {
        lock (sRandom)
        {
            mKey = sRandom.Next(int.MinValue, int.MaxValue);
        }
        mHidden = mKey;
    }

    public float Value
    {
        get { return System.BitConverter.Int32BitsToSingle(mHidden ^ mKey); }
        set { mHidden = System.BitConverter.SingleToInt32Bits(value) ^ mKey; }
    }
}
