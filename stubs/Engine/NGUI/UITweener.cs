// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale): linear, ticked by Update.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of NGUI's tweens. A tween runs while it is enabled: after its delay it moves its factor
/// from 0 to 1 (or back when played in reverse) over its duration, in unscaled time. It then
/// disables itself and runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    /// <summary>The tween whose onFinished is running.</summary>
    public static UITweener current;

    public float duration = 1f;
    public float delay = 0f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    /// <summary>One-shot callbacks of the current play (UIPlayTween waits on them).</summary>
    internal List<Action> finishedOnce = new List<Action>();

    private float _factor;
    private float _direction = 1f;
    private float _delayLeft;

    public void PlayForward()
    {
        Play(true);
    }

    /// <summary>
    /// Plays from where the tween stands, towards 1 (forward) or 0.
    /// </summary>
    public void Play(bool forward)
    {
        _direction = forward ? 1f : -1f;
        _delayLeft = delay;
        enabled = true;
    }

    /// <summary>
    /// Puts the tween back at the start of its current direction and applies that value.
    /// </summary>
    public void ResetToBeginning()
    {
        _factor = _direction < 0f ? 1f : 0f;
        _delayLeft = delay;
        Sample(_factor, false);
    }

    /// <summary>
    /// Applies the value at the factor.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    private void Update()
    {
        float dt = Time.unscaledDeltaTime;
        if (_delayLeft > 0f)
        {
            _delayLeft -= dt;
            if (_delayLeft > 0f)
            {
                return;
            }
            dt = -_delayLeft;
        }

        _factor += (duration > 0f ? dt / duration : 1f) * _direction;
        if (_factor >= 1f || _factor <= 0f)
        {
            _factor = Mathf.Clamp01(_factor);
            Sample(_factor, true);
            enabled = false;

            UITweener previous = current;
            current = this;
            Action[] once = finishedOnce.ToArray();
            finishedOnce.Clear();
            foreach (Action action in once)
            {
                action();
            }
            EventDelegate.Execute(onFinished);
            current = previous;
        }
        else
        {
            Sample(_factor, false);
        }
    }
}

/// <summary>
/// Moves the transform from <see cref="from"/> to <see cref="to"/>, in local or world space.
/// </summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        Vector3 value = from + (to - from) * factor;
        if (worldSpace)
        {
            transform.position = value;
        }
        else
        {
            transform.localPosition = value;
        }
    }
}

/// <summary>
/// Scales the transform from <see cref="from"/> to <see cref="to"/>.
/// </summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from + (to - from) * factor;
    }
}
