// Stand-in for NGUI: UITweener, TweenPosition, TweenAlpha, TweenScale, written from the calls in src/.
using System.Collections.Generic;
using UnityEngine;

/// Moves a value from `from` to `to` over duration seconds, after delay, on unscaled time unless
/// ignoreTimeScale is cleared. A Once tween stops at its end, disables itself and runs onFinished.
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1, delay;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor, mWait;
    int mDirection = 1;
    bool mStarted;

    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); Sample(); } }

    public void Play() { Play(true); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        enabled = true;
        Sample();
    }

    /// Back to the start of the current direction; the delay counts again.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0 ? 1 : 0;
        Sample();
    }

    public void AddOnFinished(EventDelegate.Callback callback) { onFinished.Add(new EventDelegate(callback)); }

    void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted) { mStarted = true; mWait = delay; }
        if (mWait > 0) { mWait -= dt; if (mWait > 0) return; dt = -mWait; mWait = 0; }

        mFactor += duration > 0 ? dt / duration * mDirection : mDirection;
        if (style == Style.Loop && (mFactor > 1 || mFactor < 0)) mFactor -= Mathf.Floor(mFactor);
        else if (style == Style.PingPong && (mFactor > 1 || mFactor < 0))
        {
            mFactor = mFactor > 1 ? 2 - mFactor : -mFactor;
            mDirection = -mDirection;
        }
        bool done = style == Style.Once && (mFactor >= 1 || mFactor <= 0);
        mFactor = Mathf.Clamp01(mFactor);
        Sample();
        if (done)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    void Sample() { Apply(mFactor); }

    /// Sets the tweened value for factor f (0 = from, 1 = to).
    protected abstract void Apply(float f);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Apply(float f) { transform.localScale = from + (to - from) * f; }
}

/// Fades the widget or panel on the same object.
public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;
    protected override void Apply(float f)
    {
        UIRect r = GetComponent<UIRect>();
        if (r != null) r.alpha = from + (to - from) * f;
    }
}
