/*
 * Drives the dub screen from the start menu: records the second slot, turns the switch on, then
 * starts a game and drops the player until a sound source plays that record. Press and RunUntil
 * from GameTest step the engine between checks.
 */
using System.Linq;
using Assets.Game.Scripts;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.UI;
using Assets.Game.Scripts.UI.Dub;
using ELROREL.Core;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The dub screen: recording a scream slot, the switch that makes falling cars use the records, and back.
    /// </summary>
    [Collection("Engine")]
    public class DubTests : GameTest
    {
        [Fact]
        public void ARecordedScreamIsWhatAFallingCarPlaysWhenSwitchedOn()
        {
            StartToMenu();
            Press("but_ClassicMode");
            Press("but_Dub");
            UIDub dub = gbb.GetUIManager.OpenUI<UIDub>("Dub/UIDub");
            // Find sees only active listeners, so the start button is hidden while the dub screen
            // is up.
            Assert.Null(Find("but_StartGame"));

            Press("but_Record2");
            Assert.True(MicrophoneHelper.Instance.HasRecord(1));
            Assert.False(MicrophoneHelper.Instance.HasRecord(0));
            // Slot indexes are zero-based, so but_Record2 fills slot 1 and leaves a single clip.
            Assert.Single(MicrophoneHelper.Instance.records);
            Assert.StartsWith(LanguageHelper.Instance.GetString("RECORDED"), dub.lab_Records[1].text);
            Assert.False(MicrophoneHelper.Instance.enableCustomRecords);
            Press("but_Switch");
            Assert.True(MicrophoneHelper.Instance.enableCustomRecords);
            Assert.True(dub.gam_SwitchOn.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("microphone_EnableCustomRecords"));

            Press("but_Back");
            Assert.True(Find("but_StartGame") != null);
            // Unity's == reports a destroyed screen as null.
            Assert.True(dub == null);

            // A finished tutorial lets the game run at once.
            GameLocalDataHelper.Instance.data.guid = 3;
            Press("but_StartGame");
            RunUntil(() => BaseGameMode.Instance.flow == GameFlow.RunGame && Time.timeScale > 0, 10);
            // The lone clip sits at index 0 even though it was recorded into slot 1.
            AudioClip record = MicrophoneHelper.Instance.records[0];
            // Off the edge of the placeholder ground, with nothing below.
            BaseGameMode.Instance.personPlayer.myController.myRigidbody.position = new Vector3(40, 5, 0);
            // Inactive sources are searched too.
            RunUntil(() => gbb.GetSoundManager.gameObject.GetComponentsInChildren<AudioSource>(true).Any(s => s.clip == record), 3);
        }
    }
}
