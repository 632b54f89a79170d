/*
 * Shows the end-of-round results. Reset compares the round's score or time with the stored best
 * for the selected mode, updates the best and shows the new-best panel when it is beaten. It then
 * saves local data and reports the score, so both see the updated best. It also offers a gold box
 * behind a rewarded video ad, and a car box when gold allows; both close this screen with a
 * callback that reopens and resets it, re-running the whole sequence. Exit closes the screen and
 * loads a scene, and the ranking button opens the platform leaderboard.
 */
using System;
using UnityEngine;
using ELROREL.Core;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.RaldaZo;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIResult")]
    public class UIResult : UIBase
    {
        public UILabel lab_Score;
        public UILabel lab_BestScore;
        public UILabel lab_Time;
        public UILabel lab_Gold;
        public UILabel lab_NewBestScore_BestScore;
        public UILabel lab_NewBestScore_Title;
        public UILabel lab_NewBestScore_Tips;
        public UILabel lab_GetGoldBox_Text;
        public UILabel lab_BuyCarBox_Text;
        public UILabel lab_Exit;
        public UILabel lab_Ranking;
        public GameObject but_Exit;
        public GameObject but_RankingList;
        public GameObject but_PlayAd;
        public GameObject but_CarBox;
        public GameObject but_Back;
        public GameObject pan_GetGoldBox;
        public GameObject pan_BuyCarBox;
        public GameObject pan_NewBestScore;
        public UIPlayTween ptw_Menu;
        public UIPlayTween ptw_NewBestScore;
        public UIPlayTween ptw_GetGoldBox;
        public UIPlayTween ptw_BuyCarBox;
        public GameObject guid_Arrow;

        /// <summary>
        /// resetOnPlay is set on every tween so each Play starts from the beginning when the screen
        /// is reset again.
        /// </summary>
        public override void Init()
        {
            UIEventListener.Get(but_Exit).onPress += new UIEventListener.BoolDelegate(onExitButtonPressHandler);
            UIEventListener.Get(but_RankingList).onPress += new UIEventListener.BoolDelegate(onRankingListButtonPressHandler);
            UIEventListener.Get(but_PlayAd).onPress += new UIEventListener.BoolDelegate(onPlayAdButtonPressHandler);
            UIEventListener.Get(but_CarBox).onPress += new UIEventListener.BoolDelegate(onCarBoxButtonPressHandler);
            UIEventListener.Get(but_Back).onPress += new UIEventListener.BoolDelegate(onBackButtonPressHandler);

            ptw_Menu.resetOnPlay = true;
            ptw_NewBestScore.resetOnPlay = true;
            ptw_GetGoldBox.resetOnPlay = true;
            ptw_BuyCarBox.resetOnPlay = true;
        }

        /// <summary>
        /// Fills the labels, records a new best, saves and reports it; the gold box is offered
        /// only when the ads helper reports an ad for placement 1006, the car box while gold
        /// covers its 300.
        /// </summary>
        public override void Reset()
        {
            lab_Score.text = BaseGameMode.Instance.score.ToString();
            lab_Gold.text = GameLocalDataHelper.Instance.data.gold.ToString();
            lab_Exit.text = LanguageHelper.Instance.GetString("EXIT");
            lab_Ranking.text = LanguageHelper.Instance.GetString("RANKING");

            // This must run before Save and ReportScore, because it writes any new best into the
            // local data they use.
            gameModeConfig();
            GameLocalDataHelper.Instance.Save();
            RaldaZoRanklistHelper.Instance.ReportScore();

            // The panel stays hidden until the ad check calls setGetGoldBoxActive with a positive
            // amount.
            setGetGoldBoxActive(0);
            RaldaZoAdsHelper.Instance.CheckIsShowAdButton(1006, setGetGoldBoxActive);

            // With 299 gold the car box is hidden and with 300 it is shown; the same literal 300
            // is used in the price text.
            bool isBuyCarBox = GameLocalDataHelper.Instance.data.gold >= 300;
            pan_BuyCarBox.SetActive(isBuyCarBox);
            if (isBuyCarBox)
            {
                lab_BuyCarBox_Text.text = 300 + LanguageHelper.Instance.GetString("GOLD");
                ptw_BuyCarBox.Play(true);
            }
            // The guide arrow is shown only while the local guid value equals 3.
            guid_Arrow.SetActive(GameLocalDataHelper.Instance.data.guid == 3);

            ptw_Menu.Play(true);
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Exit).onPress -= new UIEventListener.BoolDelegate(onExitButtonPressHandler);
            UIEventListener.Get(but_RankingList).onPress -= new UIEventListener.BoolDelegate(onRankingListButtonPressHandler);
            UIEventListener.Get(but_PlayAd).onPress -= new UIEventListener.BoolDelegate(onPlayAdButtonPressHandler);
            UIEventListener.Get(but_CarBox).onPress -= new UIEventListener.BoolDelegate(onCarBoxButtonPressHandler);
            UIEventListener.Get(but_Back).onPress -= new UIEventListener.BoolDelegate(onBackButtonPressHandler);
            // Dispose also closes the banner for placement 1005.
            RaldaZoAdsHelper.Instance.CloseBannerView(1005);
        }

        /// <summary>
        /// gold is the gold amount offered; zero or less hides the gold-box panel, a positive
        /// value shows it as "+N" with its tween.
        /// </summary>
        private void setGetGoldBoxActive(int gold)
        {
            // This is also passed as the ad-check callback, so the amount may come from the ads
            // helper; if the panel or tween is unassigned, only the parts that need them are
            // skipped.
            bool hasGold = gold > 0;
            if (pan_GetGoldBox != null)
            {
                pan_GetGoldBox.SetActive(hasGold);
            }
            if (hasGold)
            {
                if (pan_GetGoldBox != null && ptw_GetGoldBox != null)
                {
                    lab_GetGoldBox_Text.text = "+" + gold + LanguageHelper.Instance.GetString("GOLD");
                    ptw_GetGoldBox.Play(true);
                }
            }
        }

        /// <summary>
        /// Only four modes are handled; any other SelectGameModeType matches no case and leaves the
        /// best, time and new-best labels as they were.
        /// </summary>
        private void gameModeConfig()
        {
            switch (BaseGameMode.SelectGameModeType)
            {
                case GameModeType.EndlessMode: configEndlessMode(); break;
                case GameModeType.CollectionMode: configCollectionMode(); break;
                case GameModeType.DestroyMode: configDestroyMode(); break;
                case GameModeType.OccupyMode: configOccupyMode(); break;
            }
        }

        /// <summary>
        /// The BEST label shows the stored best before this round is counted. The comparison is
        /// strict, so tying the best does not show the new-best panel.
        /// </summary>
        private void configEndlessMode()
        {
            lab_BestScore.text = "BEST " + GameLocalDataHelper.Instance.data.bestScore.ToString();
            lab_Time.text = string.Empty;

            if (BaseGameMode.Instance.score > GameLocalDataHelper.Instance.data.bestScore)
            {
                GameLocalDataHelper.Instance.data.bestScore = BaseGameMode.Instance.score;
                lab_NewBestScore_Title.text = LanguageHelper.Instance.GetString("NEW BEST");
                lab_NewBestScore_Tips.text = LanguageHelper.Instance.GetString("YOU ARE AWESOME !");
                lab_NewBestScore_BestScore.text = GameLocalDataHelper.Instance.data.bestScore.ToString();
                pan_NewBestScore.SetActive(true);
                ptw_NewBestScore.Play(true);
                gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_NewBestScore, 1.0f, 1.0f);
            }
            else
            {
                pan_NewBestScore.SetActive(false);
            }
        }

        /// <summary>
        /// Same flow as the endless mode, using the collection-mode best.
        /// </summary>
        private void configCollectionMode()
        {
            lab_BestScore.text = "BEST " + GameLocalDataHelper.Instance.data.bestScoreCollectionMode.ToString();
            lab_Time.text = string.Empty;

            if (BaseGameMode.Instance.score > GameLocalDataHelper.Instance.data.bestScoreCollectionMode)
            {
                GameLocalDataHelper.Instance.data.bestScoreCollectionMode = BaseGameMode.Instance.score;
                lab_NewBestScore_Title.text = LanguageHelper.Instance.GetString("NEW BEST");
                lab_NewBestScore_Tips.text = LanguageHelper.Instance.GetString("YOU ARE AWESOME !");
                lab_NewBestScore_BestScore.text = GameLocalDataHelper.Instance.data.bestScoreCollectionMode.ToString();
                pan_NewBestScore.SetActive(true);
                ptw_NewBestScore.Play(true);
                gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_NewBestScore, 1.0f, 1.0f);
            }
            else
            {
                pan_NewBestScore.SetActive(false);
            }
        }

        /// <summary>
        /// Same flow again, using the destroy-mode best.
        /// </summary>
        private void configDestroyMode()
        {
            lab_BestScore.text = "BEST " + GameLocalDataHelper.Instance.data.bestScoreDestroyMode.ToString();
            lab_Time.text = string.Empty;

            if (BaseGameMode.Instance.score > GameLocalDataHelper.Instance.data.bestScoreDestroyMode)
            {
                GameLocalDataHelper.Instance.data.bestScoreDestroyMode = BaseGameMode.Instance.score;
                lab_NewBestScore_Title.text = LanguageHelper.Instance.GetString("NEW BEST");
                lab_NewBestScore_Tips.text = LanguageHelper.Instance.GetString("YOU ARE AWESOME !");
                lab_NewBestScore_BestScore.text = GameLocalDataHelper.Instance.data.bestScoreDestroyMode.ToString();
                pan_NewBestScore.SetActive(true);
                ptw_NewBestScore.Play(true);
                gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_NewBestScore, 1.0f, 1.0f);
            }
            else
            {
                pan_NewBestScore.SetActive(false);
            }
        }

        /// <summary>
        /// Occupy mode keeps two records: its score best is updated silently, while only a faster
        /// winning time, where lower is better, shows the new-best panel; the BEST label shows the
        /// score best, not the time.
        /// </summary>
        private void configOccupyMode()
        {
            lab_BestScore.text = "BEST " + GameLocalDataHelper.Instance.data.bestScoreOccupyMode;

            //如果这局分数大于最好分数
            if (BaseGameMode.Instance.score > GameLocalDataHelper.Instance.data.bestScoreOccupyMode)
            { 
                GameLocalDataHelper.Instance.data.bestScoreOccupyMode = BaseGameMode.Instance.score; 
            }

            //最快的时间
            if (GameLocalDataHelper.Instance.data.bestTimeOccupyMode <= 0)
            {
                // A stored time of zero or less counts as unset; raising it to 9999 seconds lets
                // the first successful time beat it.
                GameLocalDataHelper.Instance.data.bestTimeOccupyMode = 9999;
            }

            OccupyMode om = BaseGameMode.Instance.GetGameMode<OccupyMode>();

            //成功占领
            if (om.isSuccessOccupy)
            {
                // gameTime is in seconds: 75 becomes 1 minute 15 seconds and is shown as "01:15",
                // and only the minutes and seconds fields are printed.
                TimeSpan ts = new TimeSpan(0, 0, BaseGameMode.Instance.gameTime);
                lab_Time.text = (ts.Minutes < 10 ? ("0" + ts.Minutes.ToString()) : ts.Minutes.ToString()) + ":" + (ts.Seconds < 10 ? ("0" + ts.Seconds.ToString()) : ts.Seconds.ToString());

                //这局时间更少
                if (BaseGameMode.Instance.gameTime < GameLocalDataHelper.Instance.data.bestTimeOccupyMode)
                {
                    GameLocalDataHelper.Instance.data.bestTimeOccupyMode = BaseGameMode.Instance.gameTime;
                    lab_NewBestScore_Title.text = LanguageHelper.Instance.GetString("NEW BEST");
                    lab_NewBestScore_Tips.text = LanguageHelper.Instance.GetString("YOU ARE AWESOME !");
                    // The new-best panel shows the formatted time rather than a number.
                    lab_NewBestScore_BestScore.text = lab_Time.text;
                    pan_NewBestScore.SetActive(true);
                    ptw_NewBestScore.Play(true);
                    gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_NewBestScore, 1.0f, 1.0f);
                }
                else
                {
                    pan_NewBestScore.SetActive(false);
                }
            }
            else
            {
                // Without a successful occupation, no time is shown and no time record can be set.
                lab_Time.text = string.Empty;
                pan_NewBestScore.SetActive(false);
            }
        }

        private void onExitButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                BaseGameMode.LoadSceneBySelect(false);
            }
        }

        private void onRankingListButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // Opens the platform leaderboard through SocialHelper, not the in-game UIRanklist.
                SocialHelper.Instance.ShowLeaderBoard();
            }
        }

        private static Action onPlayAdDoubleGoldCallBack;
        private static Action onPlayAdGetGoldBoxCallBack;

        private void onPlayAdButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // The panel is hidden first so the button cannot be pressed again while the ad is
                // running.
                setGetGoldBoxActive(0);
                RaldaZoAdsHelper.Instance.ShowVideoAd(1006, (result, error, rewards) => 
                {
                    if (result)
                    {
                        int rw = 0;
                        // rewards arrives as text; anything that does not parse gives 0 gold.
                        int.TryParse(rewards, out rw);
                        
                        gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);

                        // The callback reopens this screen and calls Reset, which re-runs the best
                        // comparison. The stored best already equals this round's result, so the
                        // strict comparison fails and the new-best panel stays hidden, while save
                        // and report run again.
                        gbb.GetUIManager.OpenUI<UIGoldBox>("UIGoldBox").Reset(rw, () => 
                        {
                            gbb.GetUIManager.OpenUI<UIResult>("UIResult").Reset();
                        });

                        // The granted amount is recorded for statistics under the result-video-ad
                        // source.
                        RaldaZoAdsHelper.Instance.StatisticsGoldAdd(rw, StatisticGoldAdd.ResultVideoAd, string.Empty);
                    }
                    else
                    {                       
                        // On failure the ad availability is checked again, which can bring the
                        // gold-box panel back, and the helper's error text is shown.
                        RaldaZoAdsHelper.Instance.CheckIsShowAdButton(1006, setGetGoldBoxActive);
                        gbb.GetUIManager.Alert().Show(error);
                    }
                });
            }
        }        


        private void onCarBoxButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                // Same pattern as the gold box: this screen closes and the car box receives a
                // callback that reopens and resets it.
                gbb.GetUIManager.OpenUI("UICarBox").GetComponent<UICarBox>().Reset(() =>
                {
                    gbb.GetUIManager.OpenUI("UIResult").GetComponent<UIResult>().Reset();
                });
            }
        }        

        private void onBackButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // Only hides the new-best panel; the results screen stays open.
                pan_NewBestScore.SetActive(false);
            }
        }
    }
}
