namespace Assets.Game.Scripts.Data
{
    /// <summary>
    /// Gold-add kinds from ads, passed to RaldaZoAdsHelper.StatisticsGoldAdd.
    /// </summary>
    public static class StatisticGoldAdd
    {
        /// <summary>
        /// Gold from the result screen's video ad.
        /// </summary>
        public const int ResultVideoAd = 2;
    }
}
