// Stand-in for the RaldaZo statistics SDK: keeps every reported event in memory instead of sending it.
using System.Collections.Generic;

namespace ELROREL.Sdk
{
    /// <summary>
    /// Statistics service that records what the game reports.
    /// </summary>
    public static class RaldaZoSdkStatistics
    {
        /// <summary>
        /// Reported events in order, e.g. "GoldAdd 100 3 " or "GoldUse 300 0".
        /// </summary>
        public static readonly List<string> records = new List<string>();

        public static void GoldAdd(int amount, int kind, string detail)
        {
            records.Add("GoldAdd " + amount + " " + kind + " " + detail);
        }

        public static void GoldUse(int amount, int kind)
        {
            records.Add("GoldUse " + amount + " " + kind);
        }
    }
}
