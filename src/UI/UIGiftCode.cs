/*
 * Lets the player enter a gift code and redeem it. The confirm button sends the code and closes
 * this dialog straight away; the reply is handled later in a callback. On success, the reply data
 * is scanned for bracketed reward tokens. Gold is added to the saved balance and new cars are
 * added to the owned list, each reward opening its own popup, and local data is saved once at the
 * end. Other status codes show a localized error alert.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.Model;
using ELROREL.Core;
using System;
using System.Text.RegularExpressions;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIGiftCode")]
    public class UIGiftCode : UIBase
    {
        public UILabel lab_Tips;
        public UILabel lab_Confirm;
        public UILabel lab_Cancel;
        public GameObject but_Confirm;
        public GameObject but_Cancel;
        public UIInput input_GiftCode;

        public override void Init()
        {
            UIEventListener.Get(but_Confirm).onPress += onConfirmButtonPressHandler;
            UIEventListener.Get(but_Cancel).onPress += onCancelButtonPressHandler;
        }

        public override void Reset()
        {
            lab_Tips.text = LanguageHelper.Instance.GetString("PLEASE ENTER CODE");
            lab_Confirm.text = LanguageHelper.Instance.GetString("SUBMIT");
            lab_Cancel.text = LanguageHelper.Instance.GetString("CANCEL");
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Confirm).onPress -= onConfirmButtonPressHandler;
            UIEventListener.Get(but_Cancel).onPress -= onCancelButtonPressHandler;
        }

        /// <summary>
        /// Press handlers receive `state` true on press and false on release. The action runs only
        /// on release.
        /// </summary>
        void onConfirmButtonPressHandler(GameObject go, bool state)
        {
            if (state == false)
            {
                // An empty or null code is rejected locally with an alert, and no request is sent.
                if (string.IsNullOrEmpty(input_GiftCode.value))
                {
                    gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("CAN NOT BE EMPTY"), null);
                }
                else
                {
                    // The lambda runs when the reply arrives, which may be after this dialog has
                    // already been closed below. It only touches global helpers and newly opened
                    // popups, not this dialog's widgets.
                    RaldaZoAdsHelper.Instance.SubmitGiftCode(input_GiftCode.value, new Action<GiftCodeData>(gcd =>
                    {
                        switch (gcd.status)
                        {
                            // Status "0" is success. `gcd.data` is searched for tokens like
                            // "[gold:500]" or "[car:3]": lowercase letters, a colon, then digits.
                            // For example, "[gold:500][car:3]" adds 500 gold and grants car 3.
                            case "0":
                                Regex regex = new Regex(@"\[[a-z]+:\d+\]");
                                MatchCollection mc = regex.Matches(gcd.data);
                                string s = string.Empty;
                                string[] rewardString = new string[] { };
                                foreach (Match match in mc)
                                {
                                    s = match.Value;
                                    // The brackets are trimmed and the rest is split on ':'. The
                                    // regex guarantees exactly two parts, such as "gold:500"
                                    // giving {"gold","500"}.
                                    s = s.Trim('[');
                                    s = s.Trim(']');
                                    rewardString = s.Split(':');
                                    if (rewardString != null && rewardString.Length == 2)
                                    {
                                        // Reward keys other than "gold" and "car" are matched but
                                        // ignored.
                                        switch (rewardString[0])
                                        {
                                            case "gold":
                                                int gold = 0;
                                                // The regex guarantees digits, so parsing fails only
                                                // for numbers too large for an int, which leaves
                                                // `gold` as 0.
                                                int.TryParse(rewardString[1], out gold);
                                                GameLocalDataHelper.Instance.data.gold += gold;
                                                gbb.GetUIManager.OpenUI<UIGetGold>("UIGetGold").Show("+" + gold);
                                                RaldaZoAdsHelper.Instance.StatisticsGoldAdd(gold, RaldaZoStatistics.GoldAdd.GiftCode, string.Empty);
                                                break;

                                            case "car":
                                                int id = -1;
                                                int.TryParse(rewardString[1], out id);
                                                CarModel model = GlobalRes.Instance.GetCarModel(id);
                                                if (model != null)
                                                {
                                                    // A car the player already owns is not added twice,
                                                    // but its popup is still shown.
                                                    if (!GameLocalDataHelper.Instance.data.ownedCarIDs.Contains(model.id))
                                                    {
                                                        GameLocalDataHelper.Instance.data.ownedCarIDs.Add(model.id);
                                                    }
                                                    gbb.GetUIManager.OpenUI<UIGetCar>("UIGetCar").Show(model);
                                                }
                                                break;
                                        }
                                    }
                                }
                                // Saved once after all tokens are applied. It also runs when no
                                // tokens matched.
                                GameLocalDataHelper.Instance.Save();
                                break;

                            // Status codes with no case here, including any not listed, produce no
                            // message.
                            case "-1":
                            case "1":
                            case "2":
                            case "3":
                            case "4":
                            case "8":
                                gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("Code error"), null);
                                break;

                            case "5":
                                gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("Code expired"), null);
                                break;

                            case "6":
                                gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("You have used the code"), null);
                                break;

                            case "7":
                                gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("Code already used"), null);
                                break;

                            case "9":
                                gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("Network anomaly"), null);
                                break;
                        }
                    }));
                    // Runs right after the request is sent, not when the reply arrives.
                    gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                }
            }
        }

        void onCancelButtonPressHandler(GameObject go, bool state)
        {
            if (state == false)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
            }
        }
    }
}
