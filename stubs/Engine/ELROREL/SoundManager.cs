// Replaces the maker's framework (ELROREL): the sound manager that plays one-shot effects.
using System.Collections.Generic;
using UnityEngine;

namespace ELROREL.Core.Manager
{
    /// <summary>
    /// Plays sound effects on a pool of AudioSources on its own object. Made by gbb.GetSoundManager and
    /// kept across scene loads.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        private readonly List<AudioSource> _sources = new List<AudioSource>();

        /// <summary>
        /// Plays clip once on a free source; nothing plays when the listener volume is 0 or the clip is missing.
        /// </summary>
        public void PlayEF(AudioClip clip, float pitch = 1f, float volume = 1f)
        {
            if (clip == null || AudioListener.volume <= 0f)
            {
                return;
            }
            AudioSource source = _sources.Find(s => !s.isPlaying);
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
                _sources.Add(source);
            }
            source.clip = clip;
            source.pitch = pitch;
            source.volume = volume;
            source.Play();
        }

        /// <summary>
        /// Stops every effect that is playing.
        /// </summary>
        public void ClearEF()
        {
            for (int i = 0; i < _sources.Count; i++)
            {
                _sources[i].Stop();
            }
        }
    }
}
