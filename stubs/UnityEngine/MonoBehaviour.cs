// Stand-in for UnityEngine.MonoBehaviour: Unity's life cycle (Awake, OnEnable, Start, Update, LateUpdate) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;
        internal readonly List<Coroutine> mCoroutines = new List<Coroutine>();

        internal void Activated()
        {
            if (!mAwoken)
            {
                mAwoken = true;
                Player.Behaviours.Add(this);
                Call("Awake");
            }
            if (enabled) Call("OnEnable");
        }

        internal void Deactivated()
        {
            if (mAwoken && enabled) Call("OnDisable");
            mCoroutines.Clear();
        }

        internal void Call(string method)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                object r;
                try
                {
                    r = m.Invoke(this, null);
                }
                catch (TargetInvocationException ex)
                {
                    // Unity logs an exception of one script and goes on with the frame.
                    Debug.LogException(ex.InnerException);
                    return;
                }
                if (r is IEnumerator e) StartCoroutine(e);
                return;
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(routine);
            mCoroutines.Add(co);
            co.Step();
            if (co.mDone) mCoroutines.Remove(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.mDone = true;
            mCoroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in mCoroutines) co.mDone = true;
            mCoroutines.Clear();
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine co in mCoroutines.ToArray())
            {
                if (co.mDone || !mCoroutines.Contains(co)) continue;
                if (co.Waiting()) continue;
                try
                {
                    co.Step();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    co.mDone = true;
                }
                if (co.mDone) mCoroutines.Remove(co);
            }
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        object mWaitFor;
        float mWaitUntil;
        internal bool mDone;

        internal Coroutine(IEnumerator routine) { mStack.Push(routine); }

        internal bool Waiting()
        {
            switch (mWaitFor)
            {
                case WaitForSeconds _: return Time.time < mWaitUntil;
                case Coroutine other: return !other.mDone;
                case CustomYieldInstruction custom: return custom.keepWaiting;
                default: return false;
            }
        }

        internal void Step()
        {
            mWaitFor = null;
            while (mStack.Count > 0)
            {
                IEnumerator top = mStack.Peek();
                if (!top.MoveNext())
                {
                    mStack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is CustomYieldInstruction || !(current is IEnumerator))
                {
                    mWaitFor = current;
                    if (current is WaitForSeconds w) mWaitUntil = Time.time + w.mSeconds;
                    return;
                }
                mStack.Push((IEnumerator)current);
            }
            mDone = true;
        }
    }
}
