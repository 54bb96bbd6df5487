using System.Collections.Generic;

public class PairSet<TFirst, TSecond>
{
    private Dictionary<TFirst, TSecond> mFirstToSecond = new Dictionary<TFirst, TSecond>();
    private Dictionary<TSecond, TFirst> mSecondToFirst = new Dictionary<TSecond, TFirst>();

    /// <summary>
    /// A duplicate first throws before anything is stored; a duplicate second throws after
    /// mFirstToSecond already holds the pair.
    /// </summary>
    public void Add(TFirst first, TSecond second)
    {
        mFirstToSecond.Add(first, second);
        mSecondToFirst.Add(second, first);
    }

    /// <summary>
    /// A missing key gives default(TSecond) instead of throwing.
    /// </summary>
    public TSecond GetSecond(TFirst first)
    {
        TSecond second;
        mFirstToSecond.TryGetValue(first, out second);
        return second;
    }

    public TFirst GetFirst(TSecond second)
    {
        TFirst first;
        mSecondToFirst.TryGetValue(second, out first);
        return first;
    }
}
