using System.Collections.Generic;
using UnityEngine;
using Assets.Game.Scripts.Data;

namespace Assets.Game.Scripts
{
    /// <summary>
    /// 多语言帮助类: the game's texts are keyed by their English wording; in Chinese the key is
    /// looked up in the table at Resources/Config/Language/CN (one "key TAB text" pair a line).
    /// </summary>
    public class LanguageHelper
    {
        #region 属性
        public const string PATH_CN = "Config/Language/CN";

        private static LanguageHelper _Instance;

        private Dictionary<string, string> _cnTable;
        #endregion

        #region 构造方法
        private LanguageHelper()
        {
        }

        public static LanguageHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new LanguageHelper();
                }
                return _Instance;
            }
        }
        #endregion

        #region 公开的方法
        /// <summary>
        /// The text for this key in the language of the local data. English, and a key the table
        /// lacks, give the key itself.
        /// </summary>
        public string GetString(string key)
        {
            if (GameLocalDataHelper.Instance.data.language != LanguageType.CN)
            {
                return key;
            }
            if (_cnTable == null)
            {
                _cnTable = loadTable(PATH_CN);
            }
            string text;
            return _cnTable.TryGetValue(key, out text) ? text : key;
        }
        #endregion

        #region 私有的方法
        private Dictionary<string, string> loadTable(string path)
        {
            Dictionary<string, string> table = new Dictionary<string, string>();
            string[] lines = Resources.Load<TextAsset>(path).text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string[] pair = lines[i].TrimEnd('\r').Split('\t');
                if (pair.Length == 2)
                {
                    table[pair[0]] = pair[1];
                }
            }
            return table;
        }
        #endregion
    }
}
