/*
 * Keeps the player's leaderboard identity (device identifier, nickname and a nickname-reset
 * counter) and exchanges scores and rankings with a remote HTTP server that answers in XML. Init
 * must run first: it sets the identifier and loads or creates the nickname in PlayerPrefs, and
 * both request methods then put these into their query strings. ReportScore sends the best scores
 * of each mode plus the total star count, and UpdateRanklist fetches five leaderboards and the
 * player's own rank in each. Both block on the network and report through an optional callback on
 * the calling thread instead of throwing.
 */
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.DataStruct;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using UnityEngine;
using WQ.Core;

namespace Assets.Game.Scripts.RaldaZo
{
    /// <summary>
    /// 义绘排行榜帮助类
    /// </summary>
    public class RaldaZoRanklistHelper
    {
        #region 属性
        /// <summary>
        /// Created lazily by the Instance getter on first access; there is no locking, so the first
        /// access decides which object every caller shares.
        /// </summary>
        private static RaldaZoRanklistHelper _Instance;
        /// <summary>
        /// 识别码
        /// </summary>
        public string identifier;
        /// <summary>
        /// 昵称
        /// </summary>
        public string raldazo_Nickname;
        /// <summary>
        /// 重置昵称的次数
        /// </summary>
        public int raldazo_ResetNicknameTimes;
        /// <summary>
        /// 服务器地址: the RaldaZo server's base address, a setting the host and tests change.
        /// </summary>
        public static string baseAddress = "http://www.rankserver.example:7079";
        #endregion

