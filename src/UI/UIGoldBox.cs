/*
 * Runs the gold chest reward screen. `Reset` shows the chest's "create" animation with only the
 * open button visible. Pressing open plays a sound and the "open" animation.
 * `OnOpenAnimationFinishedHandler` then starts the reward particles and tween. When the tween
 * finishes, `getGold` is added to the saved balance and the continue button appears. Continue
 * closes the screen and invokes the handler that was passed to `Reset`.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using ELROREL.Core;
using System;
using Assets.Game.Scripts.Data;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIGoldBox")]
    public class UIGoldBox : UIBase
    {
        public AudioClip sound_GoldBox;
        public Animator ani_GoldBox;
        public UILabel lab_Gold;
        public UILabel lab_GetGold;
        public GameObject but_Open;
        public GameObject but_Continue;
        public ParticleSystem par_GetGold;
        public UIPlayTween twn_GetGold;
        /// <summary>
        /// Amount credited when the reward tween finishes. It is set by `Reset(int, Action)`.
        /// </summary>
        public int getGold;
        public System.Action onContinueHandler;

        public override void Init()
        {
            twn_GetGold.resetOnPlay = true;
            twn_GetGold.onFinished.Add(new EventDelegate(this.onUIPlayTweenFinished));
            UIEventListener.Get(but_Open).onPress += onOpenButtonPressHandler;
            UIEventListener.Get(but_Continue).onPress += onContinueButtonPressHandler;
        }

        /// <summary>
        /// Clears any handler left from an earlier use, so the overload below ends up with only the
        /// one it is given. The balance label shows the total before this reward.
        /// </summary>
        public override void Reset()
        {
            if (onContinueHandler != null)
            {
                onContinueHandler = null;
            }
            lab_Gold.text = GameLocalDataHelper.Instance.data.gold.ToString();
            but_Open.SetActive(true);
            but_Continue.SetActive(false);
            par_GetGold.Stop();
            ani_GoldBox.Play("create");
        }

        /// <summary>
        /// `Reset()` runs first because it clears `onContinueHandler`. Adding the handler before
        /// that call would lose it.
        /// </summary>
        public void Reset(int getGold, System.Action onContinueHandler)
        {
            Reset();
            this.getGold = getGold;
            lab_GetGold.text = "+" + getGold.ToString();
            this.onContinueHandler += onContinueHandler;
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Open).onPress -= onOpenButtonPressHandler;
            UIEventListener.Get(but_Continue).onPress -= onContinueButtonPressHandler;
        }

        /// <summary>
        /// Public and parameterless. It starts the reward effects and tween, whose completion
        /// credits the gold.
        /// </summary>
        public void OnOpenAnimationFinishedHandler()
        {
            par_GetGold.Play();
            twn_GetGold.Play(true);
        }

        /// <summary>
        /// Gold is credited and saved here, at tween end, not when the chest is opened. Closing the
        /// screen before the tween finishes would leave the balance unchanged.
        /// </summary>
        void onUIPlayTweenFinished()
        {
            GameLocalDataHelper.Instance.data.gold += getGold;
            GameLocalDataHelper.Instance.Save();
            lab_Gold.text = GameLocalDataHelper.Instance.data.gold.ToString();
            but_Continue.SetActive(true);
        }

        void onOpenButtonPressHandler(GameObject go, bool state)
        {
            if (state == false)
            {
                // The open button is hidden straight away, so it cannot be pressed again while the
                // chest animates.
                but_Open.SetActive(false);
                gbb.GetSoundManager.PlayEF(this.sound_GoldBox, 1f, 1f);
                ani_GoldBox.Play("open");
            }
        }

        void onContinueButtonPressHandler(GameObject go, bool state)
        {
            if (state == false)
            {
                // The screen is closed before the handler runs, so the handler can open other UI.
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                if (onContinueHandler != null)
                {
                    onContinueHandler();
                }
            }
        }
    }
}
