/*
 * Opens the platform leaderboard screen through Unity's Social API, using one shared instance that
 * is created when first needed.
 */
using UnityEngine;

namespace Assets.Game.Scripts.Data
{
    /// <summary>
    /// 社交帮助类: the platform leaderboard.
    /// </summary>
    public class SocialHelper
    {
        private static SocialHelper _Instance;

        private SocialHelper()
        {
        }
        public static SocialHelper Instance
        {
            get
            {
                // The instance is built on the first read of Instance, and the private constructor
                // leaves this as the only way to get one.
                if (_Instance == null)
                {
                    _Instance = new SocialHelper();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// 显示排行榜
        /// </summary>
        public void ShowLeaderBoard()
        {
            Social.ShowLeaderboardUI();
        }
    }
}
