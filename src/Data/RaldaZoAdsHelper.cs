using Assets.Game.Scripts.RaldaZo;
using ELROREL.Sdk;
using System;
using System.Xml;

namespace Assets.Game.Scripts.Data
{
    /// <summary>
    /// 广告与统计帮助类: ads and statistics go to the RaldaZo SDK, gift codes to the RaldaZo
    /// server.
    /// </summary>
    public class RaldaZoAdsHelper
    {
        #region 属性
        /// <summary>
        /// Gold picked up in the current game, reported once when the game mode is destroyed.
        /// </summary>
        public static int InGameGoldAdd;
        private static RaldaZoAdsHelper _Instance;
        #endregion

        #region 构造方法
        private RaldaZoAdsHelper()
        {
        }
        public static RaldaZoAdsHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new RaldaZoAdsHelper();
                }
                return _Instance;
            }
        }
        #endregion

        #region 公开的方法
        /// <summary>
        /// Calls back with the gold the ad at this placement offers; 0 when no ad is ready.
        /// </summary>
        public void CheckIsShowAdButton(int placement, Action<int> callback)
        {
            int reward = RaldaZoSdkAds.GetAdReward(placement);
            if (callback != null)
            {
                callback(reward);
            }
        }
        /// <summary>
        /// 插屏广告
        /// </summary>
        public void ShowInterstitialAd(int placement)
        {
            RaldaZoSdkAds.ShowInterstitial(placement);
        }
        /// <summary>
        /// 视频广告: the callback gets whether it was watched, an error text and the rewards.
        /// </summary>
        public void ShowVideoAd(int placement, Action<bool, string, string> callback)
        {
            RaldaZoSdkAds.ShowVideo(placement, callback);
        }
        /// <summary>
        /// 关闭横幅广告
        /// </summary>
        public void CloseBannerView(int placement)
        {
            RaldaZoSdkAds.CloseBanner(placement);
        }
        /// <summary>
        /// 统计金币获得; kind is one of RaldaZoStatistics.GoldAdd or StatisticGoldAdd.
        /// </summary>
        public void StatisticsGoldAdd(int amount, int kind, string detail)
        {
            RaldaZoSdkStatistics.GoldAdd(amount, kind, detail);
        }
        /// <summary>
        /// 统计金币消耗
        /// </summary>
        public void StatisticsGoldUse(int amount, int kind)
        {
            RaldaZoSdkStatistics.GoldUse(amount, kind);
        }
        /// <summary>
        /// 提交礼包码: asks the RaldaZo server and calls back with its status and reward data;
        /// status "9" when the request fails.
        /// </summary>
        public void SubmitGiftCode(string code, Action<GiftCodeData> callback)
        {
            GiftCodeData giftCodeData = new GiftCodeData("9", string.Empty);
            try
            {
                XmlElement raldazo = RaldaZoRanklistHelper.Instance.Request("/MtGiftCodePbc.ashx" +
                    "?userId=" + UnityEngine.WWW.EscapeURL(RaldaZoRanklistHelper.Instance.identifier) +
                    "&code=" + UnityEngine.WWW.EscapeURL(code));
                giftCodeData = new GiftCodeData(raldazo.SelectSingleNode("status").InnerText, raldazo.SelectSingleNode("data").InnerText);
            }
            catch (Exception ex)
            {
                Debuger.Log("[RaldaZoAdsHelper]: SubmitGiftCode:" + ex);
            }
            if (callback != null)
            {
                callback(giftCodeData);
            }
        }
        #endregion
    }
}
