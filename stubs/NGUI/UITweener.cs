// Stand-in for NGUI 3's UITweener: the base of the Tween* components. While enabled it moves its
// factor from 0 to 1 (or back when played in reverse) over `duration` seconds after `delay`,
// counting scaled time or, with ignoreTimeScale, real time, and applies the value each frame.
// A Once tween that reaches its end applies the end value, disables itself and runs onFinished
// with UITweener.current set to it; Loop starts over and PingPong turns around instead.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public static UITweener current;

    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    bool mStarted = false;
    float mDelayLeft = 0f;
    float mFactor = 0f;
    float mSign = 1f;

    protected virtual void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f)
            {
                return;
            }
            // Only the part of the frame after the delay counts.
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }

        if (duration > 0f)
        {
            mFactor += mSign * delta / duration;
        }
        else
        {
            mFactor = mSign > 0f ? 1f : 0f;
        }

        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f)
            {
                mFactor -= Mathf.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mSign = -mSign;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mSign = -mSign;
            }
        }

        if (style == Style.Once && (mSign > 0f ? mFactor >= 1f : mFactor <= 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            Finish();
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    void Finish()
    {
        if (current == this)
        {
            return;
        }
        UITweener before = current;
        current = this;
        // Callbacks added while these run wait for the next finish.
        EventDelegate.Execute(new List<EventDelegate>(onFinished));
        current = before;
    }

    /// <summary>Applies the value at this factor.</summary>
    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Runs the tween on from where it stands, towards the end or back to the start.</summary>
    public void Play(bool forward)
    {
        mSign = forward ? 1f : -1f;
        enabled = true;
    }

    /// <summary>Goes back to the start of the current direction (the end when reversed) and waits the delay again.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mSign < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void SetOnFinished(EventDelegate del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    public void RemoveOnFinished(EventDelegate del)
    {
        EventDelegate.Remove(onFinished, del);
    }

    /// <summary>
    /// The T tween of the object (added when missing), set to run once forward from the start over
    /// `duration`. Its onFinished list stays as it was.
    /// </summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mSign = 1f;
        comp.style = Style.Once;
        comp.enabled = true;
        return comp;
    }
}
