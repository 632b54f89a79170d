// Stand-in for NGUI's UIPlayTween: plays a group of tweens and runs onFinished when all have ended.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the tweens of <see cref="tweenGroup"/> on its target (its own object when
/// <see cref="tweenTarget"/> is null; with children when <see cref="includeChildren"/>), activating
/// the target first, and runs <see cref="onFinished"/> once every one of them has finished (at once
/// when there is none).
/// </summary>
public class UIPlayTween : MonoBehaviour
{
    /// <summary>The UIPlayTween whose onFinished is running.</summary>
    public static UIPlayTween current;

    /// <remarks>Hidden so a prefab that leaves it out keeps null (its own object), not a blank child.</remarks>
    [HideInInspector]
    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public bool includeChildren;
    /// <summary>Restart each tween from its beginning rather than from where it stands.</summary>
    public bool resetOnPlay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private int _playId;
    private int _active;

    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        if (!go.activeSelf)
        {
            go.SetActive(true);
        }

        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.components.OfType<UITweener>().ToArray();
        int playId = ++_playId;
        _active = 0;
        foreach (UITweener tween in tweens)
        {
            if (tween.tweenGroup != tweenGroup)
            {
                continue;
            }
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
