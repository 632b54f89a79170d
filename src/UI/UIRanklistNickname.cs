/*
 * Lets the player set the leaderboard nickname. Confirm checks the input in order: not empty, no
 * space character, no bad word. It then asks for a final confirmation, sets the nickname on
 * RaldaZoRanklistHelper and increments its reset count before reporting a score. Success reopens
 * and resets the ranklist, failure restores the previous nickname and count, and the helper's
 * local data is written either way. Cancel only closes the dialog, leaving the count unchanged so
 * the ranklist opens it again on its next reset.
 */
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.RaldaZo;
using System;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIRanklistNickname")]
    public class UIRanklistNickname : UIBase
    {
        public UILabel lab_Tips;
        public UILabel lab_Confirm;
        public UILabel lab_Cancel;
        public UIInput input_Nickname;
        public GameObject but_Confirm;
        public GameObject but_Cancel;

        public override void Init()
        {
            UIEventListener.Get(but_Confirm).onPress += new UIEventListener.BoolDelegate(onConfirmButtonPressHandler);
            UIEventListener.Get(but_Cancel).onPress += new UIEventListener.BoolDelegate(onCancelButtonPressHandler);
        }

        public override void Reset()
        {
            lab_Tips.text = LanguageHelper.Instance.GetString("CHANGE NICKNAME");
            lab_Confirm.text = LanguageHelper.Instance.GetString("OK");
            lab_Cancel.text = LanguageHelper.Instance.GetString("NEXT TIME");
            // The input starts out holding the currently stored nickname.
            input_Nickname.value = RaldaZoRanklistHelper.Instance.raldazo_Nickname;
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Confirm).onPress -= new UIEventListener.BoolDelegate(onConfirmButtonPressHandler);
            UIEventListener.Get(but_Cancel).onPress -= new UIEventListener.BoolDelegate(onCancelButtonPressHandler);
        }

        private void onConfirmButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                if (string.IsNullOrEmpty(input_Nickname.value))
                {
                    gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("NICKNAME CAN NOT BE EMPTY"));
                    return;
                }

                // Only the plain space character is tested; other whitespace passes this check.
                if(input_Nickname.value.Contains(" "))
                {
                    gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("NICKNAME CAN NOT CONTAIN SPACES"));
                    return;
                }


                if (BadWordFilterHelper.Instance.IsContainsBadWord(input_Nickname.value))
                {
                    gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("BAD WORD"));
                    return;
                }


                // The helper is changed only inside this callback, which is handed to the confirm
                // dialog, so the checks above never alter any state.
                gbb.GetUIManager.Confirm().Show(LanguageHelper.Instance.GetString("TIP: THE NICKNAME WILL NOT BE MODIFIED AFTER IT IS CONFIRMED. ARE YOU SURE?"), 
                    () => 
                    {
                        // The nickname and count are set before reporting so the report carries
                        // the new name; the old name is kept to roll back if the report fails.
                        string oldNickname = RaldaZoRanklistHelper.Instance.raldazo_Nickname;
                        RaldaZoRanklistHelper.Instance.raldazo_Nickname = input_Nickname.value;
                        RaldaZoRanklistHelper.Instance.raldazo_ResetNicknameTimes++;
                        RaldaZoRanklistHelper.Instance.ReportScore((result) =>
                        {
                            if (result)
                            {
                                // The ranklist is reset after the count was incremented, so its
                                // reset check does not reopen this dialog.
                                gbb.GetUIManager.OpenUI<UIRanklist>("UIRanklist").Reset();
                                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                                gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("CHANGE FINISHED"));
                            }
                            else
                            {
                                RaldaZoRanklistHelper.Instance.raldazo_Nickname = oldNickname;
                                RaldaZoRanklistHelper.Instance.raldazo_ResetNicknameTimes--;
                                gbb.GetUIManager.Alert().Show(LanguageHelper.Instance.GetString("NETWORK ERROR"));
                            }
                            // Runs after either branch, so it writes the new values on success and
                            // the restored ones on failure.
                            RaldaZoRanklistHelper.Instance.WriteLocalData();                    
                        });
                    });
            }
        }

        private void onCancelButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
            }
        }
    }
}
