// Stand-in for NGUI's EventDelegate: a handler in a list such as UIButton.onClick.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    public void Execute() { mCallback?.Invoke(); }

    // A handler on an object inside an instantiated copy is bound to the copy, as NGUI's target is.
    internal EventDelegate Remapped(System.Collections.Generic.Dictionary<UnityEngine.Object, UnityEngine.Object> map)
    {
        if (mCallback != null && mCallback.Target is UnityEngine.Object target && map.TryGetValue(target, out UnityEngine.Object copy))
            return new EventDelegate((Callback)System.Delegate.CreateDelegate(typeof(Callback), copy, mCallback.Method));
        return this;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray()) del.Execute();
    }
}
