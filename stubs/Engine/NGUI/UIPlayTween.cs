// Stand-in for NGUI's UIPlayTween: plays its object's tweens and runs onFinished when all have ended.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the tweens on its own object, activating it first, and runs <see cref="onFinished"/> once
/// every one of them has finished (at once when there is none).
/// </summary>
public class UIPlayTween : MonoBehaviour
{
    /// <summary>The UIPlayTween whose onFinished is running.</summary>
    public static UIPlayTween current;

    /// <summary>Restart each tween from its beginning rather than from where it stands.</summary>
    public bool resetOnPlay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private int _playId;
    private int _active;

    public void Play(bool forward)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        UITweener[] tweens = gameObject.components.OfType<UITweener>().ToArray();
        int playId = ++_playId;
        _active = 0;
        foreach (UITweener tween in tweens)
        {
            _active++;
            tween.Play(forward);
            if (resetOnPlay)
            {
                tween.ResetToBeginning();
            }
            tween.finishedOnce.Add(() =>
            {
                if (playId == _playId && --_active == 0)
                {
                    finish();
                }
            });
        }

        if (_active == 0)
        {
            finish();
        }
    }

    private void finish()
    {
        UIPlayTween previous = current;
        current = this;
        EventDelegate.Execute(onFinished);
        current = previous;
    }
}
