// Stand-in for the Unity engine: Time, the clock the Host loop advances.
namespace UnityEngine
{
    /// <summary>Frame and game time; set by the <see cref="Host"/> loop.</summary>
    public static class Time
    {
        private static float _timeScale = 1f;

        /// <summary>Scaled seconds of this frame (the fixed step inside FixedUpdate).</summary>
        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float fixedDeltaTime { get { return Host.FrameTime; } }

        /// <summary>Scaled seconds since the start.</summary>
        public static float time { get; internal set; }

        public static int frameCount { get; internal set; }

        /// <summary>How fast game time runs: 0 pauses it (and FixedUpdate), 1 is normal.</summary>
        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0f ? 0f : value; }
        }

        internal static void Reset()
        {
            _timeScale = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            time = 0f;
            frameCount = 0;
        }
    }
}
