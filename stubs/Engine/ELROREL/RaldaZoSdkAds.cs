// Stand-in for the RaldaZo ads SDK: there is no ad network here, so no ad is ever ready.
using System;

namespace ELROREL.Sdk
{
    /// <summary>
    /// Ads service with no ad to show at any placement.
    /// </summary>
    public static class RaldaZoSdkAds
    {
        /// <summary>
        /// The gold an ad at this placement would offer; 0 means no ad is ready.
        /// </summary>
        public static int GetAdReward(int placement)
        {
            return 0;
        }

        /// <summary>
        /// Asks for an interstitial ad; answers false as none is ready.
        /// </summary>
        public static bool ShowInterstitial(int placement)
        {
            return false;
        }

        /// <summary>
        /// Asks for a rewarded video; reports it not watched (result, error text, rewards).
        /// </summary>
        public static void ShowVideo(int placement, Action<bool, string, string> callback)
        {
            if (callback != null)
            {
                callback(false, "No ad available", string.Empty);
            }
        }

        /// <summary>
        /// Closes the banner at this placement; none is ever shown.
        /// </summary>
        public static void CloseBanner(int placement)
        {
        }
    }
}
