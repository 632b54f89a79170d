/*
 * Shows a gold reward popup. `Show` sets the amount text and plays a sound, a particle effect and
 * a tween. A click anywhere on the popup closes it. The click handler is attached in `Init` and
 * removed in `Dispose`.
 */
using ELROREL.Core;
using UnityEngine;
using Assets.Game.Scripts.GameMode;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIGetGold")]
    public class UIGetGold : UIBase
    {
        public AudioSource myAudioSource;
        public ParticleSystem myParticleSystem;
        public UIPlayTween myPlayTween;
        public UILabel lab_Gold;

        public override void Init()
        {
            myPlayTween.resetOnPlay = true;

            UIEventListener.Get(myGameObject).onClick += onClickHandler;
        }

        public override void Reset()
        {
        }

        public override void Dispose()
        {
            UIEventListener.Get(myGameObject).onClick -= onClickHandler;
        }

        /// <summary>
        /// The text is displayed as given. Callers pass an already formatted string such as "+500".
        /// </summary>
        public void Show(string text)
        {
            lab_Gold.text = text;
            myAudioSource.Play();
            myParticleSystem.Play();
            myPlayTween.Play(true);
        }

        void onClickHandler(GameObject go)
        {
            gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
        }
    }
}
