/*
 * Main screen for the IO game mode. It shows localized labels and the player's rank panel, and has
 * back and start buttons. Back returns to the start screen. Start selects the IO mode and opens
 * the matching screen. Only when matching completes does this screen close and the selected scene
 * load.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Data;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIIOMode")]
    public class UIIOMode : UIBase
    {
        public UILabel lab_StartGame;
        public UILabel lab_IOMode;
        public GameObject but_Back;
        public GameObject but_StartGame;
        public UIRank ui_UIRank;
        public UIPlayTween pt_IOMode;

        public override void Init()
        {
            pt_IOMode.resetOnPlay = true;
            UIEventListener.Get(but_Back).onPress += onBackButtonPressHandler;
            UIEventListener.Get(but_StartGame).onPress += onStartGameButtonPressHandler;
        }

        public override void Reset()
        {
            lab_StartGame.text = LanguageHelper.Instance.GetString("START GAME");
            lab_IOMode.text = LanguageHelper.Instance.GetString("IO MODE");
            // Refreshes the rank panel each time this screen is reset, so it reflects the current
            // rank and stars.
            ui_UIRank.Reset();
            pt_IOMode.Play(true);
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Back).onPress -= onBackButtonPressHandler;
            UIEventListener.Get(but_StartGame).onPress -= onStartGameButtonPressHandler;
        }

        void onBackButtonPressHandler(GameObject go, bool state)
        {
            if (state == false)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                // Closes this screen before opening and resetting the start screen.
                gbb.GetUIManager.OpenUI<UIStart>("UIStart").Reset();
            }
        }

        void onStartGameButtonPressHandler(GameObject go, bool state)
        {
            if (state == false)
            {
                // The mode type is set before matching begins, so the later scene load picks up IO
                // mode.
                BaseGameMode.SelectGameModeType = GameModeType.IOMode;
                // This screen stays open under the matching screen. The callback runs only on a
                // successful match; if matching is exited, nothing here is closed or loaded.
                gbb.GetUIManager.OpenUI<UIMatching>("UIMatching").Reset(() =>
                {
                    gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                    BaseGameMode.LoadSceneBySelect(true);
                });
            }
        }
    }
}
