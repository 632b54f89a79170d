/*
 * The dub screen writes its labels through LanguageHelper, lets the player turn custom scream
 * records on or off, and records one clip per slot through MicrophoneHelper. Init attaches a press
 * handler to the back button, the switch and each record button, and Dispose detaches the same
 * handlers. Reset fills in the fixed labels and then calls refresh, which reads the switch and
 * each slot's record state from MicrophoneHelper. Every handler acts only on release and then
 * calls refresh again or leaves the screen.
 */
using System;
using Assets.Game.Scripts.Data;
using ELROREL.Core;
using UnityEngine;

namespace Assets.Game.Scripts.UI.Dub
{
    /// <summary>
    /// Dub screen: records the player's own screams, one button a slot, and switches them on for
    /// falling cars. Opened from UIClassicMode, which it returns to.
    /// </summary>
    [AddComponentMenu("Game/UI/Dub/UIDub")]
    public class UIDub : UIBase
    {
        public UILabel lab_Title;
        public UILabel lab_Switch;
        public UILabel lab_Back;
        public GameObject but_Back;
        public GameObject but_Switch;
        /// <summary>
        /// Shown while the custom records are on.
        /// </summary>
        public GameObject gam_SwitchOn;
        /// <summary>
        /// One record button a slot, with its label at the same index.
        /// </summary>
        public GameObject[] but_Records;
        /// <summary>
        /// Must be at least as long as but_Records, since refresh indexes both arrays with the same
        /// i.
        /// </summary>
        public UILabel[] lab_Records;

        public override void Init()
        {
            UIEventListener.Get(but_Back).onPress += onBackButtonPressHandler;
            UIEventListener.Get(but_Switch).onPress += onSwitchButtonPressHandler;
            for (int i = 0; i < but_Records.Length; i++)
            {
                // All record buttons share one handler, which tells them apart by the GameObject
                // that NGUI passes in.
                UIEventListener.Get(but_Records[i]).onPress += onRecordButtonPressHandler;
            }
        }

        public override void Reset()
        {
            lab_Title.text = LanguageHelper.Instance.GetString("DUB");
            lab_Back.text = LanguageHelper.Instance.GetString("BACK");

            refresh();
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Back).onPress -= onBackButtonPressHandler;
            UIEventListener.Get(but_Switch).onPress -= onSwitchButtonPressHandler;
            for (int i = 0; i < but_Records.Length; i++)
            {
                UIEventListener.Get(but_Records[i]).onPress -= onRecordButtonPressHandler;
            }
        }

        /// <summary>
        /// Shows the switch state and whether each slot holds a record.
        /// </summary>
        private void refresh()
        {
            bool enable = MicrophoneHelper.Instance.enableCustomRecords;
            lab_Switch.text = LanguageHelper.Instance.GetString(enable ? "ON" : "OFF");
            gam_SwitchOn.SetActive(enable);

            for (int i = 0; i < but_Records.Length; i++)
            {
                // For example, slot index 0 with a record reads the "RECORDED" text followed by "
                // 1", so slots are numbered from one.
                lab_Records[i].text = LanguageHelper.Instance.GetString(MicrophoneHelper.Instance.HasRecord(i) ? "RECORDED" : "RECORD") + " " + (i + 1);
            }
        }

        private void onSwitchButtonPressHandler(GameObject go, bool state)
        {
            // Acting only on release (state false) toggles once per tap rather than on both press
            // and release.
            if (!state)
            {
                MicrophoneHelper.Instance.SetEnableCustomRecords(!MicrophoneHelper.Instance.enableCustomRecords);
                refresh();
            }
        }

        private void onRecordButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // The slot is the pressed button's index in but_Records; a false result shows the
                // no-microphone alert, and refresh runs in either case.
                if (!MicrophoneHelper.Instance.Record(Array.IndexOf(but_Records, go)))
                {
                    gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("NO MICROPHONE"), null);
                }
                refresh();
            }
        }

        private void onBackButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // Closes this screen first, then opens UIClassicMode and calls its Reset.
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                gbb.GetUIManager.OpenUI<UIClassicMode>("UIClassicMode").Reset();
            }
        }
    }
}
