using Assets.Game.Scripts.Model;
using UnityEngine;

namespace Assets.Game.Scripts.Rank
{
    /// <summary>
    /// 段位帮助类: the IO mode's rank and stars, read from the RankModel asset and kept in
    /// PlayerPrefs.
    /// </summary>
    public class RankHelper
    {
        #region 属性
        private static RankHelper _Instance;
        private RankModel _rankModel;
        /// <summary>
        /// 当前段位
        /// </summary>
        public int rank;
        /// <summary>
        /// 当前段位的星星数
        /// </summary>
        public int star;
        #endregion

        #region 构造方法
        private RankHelper()
        {
        }
        /// <summary>
        /// Created and initialised on first access.
        /// </summary>
        public static RankHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new RankHelper();
                    _Instance.Init();
                }
                return _Instance;
            }
        }
        #endregion

        #region 公开的方法
        /// <summary>
        /// 初始化: loads the model and the saved rank; the first rank row is the lowest rank.
        /// </summary>
        public void Init()
        {
            _rankModel = Resources.Load<RankModel>("Model/RankModel");
            rank = PlayerPrefs.GetInt("rank_Rank", _rankModel.rankDatas[0].rank);
            star = PlayerPrefs.GetInt("rank_Star", 0);
        }
        /// <summary>
        /// The row of this rank, or null when the model has none.
        /// </summary>
        public RankData GetRankData(int rank)
        {
            for (int i = 0; i < _rankModel.rankDatas.Length; i++)
            {
                if (_rankModel.rankDatas[i].rank == rank)
                {
                    return _rankModel.rankDatas[i];
                }
            }
            return null;
        }
        public RankData GetCurrentRankData()
        {
            return GetRankData(rank);
        }
        /// <summary>
        /// 计算段位: +1 for a win adds a star and moves up a rank when the rank's stars are full
        /// (never past the top rank); -1 for a loss takes a star, or with none left moves down a
        /// rank with its stars full but one, except at or below safeRank. Saves the result.
        /// </summary>
        public void CalculateRank(int value)
        {
            RankData data = GetCurrentRankData();
            if (value > 0)
            {
                star++;
                if (!data.isTopRank && star >= data.upgradeNeedStars)
                {
                    rank = data.nextRank;
                    star = 0;
                }
            }
            else if (value < 0)
            {
                if (star > 0)
                {
                    star--;
                }
                else if (rank > _rankModel.safeRank && GetRankData(data.previousRank) != null)
                {
                    rank = data.previousRank;
                    star = GetRankData(rank).upgradeNeedStars - 1;
                }
            }
            WriteLocalData();
        }
        /// <summary>
        /// The stars of every rank below the current one plus the current stars.
        /// </summary>
        public int GetCurrentTotalStar()
        {
            int total = star;
            RankData data = GetRankData(GetCurrentRankData().previousRank);
            while (data != null)
            {
                total += data.upgradeNeedStars;
                data = GetRankData(data.previousRank);
            }
            return total;
        }
        /// <summary>
        /// The inverse of GetCurrentTotalStar: climbs from the lowest rank while the total fills
        /// a rank's stars, stopping at the top rank.
        /// </summary>
        public void CalculateCurrentRankStarByTotalStar(int totalStar, out int rank, out int star)
        {
            RankData data = _rankModel.rankDatas[0];
            while (!data.isTopRank && totalStar >= data.upgradeNeedStars)
            {
                totalStar -= data.upgradeNeedStars;
                data = GetRankData(data.nextRank);
            }
            rank = data.rank;
            star = totalStar < 0 ? 0 : totalStar;
        }
        /// <summary>
        /// 写入本地数据
        /// </summary>
        public void WriteLocalData()
        {
            PlayerPrefs.SetInt("rank_Rank", rank);
            PlayerPrefs.SetInt("rank_Star", star);
        }
        #endregion
    }
}
