// Stand-in for the Unity engine: ParticleSystem, which keeps only whether it plays and emits.
using System;

namespace UnityEngine
{
    /// <summary>A particle effect. Nothing is drawn: it remembers whether it plays and whether emission is on.</summary>
    public class ParticleSystem : Component
    {
        /// <summary>The emission module, a view that writes straight through to its particle system.</summary>
        public struct EmissionModule
        {
            private readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool enabled
            {
                get { return _system.emissionEnabled; }
                set { _system.emissionEnabled = value; }
            }
        }

        internal bool emissionEnabled = true;

        /// <summary>Plays from the start (as a particle system with play-on-awake does).</summary>
        internal bool playing = true;

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
