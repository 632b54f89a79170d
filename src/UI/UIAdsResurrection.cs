using UnityEngine;
using Assets.Game.Scripts.Data;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// Revive offer paid by a video ad (placement 1004), with UIGoldResurrection's 3 second
    /// countdown.
    /// </summary>
    [AddComponentMenu("Game/UI/UIAdsResurrection")]
    public class UIAdsResurrection : UIGoldResurrection
    {
        public override void Reset()
        {
            base.Reset();
            lab_Tips.text = LanguageHelper.Instance.GetString("WATCH VIDEO RESURRECT");
            but_Confirm.SetActive(true);
        }

        /// <summary>
        /// The countdown stops and the button hides while the ad plays; a watched ad revives, any
        /// other answer shows its error and fails.
        /// </summary>
        protected override void onConfirmButtonPressHandler(GameObject go, bool state)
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
