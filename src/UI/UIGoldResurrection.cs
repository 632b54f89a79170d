/*
 * Offers a resurrection for gold with a three-second countdown. `Reset` plays the intro tween and
 * prepares a one-second timer. The timer is registered only when that tween finishes, so the
 * countdown starts after the intro. If it reaches zero the screen closes and the fail callback
 * runs; pressing confirm stops the timer, closes the screen and runs the success callback.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using ELROREL.Core;
using ELROREL.Core.Manager;
using System;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIGoldResurrection")]
    public class UIGoldResurrection : UIBase
    {
        public UIPlayTween twe_main;
        public UILabel lab_Tips;
        public UILabel lab_Countdown;
        public GameObject but_Confirm;
        public Action successCallback;
        public Action failCallback;

        private int _count;
        /// <summary>
        /// Created in each `Reset` and registered with the timer manager in the tween-finished
        /// handler. It stops itself at zero or when confirm is pressed.
        /// </summary>
        protected Timer _timer;

        public override void Init()
        {
            twe_main.resetOnPlay = true;
            twe_main.onFinished.Add(new EventDelegate(onUIPlayTweenFinishedHandler));

            UIEventListener.Get(but_Confirm).onPress += onConfirmButtonPressHandler;
        }

        public override void Reset()
        {
            // The cost shown is the literal 100 joined to the localized text.
            lab_Tips.text = 100 + " " + LanguageHelper.Instance.GetString("GOLD RESURRECT");
            twe_main.Play(true);
            _count = 3;
            lab_Countdown.text = _count.ToString();
            // Ticks once per second after registration. From 3 it goes 2 (label and sound), 1
            // (label and sound), then 0, which stops the timer and calls `setFail`. So failure
            // comes about three seconds after the intro ends.
            _timer = new Timer((Timer t) =>
            {
                _count--;
                if (_count > 0)
                {
                    lab_Countdown.text = _count.ToString();
                    gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Countdown, 1f, 1f);
                }
                else
                {
                    t.state = TimerStateType.Stop;
                    setFail();
                }
            }, 1f, -1, TimerStateType.Normal);
        }

        /// <summary>
        /// `Reset()` runs first, then any callbacks from earlier use are cleared, so only `success`
        /// and `fail` from this call are invoked.
        /// </summary>
        public void Reset(Action success, Action fail)
        {
            Reset();
            if (successCallback != null)
            {
                successCallback = null;
            }
            if (failCallback != null)
            {
                failCallback = null;
            }
            successCallback += success;
            failCallback += fail;
        }

        public override void Dispose()
        {
            twe_main.onFinished.Clear();
            UIEventListener.Get(but_Confirm).onPress -= onConfirmButtonPressHandler;
        }

        /// <summary>
        /// Both outcomes close the screen before invoking their callback, so the callback can open
        /// other UI.
        /// </summary>
        protected void setSuccess()
        {
            gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
            if (successCallback != null)
            {
                successCallback();
            }
        }

        protected void setFail()
        {
            gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
            if (failCallback != null)
            {
                failCallback();
            }
        }

        /// <summary>
        /// The first countdown sound plays here for the initial "3". Each later second plays its
        /// sound in the timer callback.
        /// </summary>
        void onUIPlayTweenFinishedHandler()
        {
            gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Countdown, 1f, 1f);
            gbb.GetTimeManager.timerManager.Regist(_timer);
        }

        /// <summary>
        /// Stopping the timer first keeps a pending tick from also calling `setFail` after the
        /// success.
        /// </summary>
        protected virtual void onConfirmButtonPressHandler(GameObject go, bool state)
        {
            if(state == false)
            {
                if(_timer != null)
                {
                    _timer.state = TimerStateType.Stop;
                }
                setSuccess();
            }
        }
    }
}
