namespace Assets.Game.Scripts.Data
{
    /// <summary>
    /// 统计类型: the kinds passed to RaldaZoAdsHelper.StatisticsGoldAdd.
    /// </summary>
    public static class RaldaZoStatistics
    {
        /// <summary>
        /// Where added gold came from (1, passed as a number, is gold picked up in a game).
        /// </summary>
        public static class GoldAdd
        {
            public const int GiftCode = 3;
        }
    }
}
