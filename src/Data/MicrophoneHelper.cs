using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Scripts.Data
{
    /// <summary>
    /// 录音帮助类: records the player's own screams into slots through the first microphone;
    /// with enableCustomRecords on, falling cars scream with these records instead of the
    /// built-in ones.
    /// </summary>
    public class MicrophoneHelper
    {
        #region 属性
        /// <summary>
        /// 录音槽数量
        /// </summary>
        public const int RECORD_COUNT = 3;
        /// <summary>
        /// Seconds each record lasts.
        /// </summary>
        public const int RECORD_LENGTH = 2;
        private const int FREQUENCY = 44100;
        private static MicrophoneHelper _Instance;
        private AudioClip[] _slots = new AudioClip[RECORD_COUNT];
        /// <summary>
        /// 是否使用自定义录音; saved in PlayerPrefs.
        /// </summary>
        public bool enableCustomRecords;
        /// <summary>
        /// The recorded clips of the filled slots.
        /// </summary>
        public AudioClip[] records = new AudioClip[0];
        #endregion

        #region 构造方法
        private MicrophoneHelper()
        {
            enableCustomRecords = PlayerPrefs.GetInt("microphone_EnableCustomRecords", 0) == 1;
        }
        public static MicrophoneHelper Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new MicrophoneHelper();
                }
                return _Instance;
            }
        }
        #endregion

        #region 公开的方法
        public bool RecordsIsNullOrEmpty()
        {
            return records == null || records.Length == 0;
        }
        public bool HasRecord(int slot)
        {
            return _slots[slot] != null;
        }
        /// <summary>
        /// Starts recording RECORD_LENGTH seconds into the slot, replacing what it held; false when
        /// there is no microphone.
        /// </summary>
        public bool Record(int slot)
        {
            if (Microphone.devices.Length == 0)
            {
                return false;
            }
            // A recording that does not loop stops by itself once the clip is full.
            _slots[slot] = Microphone.Start(Microphone.devices[0], false, RECORD_LENGTH, FREQUENCY);
            List<AudioClip> clips = new List<AudioClip>();
            for (int i = 0; i < _slots.Length; i++)
            {
                if (_slots[i] != null)
                {
                    clips.Add(_slots[i]);
                }
            }
            records = clips.ToArray();
            return true;
        }
        /// <summary>
        /// Turns the custom records on or off and saves the switch.
        /// </summary>
        public void SetEnableCustomRecords(bool enable)
        {
            enableCustomRecords = enable;
            PlayerPrefs.SetInt("microphone_EnableCustomRecords", enable ? 1 : 0);
        }
        #endregion
    }
}
