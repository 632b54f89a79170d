// Stand-in for the Unity engine: QualitySettings with two levels (Low, High); the level changes nothing else.
using System;

namespace UnityEngine
{
    /// <summary>The quality levels: "Low" (0, the start) and "High" (1).</summary>
    public static class QualitySettings
    {
        private static int _level;

        public static string[] names
        {
            get { return new[] { "Low", "High" }; }
        }

        public static int GetQualityLevel()
        {
            return _level;
        }

        public static void IncreaseLevel()
        {
            _level = Math.Min(_level + 1, names.Length - 1);
        }

        public static void DecreaseLevel()
        {
            _level = Math.Max(_level - 1, 0);
        }
    }
}
