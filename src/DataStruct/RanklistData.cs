using System.Collections.Generic;

namespace Assets.Game.Scripts.DataStruct
{
    /// <summary>
    /// 排行榜数据, indexed by mode: 0 endless, 1 destroy, 2 collection, 3 occupy, 4 IO (stars).
    /// </summary>
    public class RanklistData
    {
        /// <summary>
        /// Each mode's list, best first.
        /// </summary>
        public List<UserRankData>[] ranklists = new List<UserRankData>[]
        {
            new List<UserRankData>(), new List<UserRankData>(), new List<UserRankData>(), new List<UserRankData>(), new List<UserRankData>()
        };
        /// <summary>
        /// The player's own entry in each mode; value is the rank, "-" until the server gives one.
        /// </summary>
        public UserRankData[] users = new UserRankData[]
        {
            new UserRankData(string.Empty, "-"), new UserRankData(string.Empty, "-"), new UserRankData(string.Empty, "-"), new UserRankData(string.Empty, "-"), new UserRankData(string.Empty, "-")
        };
    }
}
