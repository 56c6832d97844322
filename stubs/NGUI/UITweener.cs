// Stand-in for NGUI's UITweener: the base of the tweens; moves a factor from 0 to 1 (or back) over its duration in game time.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour, ICloneState
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    /// <summary>True (NGUI's default) runs the tween on unscaled time, so it plays while the game is paused.</summary>
    public bool ignoreTimeScale = true;
    public int tweenGroup;
    /// <summary>Called when a Once tween reaches its end (either way).</summary>
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    internal event Action finished;

    bool mStarted;
    float mStartTime;
    float mFactor;
    float mSign = 1f;

    /// <summary>Factor change per second; negative while playing in reverse.</summary>
    public float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mSign; } }

    void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float now = ignoreTimeScale ? Time.unscaledTime : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = now + delay;
        }
        // A small tolerance so that float rounding in the clock does not cost a frame.
        const float eps = 1e-4f;
        if (now < mStartTime - eps) return;
        mFactor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f) mFactor -= (float)Math.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - (float)Math.Floor(mFactor));
                mSign = -mSign;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= (float)Math.Floor(mFactor);
                mSign = -mSign;
            }
        }
        if (style == Style.Once && (duration <= 0f || (mSign > 0f ? mFactor >= 1f - eps : mFactor <= eps)))
        {
            mFactor = mSign > 0f ? 1f : 0f;
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
            finished?.Invoke();
        }
        else Sample(mFactor, false);
    }

    /// <summary>Applies the tween at the given factor (0 = from, 1 = to).</summary>
    public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        mSign = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>Puts the tween back at the start of its current direction (from when forward, to when reversed) and applies it.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mSign < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    /// <summary>Plays the other way from where the tween is now.</summary>
    public void Toggle()
    {
        mSign = mFactor > 0f ? -mSign : 1f;
        enabled = true;
    }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }
}
