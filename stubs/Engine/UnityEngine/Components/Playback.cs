// Stand-in for the Unity engine: the clock of state-only players (audio, animation), ticked after each frame's Update.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Something that plays for a while: it is ticked with unscaled time until it says it has stopped.</summary>
    internal interface IPlayback
    {
        /// <summary>Advances by <paramref name="dt"/> seconds; false once nothing plays any more.</summary>
        bool Tick(float dt);
    }

    /// <summary>Ticks every playing audio source and animation from <see cref="Host.afterUpdate"/>.</summary>
    internal static class Playback
    {
        private static readonly List<Component> _playing = new List<Component>();

        static Playback()
        {
            Host.afterUpdate += Tick;
        }

        /// <summary>Starts ticking the component (once) until it stops playing or is destroyed.</summary>
        internal static void Track(Component component)
        {
            if (!_playing.Contains(component))
            {
                _playing.Add(component);
            }
        }

        private static void Tick(float dt)
        {
            foreach (Component c in _playing.ToArray())
            {
                if (c.destroyed || !((IPlayback)c).Tick(dt))
                {
                    _playing.Remove(c);
                }
            }
        }
    }
}
