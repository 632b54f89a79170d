/*
 * Rank table assets: each RankData row describes one rank with its neighbouring ranks, the stars
 * needed to rise, player-count bounds and display names. RankModel holds all the rows together
 * with the protected rank threshold.
 */
using UnityEngine;
using System;
namespace Assets.Game.Scripts.Model
{
    /// <summary>
    /// Serializable so the rows are stored and edited inside the RankModel asset's array.
    /// </summary>
    [Serializable]
    public class RankData
    {
        //排名
        public int rank;
        public int previousRank;
        public int nextRank;
        public bool isTopRank;
        public int upgradeNeedStars;
        public int minRankPlayerNumber;
        public int maxRankPlayerNumber;
        //头像图集中的图片名称
        public string spriteName;
        public string name_CN;
        public string name_EN;
    }
    /// <summary>
    /// 段位模型
    /// </summary>
    [CreateAssetMenu(fileName = "New Rank Model", menuName = "Model/RankModel")]
    public class RankModel : ScriptableObject
    {
        /// <summary>
        /// 段位保护,不降段
        /// <para>小于等于这个段位不降段</para>
        /// </summary>
        public int safeRank;
        public RankData[] rankDatas;
    }
}
