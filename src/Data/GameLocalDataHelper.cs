using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Assets.Game.Scripts.Data
{
    /// <summary>
    /// 本地数据: everything the game keeps on the device between runs.
    /// </summary>
    [Serializable]
    public class GameLocalData
    {
        public int gold;
        public int debris;
        /// <summary>
        /// Finished games, kills and deaths of the person player.
        /// </summary>
        public int games;
        public int kills;
        public int deaths;
        /// <summary>
        /// The step the beginner's guide has reached.
        /// </summary>
        public int guid;
        /// <summary>
        /// 0 is button control, 1 the joystick.
        /// </summary>
        public int controlMode;
        public int selectCarID;
        public List<int> ownedCarIDs = new List<int>();
        public int bestScore;
        public int bestScoreDestroyMode;
        public int bestScoreCollectionMode;
        public int bestScoreOccupyMode;
        /// <summary>
        /// Shortest occupy time in seconds; 0 until the first occupy game is won.
        /// </summary>
        public int bestTimeOccupyMode;
        /// <summary>
        /// One of the LanguageType values.
        /// </summary>
        public int language = LanguageType.EN;
        public bool isEnableListener = true;
        public bool isEnableShadow = true;
    }

    /// <summary>
    /// 本地数据帮助类: reads the local data from PlayerPrefs on first use and writes it back on Save.
    /// </summary>
    public class GameLocalDataHelper
    {
        #region 属性
        /// <summary>
        /// The PlayerPrefs key the data is kept under, as JSON.
        /// </summary>
        public const string KEY_DATA = "GameLocalData";
        /// <summary>
        /// The car a first start owns and selects.
        /// </summary>
        public const int FIRST_CAR_ID = 1;

        private static readonly JsonSerializerOptions _JsonOptions = new JsonSerializerOptions { IncludeFields = true };
        private static GameLocalDataHelper _Instance;

        public GameLocalData data;
        #endregion

        #region 构造方法
        private GameLocalDataHelper()
        {
            Load();
        }

        public static GameLocalDataHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new GameLocalDataHelper();
                }
                return _Instance;
            }
        }
        #endregion

        #region 公开的方法
        /// <summary>
        /// Reads the data from PlayerPrefs, dropping unsaved changes. With nothing saved yet it is a
        /// first start: one car owned and selected, sound on, English.
        /// </summary>
        public void Load()
        {
            string json = PlayerPrefs.GetString(KEY_DATA);
            if (string.IsNullOrEmpty(json))
            {
                data = new GameLocalData();
                data.ownedCarIDs.Add(FIRST_CAR_ID);
                data.selectCarID = FIRST_CAR_ID;
            }
            else
            {
                data = JsonSerializer.Deserialize<GameLocalData>(json, _JsonOptions);
            }
        }

        /// <summary>
        /// Writes the data to PlayerPrefs.
        /// </summary>
        public void Save()
        {
            PlayerPrefs.SetString(KEY_DATA, JsonSerializer.Serialize(data, _JsonOptions));
        }
        #endregion
    }
}
