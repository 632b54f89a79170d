/*
 * Drives the scene's looping ambient sounds through a static instance. Awake records the instance
 * and starts playback, and while playing, Update ticks every LoopAudio with the frame time. The
 * static Play and Stop do nothing before an instance exists; Play resets every timer, and Stop
 * halts every source.
 */
using UnityEngine;

namespace Assets.Game.Scripts.Map
{
    /// <summary>
    /// 环绕式音效管理器
    /// </summary>
    [AddComponentMenu("Game/Map/LoopAudioManager")]
    public class LoopAudioManager : MonoBehaviour
    {

        private static LoopAudioManager _Instance;
        /// <summary>
        /// 环绕式音效
        /// </summary>
        public LoopAudio[] loopAudios;

        private static bool _IsPlaying;
        public static bool IsPlaying
        {
            get { return _IsPlaying; }
        }

        void Awake()
        {
            _Instance = this;
            Play();
        }
        void Update()
        {
            if (_IsPlaying)
            {
                if (loopAudios != null)
                {
                    for (int i = 0; i < loopAudios.Length; i++)
                    {
                        loopAudios[i].Tick(Time.deltaTime);
                    }
                }
            }

        }

        public static void Play()
        {
            if (_Instance == null)
            {
                return;
            }

            _IsPlaying = true;
            if (_Instance.loopAudios != null)
            {
                for (int i = 0; i < _Instance.loopAudios.Length; i++)
                {
                    // Each timer restarts from zero with a freshly drawn interval, so the first
                    // replay waits a full random gap.
                    _Instance.loopAudios[i].ResetTimer();
                }
            }
        }

        public static void Stop()
        {
            if (_Instance == null)
            {
                return;
            }

            _IsPlaying = false;
            if (_Instance.loopAudios != null)
            {
                for (int i = 0; i < _Instance.loopAudios.Length; i++)
                {
                    // The sources are silenced at once, and with the flag cleared Update no longer
                    // ticks them, so nothing replays until Play is called.
                    _Instance.loopAudios[i].audioSource.Stop();
                }
            }
        }
    }
}
