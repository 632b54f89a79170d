using System;
using UnityEngine;
using Assets.Game.Scripts.Data;
using ELROREL.Core;
using ELROREL.Core.Manager;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// Revive offer paid by a video ad (placement 1004), with the same 3 second countdown as
    /// UIGoldResurrection.
    /// </summary>
    [AddComponentMenu("Game/UI/UIAdsResurrection")]
    public class UIAdsResurrection : UIBase
    {
        public UIPlayTween twe_main;
        public UILabel lab_Tips;
        public UILabel lab_Countdown;
        public GameObject but_Confirm;
        public Action successCallback;
        public Action failCallback;

        private int _count;
        private Timer _timer;

        public override void Init()
        {
            twe_main.resetOnPlay = true;
            twe_main.onFinished.Add(new EventDelegate(onUIPlayTweenFinishedHandler));

            UIEventListener.Get(but_Confirm).onPress += onConfirmButtonPressHandler;
        }

        public override void Reset()
        {
            lab_Tips.text = LanguageHelper.Instance.GetString("WATCH VIDEO RESURRECT");
            but_Confirm.SetActive(true);
            // Counts 3, 2, 1 once the intro tween ends; reaching 0 fails the revive. The timer is
            // made before the tween plays, as a tween may end at once.
            _count = 3;
            lab_Countdown.text = _count.ToString();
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
            twe_main.Play(true);
        }

        /// <summary>
        /// Callbacks are replaced, not stacked, on each open.
        /// </summary>
        public void Reset(Action success, Action fail)
        {
            Reset();
            successCallback = success;
            failCallback = fail;
        }

        public override void Dispose()
        {
            twe_main.onFinished.Clear();
            UIEventListener.Get(but_Confirm).onPress -= onConfirmButtonPressHandler;
        }

        void setSuccess()
        {
            gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
            if (successCallback != null)
            {
                successCallback();
            }
        }

        void setFail()
        {
            gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
            if (failCallback != null)
            {
                failCallback();
            }
        }

        void onUIPlayTweenFinishedHandler()
        {
            gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Countdown, 1f, 1f);
            gbb.GetTimeManager.timerManager.Regist(_timer);
        }

        /// <summary>
        /// The countdown stops and the button hides while the ad plays; a watched ad revives, any
        /// other answer shows its error and fails.
        /// </summary>
        void onConfirmButtonPressHandler(GameObject go, bool state)
        {
            if (state == false)
            {
                _timer.state = TimerStateType.Stop;
                but_Confirm.SetActive(false);

                RaldaZoAdsHelper.Instance.ShowVideoAd(1004, (result, error, rewards) =>
                {
                    if (result)
                    {
                        setSuccess();
                    }
                    else
                    {
                        gbb.GetUIManager.Alert().Show(error);
                        setFail();
                    }
                });
            }
        }
    }
}
