// Replaces the maker's framework (ELROREL): gbb, the entry point to the framework's managers.
#pragma warning disable CS8981 // the callers name the class gbb
using ELROREL.Core.Manager;
using UnityEngine;

namespace ELROREL.Core
{
    /// <summary>
    /// Gives the framework's managers, each made on first use on its own object kept across scene loads.
    /// </summary>
    public static class gbb
    {
        private static UIManager _uiManager;
        private static SoundManager _soundManager;
        private static TimeManager _timeManager;

        /// <summary>
        /// The UI manager; its object is the root every UI is put under.
        /// </summary>
        public static UIManager GetUIManager
        {
            get
            {
                if (_uiManager == null)
                {
                    _uiManager = Create<UIManager>("UIRoot");
                }
                return _uiManager;
            }
        }

        /// <summary>
        /// The sound manager.
        /// </summary>
        public static SoundManager GetSoundManager
        {
            get
            {
                if (_soundManager == null)
                {
                    _soundManager = Create<SoundManager>("SoundManager");
                }
                return _soundManager;
            }
        }

        /// <summary>
        /// The time manager, whose timers run on unscaled time.
        /// </summary>
        public static TimeManager GetTimeManager
        {
            get
            {
                if (_timeManager == null)
                {
                    _timeManager = Create<TimeManager>("TimeManager");
                }
                return _timeManager;
            }
        }

        /// <summary>
        /// 1 plus a random offset in [-range, range].
        /// </summary>
        public static float GetRandomPitch(float range)
        {
            return 1f + Random.Range(-range, range);
        }

        private static T Create<T>(string name) where T : Component
        {
            GameObject go = new GameObject(name);
            Object.DontDestroyOnLoad(go);
            return go.AddComponent<T>();
        }
    }
}
