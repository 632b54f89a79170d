// Stand-in for the Unity engine: AudioClip, AudioSource, AudioListener and Microphone. Nothing is heard; only the state is kept.
using System;

namespace UnityEngine
{
    /// <summary>A sound. A placeholder clip (art that isn't there) is one second of silence.</summary>
    public class AudioClip : Object
    {
        public int samples = 44100;
        public int frequency = 44100;

        /// <summary>Length in seconds.</summary>
        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }
    }

    /// <summary>Plays a clip: it counts as playing for the clip's length (divided by the pitch), or until stopped when looping.</summary>
    public class AudioSource : Behaviour, IPlayback
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        /// <summary>Seconds of the clip still to play; negative when stopped.</summary>
        internal float remaining = -1f;

        public bool isPlaying
        {
            get { return remaining >= 0f; }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            remaining = clip.length / Math.Max(0.01f, Math.Abs(pitch));
            Playback.Track(this);
        }

        public void Stop()
        {
            remaining = -1f;
        }

        bool IPlayback.Tick(float dt)
        {
            if (remaining < 0f)
            {
                return false;
            }
            remaining -= dt;
            if (remaining < 0f && loop && clip != null)
            {
                remaining += clip.length / Math.Max(0.01f, Math.Abs(pitch));
            }
            if (remaining < 0f)
            {
                remaining = -1f;
                return false;
            }
            return true;
        }
    }

    /// <summary>The listener: its volume (0 mutes everything).</summary>
    public static class AudioListener
    {
        public static float volume = 1f;
    }

    /// <summary>The stand-in microphone: one device that records silence.</summary>
    public static class Microphone
    {
        public static string[] devices
        {
            get { return new[] { "Stand-in microphone" }; }
        }

        /// <summary>Records <paramref name="lengthSec"/> seconds of silence at <paramref name="frequency"/> into a new clip.</summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            AudioClip clip = new AudioClip();
            clip.name = "Microphone";
            clip.frequency = frequency;
            clip.samples = lengthSec * frequency;
            return clip;
        }
    }
}
