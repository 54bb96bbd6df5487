// Stand-in for NGUI's UITweener: plays a tween once over its duration in game time, forward or back.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float mFactor;
    float mDirection = 1f;
    bool mTweenStarted;

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        if (!enabled)
        {
            enabled = true;
            mTweenStarted = false;
        }
        Update();
    }

    public void ResetToBeginning()
    {
        mTweenStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        OnUpdate(mFactor);
    }

    void Update()
    {
        float delta = Time.deltaTime;
        if (!mTweenStarted)
        {
            delta = 0f;
            mTweenStarted = true;
        }
        mFactor += duration > 0f ? delta / duration * mDirection : mDirection;
        if (duration > 0f && mFactor >= 0f && mFactor <= 1f)
        {
            OnUpdate(mFactor);
            return;
        }
        mFactor = mFactor > 1f ? 1f : mFactor < 0f ? 0f : mFactor;
        OnUpdate(mFactor);
        enabled = false;
    }

    protected abstract void OnUpdate(float factor);
}
