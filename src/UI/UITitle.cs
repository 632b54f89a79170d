using System;
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// Title of the chosen mode, shown when a mode starts at once; closes and calls back when its
    /// tween ends.
    /// </summary>
    [AddComponentMenu("Game/UI/UITitle")]
    public class UITitle : UIBase
    {
        public UILabel lab_Title;
        public UIPlayTween playTween;
        public Action callback;

        public override void Init()
        {
            playTween.resetOnPlay = true;
            playTween.onFinished.Add(new EventDelegate(onUIPlayTweenFinishedHandler));
        }

        public override void Reset()
        {
            lab_Title.text = getGameModeString(BaseGameMode.SelectGameModeType);
        }

        /// <summary>
        /// Replaces any earlier callback, so only the latest caller is told.
        /// </summary>
        public void Play(Action callback)
        {
            Reset();
            this.callback = callback;
            playTween.Play(true);
        }

        public override void Dispose()
        {
            playTween.onFinished.Clear();
        }

        private string getGameModeString(GameModeType type)
        {
            switch (type)
            {
                case GameModeType.EndlessMode: return LanguageHelper.Instance.GetString("ENDLESS MODE");
                case GameModeType.OccupyMode: return LanguageHelper.Instance.GetString("OCCUPY MODE");
                case GameModeType.DestroyMode: return LanguageHelper.Instance.GetString("DESTROY MODE");
                case GameModeType.CollectionMode: return LanguageHelper.Instance.GetString("COLLECTION MODE");
                case GameModeType.IOMode: return LanguageHelper.Instance.GetString("IO MODE");
            }

            return LanguageHelper.Instance.GetString("RANDOM");
        }

        /// <summary>
        /// The title closes before the callback runs, so the callback may open the game screen.
        /// </summary>
        private void onUIPlayTweenFinishedHandler()
        {
            gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
            if (callback != null)
            {
                callback();
            }
        }
    }
}