        #region 构造方法
        private RaldaZoRanklistHelper()
        {
        }
        public static RaldaZoRanklistHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new RaldaZoRanklistHelper();
                }
                return _Instance;
            }
        }
        #endregion

        #region 公开的方法
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // Unity's per-device identifier; it becomes the userId sent with every request, so it
            // must be set before ReportScore or UpdateRanklist run.
            identifier = SystemInfo.deviceUniqueIdentifier;

            Debuger.Log("[RaldaZoRanklistHelper]: Init: identifier = " + identifier);

            ReadLocalData();
            // Written straight back so that a nickname created in ReadLocalData is kept for later
            // sessions.
            WriteLocalData();
        }
        /// <summary>
        /// 上报游戏得分
        /// </summary>
        /// <param name="callback"></param>
        public void ReportScore(Action<bool> callback = null)
        {
            // Stays false unless the server's reply is read and its status is "0"; any exception
            // in between leaves it false.
            bool result = false;
            try
            {
                // Values are concatenated as text, so a bestScore of 1200 becomes "&eScore=1200";
                // only the identifier and nickname go through URL escaping.
                XmlElement raldazo = Request("/MtReportScorePbc.ashx" +
                    "?userId=" + WWW.EscapeURL(identifier) +
                    "&userName=" + WWW.EscapeURL(raldazo_Nickname) +
                    "&eScore=" + GameLocalDataHelper.Instance.data.bestScore +
                    "&dScore=" + GameLocalDataHelper.Instance.data.bestScoreDestroyMode +
                    "&cScore=" + GameLocalDataHelper.Instance.data.bestScoreCollectionMode +
                    "&oTime=" + GameLocalDataHelper.Instance.data.bestTimeOccupyMode +
                    "&mStar=" + Rank.RankHelper.Instance.GetCurrentTotalStar());
                // A reply with no status element makes SelectSingleNode return null, and the
                // resulting exception is caught below as a failure.
                result = raldazo.SelectSingleNode("status").InnerText == "0";
            }
            catch (Exception ex)
            {
                Debuger.Log("[RaldaZoRanklistHelper]: ReportScore:" + ex);
            }
            // The callback runs after the catch, so the caller hears back once whether the request
            // worked or not.
            if (callback != null)
            {
                callback(result);
            }
        }
        /// <summary>
        /// Sends a GET for the path and query to the server at baseAddress and returns the root of
        /// its XML reply; throws when the request or the reply fails.
        /// </summary>
        public XmlElement Request(string pathAndQuery)
        {
            // Synchronous: GetResponse blocks until the server answers, and a non-success HTTP
            // status or an unreachable host surfaces as a WebException.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(baseAddress + pathAndQuery);
            request.Method = "GET";
            string returnValue;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader readStream = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                returnValue = readStream.ReadToEnd();
            }
            XmlDocument xml = new XmlDocument();
            // With no resolver the parser does not fetch external DTDs or entities named in the
            // reply.
            xml.XmlResolver = null;
            xml.LoadXml(returnValue);
            return xml.DocumentElement;
        }
        /// <summary>
        /// 更新排行榜
        /// </summary>
        /// <param name="callback"></param>
        public void UpdateRanklist(Action<bool, RanklistData> callback = null)
        {
            // Starts true and only an exception clears it, so a reply that lacks some rank nodes
            // still counts as success with those entries left empty.
            bool result = true;
            RanklistData ranklistData = new RanklistData();

            string returnValue = string.Empty;
            // Builds the same kind of URL that Request composes, but this method does its own GET
            // and parsing.
            string url =
            baseAddress + "/MtGetRankPbc.ashx" +
            "?userId=" + identifier +
            "&userName=" + WWW.EscapeURL(raldazo_Nickname)
            ;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

                request.Method = "GET";
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                using (Stream responseStream = response.GetResponseStream())
                {
                    StreamReader readStream = new StreamReader(responseStream, Encoding.UTF8);
                    returnValue = readStream.ReadToEnd();
                    readStream.Close();
                    responseStream.Close();
                }
                response.Close();

                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.LoadXml(returnValue);
                // Slots 0 to 4 below are classic, destroy, collection, timed and total-star, the
                // same order for ranklists and users.
                XmlElement raldazo = xml.DocumentElement;

                // 经典模式
                ranklistData.ranklists[0] = getRanklistData(raldazo.SelectSingleNode("eRank") as XmlElement);
                // 破坏模式
                ranklistData.ranklists[1] = getRanklistData(raldazo.SelectSingleNode("dRank") as XmlElement);
                // 收集模式
                ranklistData.ranklists[2] = getRanklistData(raldazo.SelectSingleNode("cRank") as XmlElement);
                // 限时模式
                ranklistData.ranklists[3] = getRanklistData(raldazo.SelectSingleNode("oRank") as XmlElement);
                // 总星星数
                ranklistData.ranklists[4] = getRanklistData(raldazo.SelectSingleNode("mRank") as XmlElement);

                // 经典模式
                XmlElement userRank_0 = raldazo.SelectSingleNode("eUserRank/rank") as XmlElement;
                // A missing own-rank node leaves users[0] at whatever RanklistData starts with;
                // the same holds for the four checks that follow.
                if (userRank_0 != null)
                {
                    ranklistData.users[0] = getUserRankData(userRank_0);
                }
                // 破坏模式
                XmlElement userRank_1 = raldazo.SelectSingleNode("dUserRank/rank") as XmlElement;
                if (userRank_1 != null)
                {
                    ranklistData.users[1] = getUserRankData(userRank_1);
                }
                // 收集模式
                XmlElement userRank_2 = raldazo.SelectSingleNode("cUserRank/rank") as XmlElement;
                if (userRank_2 != null)
                {
                    ranklistData.users[2] = getUserRankData(userRank_2);
                }
                // 限时模式
                XmlElement userRank_3 = raldazo.SelectSingleNode("oUserRank/rank") as XmlElement;
                if (userRank_3 != null)
                {
                    ranklistData.users[3] = getUserRankData(userRank_3);
                }
                // 总星星数
                XmlElement userRank_4 = raldazo.SelectSingleNode("mUserRank/rank") as XmlElement;
                if (userRank_4 != null)
                {
                    ranklistData.users[4] = getUserRankData(userRank_4);
                }

            }
            catch (Exception ex)
            {
                // ranklistData is still passed to the callback on failure, holding any slots
                // filled before the exception.
                result = false;
                Debuger.Log("[RaldaZoRanklistHelper]: UpdateRanklist:" + ex);
            }
            if (callback != null)
            {
                callback(result, ranklistData);
            }
        }
        /// <summary>
        /// 读取本地数据
        /// </summary>
        public void ReadLocalData()
        {
            raldazo_Nickname = PlayerPrefs.GetString("raldazo_Nickname");
            // PlayerPrefs.GetString returns an empty string for a missing key, so this branch runs
            // on a first launch.
            if (string.IsNullOrEmpty(raldazo_Nickname))
            {
                raldazo_Nickname = string.Empty;
                // Each name part file is a comma-separated list; a missing resource makes Load
                // return null and the .text access throws out of Init.
                string[] firstNames = Resources.Load<TextAsset>("Config/RaldaZo/firstnames").text.Split(',');
                string[] middleNames = Resources.Load<TextAsset>("Config/RaldaZo/middlenames").text.Split(',');
                string[] lastNames = Resources.Load<TextAsset>("Config/RaldaZo/lastnames").text.Split(',');
                // Random.Range with int bounds excludes the maximum, so for "A,B,C" the index is
                // 0, 1 or 2.
                raldazo_Nickname = firstNames[UnityEngine.Random.Range(0, firstNames.Length)] + middleNames[UnityEngine.Random.Range(0, middleNames.Length)] + lastNames[UnityEngine.Random.Range(0, lastNames.Length)];

                // The stored nickname therefore comes out as "YOU" whenever nothing was saved
                // before.
                raldazo_Nickname = "YOU";
            }
            // Defaults to 0 when the key has never been written.
            raldazo_ResetNicknameTimes = PlayerPrefs.GetInt("raldazo_ResetNicknameTimes", 0);
        }
        /// <summary>
        /// 写入本地数据
        /// </summary>
        public void WriteLocalData()
        {
            // Only updates PlayerPrefs' values; Unity writes them to disk on its own schedule or
            // on PlayerPrefs.Save.
            PlayerPrefs.SetString("raldazo_Nickname", raldazo_Nickname);
            PlayerPrefs.SetInt("raldazo_ResetNicknameTimes", raldazo_ResetNicknameTimes);
        }
        #endregion

        #region 私有的方法
        List<UserRankData> getRanklistData(XmlElement xe)
        {
            List<UserRankData> ranklist = new List<UserRankData>();
            // A missing or empty list node gives an empty list rather than null, so every
            // ranklists slot holds a list.
            if (xe != null && xe.HasChildNodes)
            {
                foreach (XmlNode node in xe.ChildNodes)
                {
                    // Each child is cast with as; a child that is not an element becomes null and
                    // getUserRankData throws, which UpdateRanklist catches as a failed update.
                    ranklist.Add(getUserRankData(node as XmlElement));
                }
            }
            return ranklist;
        }
        UserRankData getUserRankData(XmlElement xe)
        {
            // The element's text is the first argument and its value attribute the second;
            // GetAttribute returns an empty string when the attribute is absent.
            return new UserRankData(xe.InnerText, xe.GetAttribute("value"));
        }
        #endregion
    }
}
