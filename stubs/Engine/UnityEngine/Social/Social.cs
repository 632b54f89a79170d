// Stand-in for the Unity engine: Social and UnityEngine.SocialPlatforms. No service: the leaderboard UI call is only recorded.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>A social service.</summary>
    public interface ISocialPlatform
    {
        void ShowLeaderboardUI();
    }

    /// <summary>The stand-in's service: it counts the times the leaderboard UI was asked for.</summary>
    public class Local : ISocialPlatform
    {
        /// <summary>How many times the leaderboard UI was asked for.</summary>
        public int leaderboardUIShown;

        public void ShowLeaderboardUI()
        {
            leaderboardUIShown++;
        }
    }
}

namespace UnityEngine
{
    /// <summary>The entry point to the social service.</summary>
    public static class Social
    {
        /// <summary>The service in use (a recording <see cref="Local"/>).</summary>
        public static ISocialPlatform Active { get; set; } = new Local();

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}
