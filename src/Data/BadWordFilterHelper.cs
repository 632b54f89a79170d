using System;
using UnityEngine;

namespace Assets.Game.Scripts.Data
{
    /// <summary>
    /// 敏感词过滤: checks nicknames against the word list in Config/RaldaZo/badwords (one word a
    /// line).
    /// </summary>
    public class BadWordFilterHelper
    {
        private static BadWordFilterHelper _Instance;
        private string[] _words;

        private BadWordFilterHelper()
        {
            _words = Resources.Load<TextAsset>("Config/RaldaZo/badwords").text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
        public static BadWordFilterHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new BadWordFilterHelper();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// True when the text contains any listed word, ignoring case.
        /// </summary>
        public bool IsContainsBadWord(string text)
        {
            for (int i = 0; i < _words.Length; i++)
            {
                if (text.IndexOf(_words[i], StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
