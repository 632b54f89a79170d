// Stand-in for the Unity engine: Animation and Animator, which keep only the clip that plays and send its end event.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Clip events for <see cref="Animation"/> and <see cref="Animator"/>. Every clip is a placeholder that lasts
    /// <see cref="ClipLength"/>. A prefab names a clip's event in the component's <c>clipEvents</c> field, one
    /// <c>"clip:Method"</c> entry per clip, e.g. <c>"Animator": { "clipEvents": ["open:OnOpenAnimationFinishedHandler"] }</c>;
    /// when that clip ends the method is sent (as a message, no arguments) to the scripts on the component's object.
    /// </summary>
    internal static class ClipEvents
    {
        internal const float ClipLength = 1f;

        /// <summary>The event method named for <paramref name="clip"/>, or null.</summary>
        internal static string Find(string[] clipEvents, string clip)
        {
            if (clipEvents == null)
            {
                return null;
            }
            foreach (string entry in clipEvents)
            {
                int colon = entry.IndexOf(':');
                if (colon > 0 && entry.Substring(0, colon) == clip)
                {
                    return entry.Substring(colon + 1);
                }
            }
            return null;
        }

        /// <summary>
        /// Advances a playing clip of <paramref name="component"/>; when it ends, clears <paramref name="clip"/> and sends
        /// the clip's event. Time passes only while the component's object is active. Returns whether a clip still plays.
        /// </summary>
        internal static bool Advance(Behaviour component, string[] clipEvents, ref string clip, ref float time, float dt)
        {
            if (clip == null)
            {
                return false;
            }
            if (!component.isActiveAndEnabled)
            {
                return true;
            }
            time += dt;
            if (time < ClipLength)
            {
                return true;
            }
            string ended = clip;
            clip = null;
            string method = Find(clipEvents, ended);
            if (method != null)
            {
                component.gameObject.Dispatch(method);
            }
            return false;
        }
    }

    /// <summary>The legacy animation player: plays one named clip at a time.</summary>
    public class Animation : Behaviour, IPlayback
    {
        /// <summary>Clip end events, "clip:Method" (see <see cref="ClipEvents"/>).</summary>
        public string[] clipEvents = new string[0];

        /// <summary>The clip playing now, or null.</summary>
        internal string clip;

        /// <summary>Seconds the current clip has played.</summary>
        internal float time;

        public bool Play(string animation)
        {
            clip = animation;
            time = 0f;
            Playback.Track(this);
            return true;
        }

        /// <summary>Fades to the clip; here it simply starts it, unless it already plays.</summary>
        public void CrossFade(string animation)
        {
            if (clip != animation)
            {
                Play(animation);
            }
        }

        public void Stop()
        {
            clip = null;
        }

        bool IPlayback.Tick(float dt)
        {
            return ClipEvents.Advance(this, clipEvents, ref clip, ref time, dt);
        }
    }

    /// <summary>The state-machine animator: playing a state plays the clip of that name.</summary>
    public class Animator : Behaviour, IPlayback
    {
        /// <summary>Clip end events, "clip:Method" (see <see cref="ClipEvents"/>).</summary>
        public string[] clipEvents = new string[0];

        /// <summary>The state playing now, or null once its clip has ended.</summary>
        internal string clip;

        internal float time;

        public void Play(string stateName)
        {
            clip = stateName;
            time = 0f;
            Playback.Track(this);
        }

        bool IPlayback.Tick(float dt)
        {
            return ClipEvents.Advance(this, clipEvents, ref clip, ref time, dt);
        }
    }
}
