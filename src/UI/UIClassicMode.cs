/*
 * Mode selection screen: the arrow buttons step a static index through the modes textures,
 * wrapping at both ends, and show the matching picture and localized name. Start turns the index
 * into a GameModeType, replaces Random with a random mode, and loads the scene. For IO mode it
 * first goes through a matching screen. The index is static, so the choice persists between
 * openings of the panel.
 */
using System;
using UnityEngine;
using Assets.Game.Scripts.Data;
using ELROREL.Core.Manager;
using ELROREL.Core;
using Assets.Game.Scripts.UI.Dub;
using Assets.Game.Scripts.GameMode;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// classic mode ui.
    /// </summary>
    [AddComponentMenu("Game/UI/UIClassicMode")]
    public class UIClassicMode : UIBase
    {
        /// <summary>
        /// Index into both modes and getGameModeString; it starts at 1, the endless entry, and is
        /// kept across panel instances.
        /// </summary>
        public static int SelectGameModeId = 1;

        public UILabel lab_StartGame;
        public UILabel lab_Dub;
        public UILabel lab_Title;
        public UILabel lab_GameMode;
        public GameObject but_Back;
        public GameObject but_StartGame;
        public GameObject but_LeftArrow;
        public GameObject but_RightArrow;
        public GameObject but_Dub;
        public UITexture mode;
        public UIPlayTween pt_Mode;
        public Texture2D[] modes;

        /// <summary>
        /// 引导
        /// </summary>
        public GameObject guid_Arrow;

        public override void Init()
        {
            pt_Mode.resetOnPlay = true;

            UIEventListener.Get(but_Back).onPress += onBackButtonPressHandler;
            UIEventListener.Get(but_StartGame).onPress += onStartGameButtonPressHandler;
            UIEventListener.Get(but_LeftArrow).onPress += onLeftArrowButtonPressHandler;
            UIEventListener.Get(but_RightArrow).onPress += onRightArrowButtonPressHandler;
            UIEventListener.Get(but_Dub).onPress += onDubButtonPressHandler;
        }

        /// <summary>
        /// Refreshes the localized labels and shows the current mode.
        /// </summary>
        public override void Reset()
        {
            lab_StartGame.text = LanguageHelper.Instance.GetString("START GAME");
            lab_Dub.text = LanguageHelper.Instance.GetString("DUB");

            lab_Title.text = LanguageHelper.Instance.GetString("SELECT MODE");

            setSelectGameModeId();

            // The guide arrow shows while the guide step is below 2, and the start button raises
            // the step to 2.
            guid_Arrow.SetActive(GameLocalDataHelper.Instance.data.guid < 2);
            // The arrows are hidden while the games count is 0, so a first-time player can only
            // start the stored mode.
            but_LeftArrow.SetActive(GameLocalDataHelper.Instance.data.games != 0);
            but_RightArrow.SetActive(GameLocalDataHelper.Instance.data.games != 0);
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Back).onPress -= onBackButtonPressHandler;
            UIEventListener.Get(but_StartGame).onPress -= onStartGameButtonPressHandler;
            UIEventListener.Get(but_LeftArrow).onPress -= onLeftArrowButtonPressHandler;
            UIEventListener.Get(but_RightArrow).onPress -= onRightArrowButtonPressHandler;
            UIEventListener.Get(but_Dub).onPress -= onDubButtonPressHandler;
        }

        /// <summary>
        /// Wraps the index: −1 becomes the last entry, and modes.Length becomes 0. With six
        /// textures, pressing right at 5 gives 6 and then 0.
        /// </summary>
        private void setSelectGameModeId()
        {
            if (SelectGameModeId < 0)
            {
                SelectGameModeId = modes.Length - 1;
            }
            else
            {
                if (SelectGameModeId > modes.Length - 1)
                {
                    SelectGameModeId = 0;
                }
            }

            // The texture at the index is shown at its pixel size, and the tween replays so each
            // change animates.
            mode.mainTexture = modes[SelectGameModeId];
            mode.MakePixelPerfect();
            lab_GameMode.text = getGameModeString(SelectGameModeId);

            pt_Mode.Play(true);
        }

        /// <summary>
        /// Maps ids 0 to 5 to localization keys; any other id gives "None". The order must match
        /// the modes array and the GameModeType values cast from the same index.
        /// </summary>
        private string getGameModeString(int id)
        {
            switch (id)
            {
                case 0: return LanguageHelper.Instance.GetString("RANDOM");
                case 1: return LanguageHelper.Instance.GetString("ENDLESS MODE");
                case 2: return LanguageHelper.Instance.GetString("OCCUPY MODE");
                case 3: return LanguageHelper.Instance.GetString("DESTROY MODE");
                case 4: return LanguageHelper.Instance.GetString("COLLECTION MODE");
                case 5: return LanguageHelper.Instance.GetString("IO MODE");
            }

            return "None";
        }

        private void onBackButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                gbb.GetUIManager.OpenUI<UIStart>("UIStart").Reset();
            }
        }

        private void onStartGameButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                if (GameLocalDataHelper.Instance.data.guid < 2)
                {
                    GameLocalDataHelper.Instance.data.guid = 2;
                }

                GameModeType gm = (GameModeType)SelectGameModeId;
                // Random.Range with ints excludes the upper bound, so Random yields values 1
                // through 4 only and never 0 or 5.
                BaseGameMode.SelectGameModeType = gm == GameModeType.Random ? (GameModeType)UnityEngine.Random.Range(1, 5) : gm;

                if (BaseGameMode.SelectGameModeType == GameModeType.IOMode)
                {
                    // For IO mode, closing this panel and loading the scene wait until the
                    // matching screen invokes the callback.
                    gbb.GetUIManager.OpenUI<UIMatching>("UIMatching").Reset(() =>
                    {
                        gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                        BaseGameMode.LoadSceneBySelect(true);
                    });
                }
                else
                {
                    gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                    BaseGameMode.LoadSceneBySelect(true);
                }
            }
        }

        private void onLeftArrowButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                SelectGameModeId--;
                setSelectGameModeId();
            }
        }

        private void onRightArrowButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                SelectGameModeId++;
                setSelectGameModeId();
            }
        }

        private void onDubButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // Closes this panel and opens and resets the dub screen in its place.
                gbb.GetUIManager.CloseUI(myGameObject);
                gbb.GetUIManager.OpenUI<UIDub>("Dub/UIDub").Reset();
            }
        }
    }
}
