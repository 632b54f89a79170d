/*
 * Runs the in-game heads-up display: Init subscribes the button, drag and joystick events once,
 * Reset restores labels, the control scheme, the guide panel and a per-mode layout, and Update
 * polls the game mode's score and life and the saved gold every frame, touching the UI only when a
 * cached copy differs. Static helpers reach the one live instance through _Instance and do nothing
 * when it is null, so gameplay code can spawn bubbles, tips and player markers from prefabs
 * without holding a reference. Touch buttons and the joystick write straight into the person
 * player's input fields. A private timer manager, ticked only while the game is unpaused,
 * refreshes the IO-mode ranking once a second, and Dispose undoes every subscription Init made and
 * clears those timers.
 */
using UnityEngine;
using System;
using ELROREL.UI;
using ELROREL.Core;
using ELROREL.Core.Manager;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.PlayerLocal;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// Single-instance HUD component; the static members below all work through the instance
    /// recorded by the latest Init call.
    /// </summary>
    [AddComponentMenu("Game/UI/UIGame")]
    public class UIGame : UIBase
    {
        //提示文本
        public static string[] KILL_TIPS_TEXTS = new string[] { "[b]NICE KILL ![/b]", "[b]GOOD GAME ![/b]", "[b]SHOOT DOWN ![/b]" };        
        public static string[] BOREDS = new string[] { "0-0", "0-1", "0-2", "0-3", "0-4" };
        public static string[] ANGRES = new string[] { "1-0", "1-1", "1-2" };
        public static string[] PANICS = new string[] { "2-0", "2-1", "2-2" };
        

        //单例
        private static UIGame _Instance = null;
        /// <summary>
        /// Assigned only in Init; every static helper checks it for null first, so calls made
        /// before the first Init are silent no-ops.
        /// </summary>
        public static UIGame Instance { get { return _Instance; } }

        //游戏UI计时器
        public TimerManager uiTimerManager = new TimerManager();

        //游戏UI提示位置
        public Transform pos_Tips_LEFTTOP;
        public Transform pos_Tips_RIGHTBOTTOM;

        //游戏UI提示预制
        public GameObject pre_UIBubble;
        /// <summary>
        /// Each of these prefabs is instantiated by the matching static Create helper, which then
        /// calls Reset or SetExpression on the new component.
        /// </summary>
        public GameObject pre_UIItemTips;
        public GameObject pre_UIKillTips;
        public GameObject pre_UIScoreTips;
        public GameObject pre_UIGamePlayer;

        //游戏UI组件容器
        public GameObject gam_Hearts;
        /// <summary>
        /// SetHearts shows the first life entries of this array and hides the rest, so its length
        /// caps how many hearts can be seen.
        /// </summary>
        public GameObject[] spr_Hearts;
        public GameObject gam_BestScore;
        public GameObject gam_Time;
        public GameObject gam_Gold;

        //游戏UI标签
        public UILabel lab_Score;
        public UILabel lab_BestScore;
        public UILabel lab_Gold;
        public UILabel lab_Countdown;
        public UILabel lab_Time;
        public UILabel lab_Continue;
        public UILabel lab_Control;
        public UILabel lab_Exit;
        public UILabel lab_GameNote;
        public UILabel lab_Guid_Tips00;
        public UILabel lab_Guid_Tips01;
        public UILabel lab_Guid_Button_Start;
        public UILabel lab_IOMode_RankingList_Title;
        public UILabel lab_BeatTips;
        public UILabel lab_BeatTips_Title;

        //游戏UI按钮
        public GameObject but_Pause;
        public GameObject but_IOMode_Pause;
        public GameObject but_Continue;
        public GameObject but_Control;
        public GameObject but_Exit;
        public GameObject but_Start;
        public GameObject but_Expression;
        public UIButton uibut_Control;
        public MyJoystick joystick;
        public GameObject but_JoystickUp;
        public GameObject but_Left;
        public GameObject but_Right;
        public GameObject but_Up;
        public GameObject but_Down;

        //游戏UI菜单
        public GameObject pan_Menu;
        public GameObject pan_Menu_Buttons;
        public GameObject pan_Menu_Countdown;
        public GameObject pan_Guid;
        public GameObject pan_IOMode;
        public GameObject bg_Guid;//游戏UI引导界面背景

        //游戏UI动画
        public UIPlayTween pt_Gold;
        public UIPlayTween pt_BeatTips;

        //IO模式排行榜
        public UILabel[] lab_RankingList_Numbers;
        public UILabel[] lab_RankingList_Nicknames;
        public UILabel[] lab_RankingList_Scores;

        //常用的游戏数据缓存
        private int _score = 0;
        private int _gold = 0;
        private int _life = 0;
        /// <summary>
        /// Time.time when the player last sent an expression; updateIOMode brings the expression
        /// button back once three seconds have passed since then.
        /// </summary>
        private float _expressionTime;//表情时间




        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()//在加载 UI 时调用
        {
            // Must come first, because the static helpers and later setup calls all go through
            // _Instance.
            _Instance = this;
            // With resetOnPlay set, each Play(true) restarts the tween from its start, so a second
            // gold change or beat tip during a running animation plays it again from the
            // beginning.
            pt_Gold.resetOnPlay = true;
            pt_BeatTips.resetOnPlay = true;
            
            // Both pause buttons share one handler; every onPress handler here gets true on touch
            // down and false on release, and the menu handlers act only on release.
            UIEventListener.Get(but_Pause).onPress += OnPauseButtonPressHandler;
            UIEventListener.Get(but_IOMode_Pause).onPress += OnPauseButtonPressHandler;
            UIEventListener.Get(but_Continue).onPress += OnContinueButtonPressHandler;
            UIEventListener.Get(but_Control).onPress += OnControlButtonPressHandler;
            UIEventListener.Get(but_Exit).onPress += OnExitButtonPressHandler;
            UIEventListener.Get(but_Start).onPress += OnStartButtonPressHandler;
            UIEventListener.Get(but_Expression).onPress += OnExpressionButtonPressHandler;

            // The joystick reports whether it is being held and, while held, its direction and
            // strength; both feed the person player's input.
            joystick.onControlState += OnControlStateHandler;
            joystick.onControlJoystick += OnControlJoystickHandler;

            // The joystick-mode up button reuses the arrow Up handlers, so in either control
            // scheme the same keyUp flag drives the player.
            UIEventListener.Get(but_JoystickUp).onPress += OnUpButtonPressHandler;
            UIEventListener.Get(but_JoystickUp).onDragOver += OnUpButtonDragOverHandler;
            UIEventListener.Get(but_JoystickUp).onDragOut += OnUpButtonDragOutHandler;

            // Drag over and drag out let a finger slide onto or off an arrow button to set or
            // clear its key without lifting, which onPress alone would not catch.
            UIEventListener.Get(but_Left).onPress += OnLeftButtonPressHandler;
            UIEventListener.Get(but_Left).onDragOver += OnLeftButtonDragOverHandler;
            UIEventListener.Get(but_Left).onDragOut += OnLeftButtonDragOutHandler;

            UIEventListener.Get(but_Right).onPress += OnRightButtonPressHandler;
            UIEventListener.Get(but_Right).onDragOver += OnRightButtonDragOverHandler;
            UIEventListener.Get(but_Right).onDragOut += OnRightButtonDragOutHandler;

            UIEventListener.Get(but_Up).onPress += OnUpButtonPressHandler;
            UIEventListener.Get(but_Up).onDragOver += OnUpButtonDragOverHandler;
            UIEventListener.Get(but_Up).onDragOut += OnUpButtonDragOutHandler;

            UIEventListener.Get(but_Down).onPress += OnDownButtonPressHandler;
            UIEventListener.Get(but_Down).onDragOver += OnDownButtonDragOverHandler;
            UIEventListener.Get(but_Down).onDragOut += OnDownButtonDragOutHandler;
        }

      /// <summary>
      /// 重置
      /// </summary>
        public override void Reset()//在打开 UI 时调用
        {
            // Hides the pause menu and the best-score badge, since CheckBestScore only ever turns
            // the badge on.
            pan_Menu.SetActive(false);
            gam_BestScore.SetActive(false);
            this._score = 0;
            lab_Score.text = "0";
            // Gold is seeded from saved data instead of zero so the first Update sees no
            // difference and does not play the gold tween on open.
            this._gold = GameLocalDataHelper.Instance.data.gold;
            lab_Gold.text = this._gold.ToString();
            // With the cache at zero, the first Update after the game sets a nonzero life calls
            // SetHearts with the real value; until then the heart count set by gameModeConfig is
            // what shows.
            this._life = 0;
            lab_Continue.text = LanguageHelper.Instance.GetString("CONTINUE");
            lab_Control.text = LanguageHelper.Instance.GetString("CONTROL");
            lab_Exit.text = LanguageHelper.Instance.GetString("EXIT");
            lab_BeatTips_Title.text = LanguageHelper.Instance.GetString("BEAT");
            
            // Both control setups read the saved controlMode, so the button sprite and the active
            // control widgets agree with the last saved choice.
            setControlButton();
            setControlMode();
            setGameNote();

            // The guide shows while the saved guid is below 3; the Start handler raises it to 3,
            // so the guide appears on every open until the player taps Start once.
            if (GameLocalDataHelper.Instance.data.guid < 3)
            {
                lab_Guid_Tips00.text = LanguageHelper.Instance.GetString("CONTROL DIRECTION");
                lab_Guid_Tips01.text = LanguageHelper.Instance.GetString("ACCELERATOR");
                lab_Guid_Button_Start.text = LanguageHelper.Instance.GetString("START");

                bg_Guid.SetActive(true);
                pan_Guid.SetActive(true);

                // IO mode is never paused, not here and not from the pause button; in the other
                // modes the game waits here until the Start handler calls Play.
                if (BaseGameMode.SelectGameModeType != GameModeType.IOMode)
                {
                    BaseGameMode.Instance.Pause();
                }
            }
            else
            {
                bg_Guid.SetActive(false);
                pan_Guid.SetActive(false);
            }

            // Its counterpart, DestroyUIAngrySystem, runs in DestroyUIGame and in the exit
            // handler.
            UIAngrySystem.CreateUIAngrySystem();//创建 UIAngry

            // Runs last so the per-mode hiding of hearts, timer, gold and pause button overrides
            // anything set earlier in Reset.
            gameModeConfig();
        }

        
        private void Update()
        {
            // A score change also runs CheckBestScore, which may turn on the best-score badge.
            if (this._score != BaseGameMode.Instance.score)
            {
                this._score = BaseGameMode.Instance.score;
                lab_Score.text = this._score.ToString();
                CheckBestScore(this._score);
            }

            if (this._life != BaseGameMode.Instance.life)
            {
                this._life = BaseGameMode.Instance.life;
                SetHearts(this._life);
            }

            // Gold is read from saved data, not from the game mode, so any code that changes the
            // saved gold makes the label update and the gold tween play on the next frame.
            if (this._gold != GameLocalDataHelper.Instance.data.gold)
            {
                this._gold = GameLocalDataHelper.Instance.data.gold;
                lab_Gold.text = this._gold.ToString();
                pt_Gold.Play(true);
            }

            // Skipping the tick while paused is what freezes uiTimerManager timers; the pause
            // countdown therefore runs on a different timer manager.
            if (!BaseGameMode.IsPause())
            {
                this.uiTimerManager.Update(Time.deltaTime);
            }
        }

        

        #region 处理控制按钮

        private void setControlButton()
        {
            // Only the value 0 picks the first sprite; any other saved value shows the second.
            if (GameLocalDataHelper.Instance.data.controlMode == 0)
            {
                uibut_Control.normalSprite = "but_control_0";
            }
            else
            {
                uibut_Control.normalSprite = "but_control_1";
            }
        }

        private void setControlMode()
        {
            // Mode 0 shows the four arrow buttons and hides the joystick and its up button; any
            // other value does the reverse, and PlayerInput.CurrentControlMode is set to match.
            if (GameLocalDataHelper.Instance.data.controlMode == 0)
            {
                PlayerInput.CurrentControlMode = ControlMode.Button;
                joystick.myGameObject.SetActive(false);
                but_JoystickUp.SetActive(false);
                but_Left.SetActive(true);
                but_Right.SetActive(true);
                but_Up.SetActive(true);
                but_Down.SetActive(true);
            }
            else
            {
                PlayerInput.CurrentControlMode = ControlMode.Joystick;
                joystick.myGameObject.SetActive(true);
                but_JoystickUp.SetActive(true);
                but_Left.SetActive(false);
                but_Right.SetActive(false);
                but_Up.SetActive(false);
                but_Down.SetActive(false);
            }
            // Called after either branch, so the joystick widget is reset even when it has just
            // been hidden.
            joystick.ResetUI();
        }
        #endregion

        /// <summary>
        /// 设置游戏描述
        /// </summary>
        private void setGameNote()
        {
            // The English sentence picked below is itself the key passed to LanguageHelper for the
            // localized text.
            string note = string.Empty;

            switch (BaseGameMode.SelectGameModeType)
            {
                case GameModeType.EndlessMode:
                    note = "Endless mode: 3 life hits more opponents";
                    break;
                case GameModeType.OccupyMode:
                    note = "Occupy mode: occupy the flag with the shortest time to accumulate power";
                    break;
                case GameModeType.DestroyMode:
                    note = "Destroy mode: unlimited life hits more opponents in less than 2 minutes";
                    break;
                case GameModeType.CollectionMode:
                    note = "Collection mode: collect more gemstones in 2 minutes to earn points";
                    break;
                case GameModeType.IOMode:
                    note = "IO mode: the number one player will win the star rating";
                    break;
            }
            lab_GameNote.text = LanguageHelper.Instance.GetString(note);
        }

        private void gameModeConfig()
        {
            // Per-mode layout: Endless shows 3 hearts and hides the timer, Destroy hides hearts
            // and starts at 02:00, Collection shows 1 heart and 02:00, Occupy shows 3 hearts and
            // 00:00, and IO hides hearts, gold and the pause button and starts at 02:00.
            if (BaseGameMode.SelectGameModeType == GameModeType.EndlessMode)
            {
                lab_BestScore.text = "BEST " + GameLocalDataHelper.Instance.data.bestScore.ToString();
                // Once gam_Time is inactive, SetTime returns without changing anything, so timer
                // updates from the game have no effect in this mode.
                this.gam_Time.SetActive(false);
                SetHearts(3);
                pan_IOMode.SetActive(false);
            }
            else if (BaseGameMode.SelectGameModeType == GameModeType.DestroyMode)
            {
                lab_BestScore.text = "BEST " + GameLocalDataHelper.Instance.data.bestScoreDestroyMode.ToString();
                this.gam_Hearts.SetActive(false);
                SetTime(120, Color.white);
                pan_IOMode.SetActive(false);
            }
            else if (BaseGameMode.SelectGameModeType == GameModeType.CollectionMode)
            {
                lab_BestScore.text = "BEST " + GameLocalDataHelper.Instance.data.bestScoreCollectionMode.ToString();
                SetHearts(1);
                SetTime(120, Color.white);
                pan_IOMode.SetActive(false);
            }
            else if (BaseGameMode.SelectGameModeType == GameModeType.OccupyMode)
            {
                lab_BestScore.text = "BEST " + GameLocalDataHelper.Instance.data.bestScoreOccupyMode.ToString() ;
                SetHearts(3);
                SetTime(0, Color.white);
                pan_IOMode.SetActive(false);
            }
            else if (BaseGameMode.SelectGameModeType == GameModeType.IOMode)
            {
                // CheckBestScore skips any label that reads exactly "BEST 0", so this text keeps
                // the best-score badge off in IO mode; a saved best of 0 in another mode builds
                // the same text and has the same effect.
                lab_BestScore.text = "BEST 0";
                lab_IOMode_RankingList_Title.text = LanguageHelper.Instance.GetString("HIGH SCORE");
                this.gam_Hearts.SetActive(false);
                this.gam_Gold.SetActive(false);
                this.but_Pause.SetActive(false);
                SetTime(120, Color.white);

                // Called once directly so the ranking is filled right away, then every second
                // through uiTimerManager; the continue countdown uses the same interval and count
                // and ends itself by setting Stop, while this one has no such stop and is cleared
                // by RemoveAll in Dispose.
                updateIOMode(null);
                uiTimerManager.Regist(updateIOMode, 1.0f, -1);

                pan_IOMode.SetActive(true);
            }
        }

        /// <summary>
        /// Fills ranking row i from entry i of the player list in the order the list returns it,
        /// with no sorting here; the nickname and score arrays must be at least as long as the
        /// numbers array or indexing throws.
        /// </summary>
        private void updateIOMode(Timer timer)
        {
            UILabel lab_Number;
            UILabel lab_Nickname;
            // Inside this method lab_Score names the current row's score label, not the HUD score
            // field.
            UILabel lab_Score;
            Player player;

            for (int i = 0; i < lab_RankingList_Numbers.Length; ++i)
            {
                lab_Number = lab_RankingList_Numbers[i];
                lab_Nickname = lab_RankingList_Nicknames[i];
                lab_Score = lab_RankingList_Scores[i];

                lab_Number.text = (i + 1).ToString();
                // Each row is first blanked and set to white, so rows left over from a longer list
                // are cleared and a row that changes owner loses its green color.
                lab_Nickname.text = lab_Score.text = string.Empty;

                lab_Number.color = lab_Nickname.color = lab_Score.color = Color.white;

                if (i < Player.GetPlayerList().Count)
                {
                    player = Player.GetPlayerList()[i];
                    lab_Nickname.text = player.nickname;
                    lab_Score.text = player.score.ToString();

                    // Rows of players whose isComputer is false are shown in green.
                    if (!player.isComputer)
                    {
                        lab_Number.color = lab_Nickname.color = lab_Score.color = Color.green;
                    }
                }
            }

            // Rides the one-second tick, so the expression button returns between three and four
            // seconds after use: sent at 10.2, the tick at 13.0 gives 2.8 and is skipped, and the
            // tick at 14.0 gives 3.8 and shows it; this runs only in IO mode, the only mode that
            // registers the refresh.
            if (!but_Expression.activeSelf)
            {
                if (Time.time - _expressionTime >= 3)
                {
                    but_Expression.SetActive(true);
                }
            }

        }

        /// <summary>
        /// 创建 UIBubble
        /// </summary>
        public static void CreateUIBubble(Player player, ExpressionType type)
        {
            // Two overloads: this one passes an expression type and the next a sprite name; both
            // instantiate the bubble prefab and hand it the HUD instance and the player.
            if (_Instance == null)
            {
                return;
            }
            UIBubble uib = UnityEngine.GameObject.Instantiate(_Instance.pre_UIBubble).GetComponent<UIBubble>();
            uib.SetExpression(_Instance, player, type);

        }
        public static void CreateUIBubble(Player player, string spriteName)
        {
            if (_Instance == null)
            {
                return;
            }
            UIBubble uib = UnityEngine.GameObject.Instantiate(_Instance.pre_UIBubble).GetComponent<UIBubble>();
            uib.SetExpression(_Instance, player, spriteName);

        }

        /// <summary>
        /// 创建 UIItemTips
        /// </summary>
        public static void CreateUIItemTips(string text, Color color, Player player)
        {
            if (_Instance == null)
            {
                return;
            }
            // The tip receives the HUD instance and the player as well as its text and color.
            var uiItemTips = UnityEngine.GameObject.Instantiate(_Instance.pre_UIItemTips).GetComponent<UIItemTips>();
            uiItemTips.Reset(text, color, _Instance, player);
        }

        /// <summary>
        /// 创建 UIKillTips
        /// </summary>
        public static void CreateUIKillTips(Action callback)
        {
            if (_Instance == null)
            {
                return;
            }
            var uiKillTips = UnityEngine.GameObject.Instantiate(_Instance.pre_UIKillTips).GetComponent<UIKillTips>();
            // Random.Range with int bounds excludes the upper bound, so the index is 0, 1 or 2 for
            // the three texts; the callback is passed on to the kill tip.
            uiKillTips.Reset(KILL_TIPS_TEXTS[UnityEngine.Random.Range(0, KILL_TIPS_TEXTS.Length)], _Instance.myTransform, _Instance.pos_Tips_LEFTTOP, _Instance.pos_Tips_RIGHTBOTTOM, _Instance.lab_Score.worldCenter, callback);
        }

        public static void CreateUIBeatTips(string nickname)
        {
            if (_Instance == null)
            {
                return;
            }
            // Unlike the other helpers this reuses one label and tween, so a new beat tip replaces
            // the nickname shown by the previous one and restarts the animation.
            _Instance.lab_BeatTips.text = nickname;
            _Instance.pt_BeatTips.Play(true);
        }

        /// <summary>
        /// 创建 UIScoreTips
        /// </summary>
        public static void CreateUIScoreTips(string text, Vector3 position)
        {
            if (_Instance == null)
            {
                return;
            }
            // The position is passed as given, together with the HUD instance.
            var uiScoreTips = UnityEngine.GameObject.Instantiate(_Instance.pre_UIScoreTips).GetComponent<UIScoreTips>();
            uiScoreTips.Reset(text, _Instance, position);
        }

        /// <summary>
        /// 创建 UIGamePlayer
        /// </summary>
        public static void CreateUIGamePlayer(Player player)
        {
            if (_Instance == null)
            {
                return;
            }
            // The new marker gets the player and the HUD transform.
            var uiGamePlayer = UnityEngine.GameObject.Instantiate(_Instance.pre_UIGamePlayer).GetComponent<UIGamePlayer>();
            uiGamePlayer.Reset(player, _Instance.myTransform);
        }

        // 设置玩家的生命值
        public static void SetHearts(int life)
        {
            if (_Instance == null)
            {
                return;
            }
            // Example: life 2 with three hearts activates indices 0 and 1 and hides 2; zero or
            // negative life hides all, and values above the array length show all.
            for (int i = 0; i < _Instance.spr_Hearts.Length; ++i)
            {
                if (i < life)
                {
                    _Instance.spr_Hearts[i].SetActive(true);
                }
                else
                {
                    _Instance.spr_Hearts[i].SetActive(false);
                }
            }
        }

        // 检查最高分，接近或超过最高分时显示最高分提示
        public static void CheckBestScore(int score)
        {
            if (_Instance == null)
            {
                return;
            }
            // Skips a zero score, a badge already shown and the "BEST 0" label; once on, the badge
            // stays on until Reset hides it.
            if (score != 0 && !_Instance.gam_BestScore.activeSelf && _Instance.lab_BestScore.text != "BEST 0")
            {
                switch (BaseGameMode.SelectGameModeType)
                {
                    case GameModeType.EndlessMode:
                        // Example with a saved best of 50: a score of 40 gives a difference of 10
                        // and shows the badge, while 39 gives 11 and does not; any score at or
                        // above 50 shows it as well. IO mode has no case and never shows it.
                        if (GameLocalDataHelper.Instance.data.bestScore <= score || Mathf.Abs(GameLocalDataHelper.Instance.data.bestScore - score) <= 10)
                        {
                            _Instance.gam_BestScore.SetActive(true);
                        }
                        break;
                    case GameModeType.CollectionMode:
                        if (GameLocalDataHelper.Instance.data.bestScoreCollectionMode <= score || Mathf.Abs(GameLocalDataHelper.Instance.data.bestScoreCollectionMode - score) <= 10)
                        {
                            _Instance.gam_BestScore.SetActive(true);
                        }
                        break;
                    case GameModeType.DestroyMode:
                        if (GameLocalDataHelper.Instance.data.bestScoreDestroyMode <= score || Mathf.Abs(GameLocalDataHelper.Instance.data.bestScoreDestroyMode - score) <= 10)
                        {
                            _Instance.gam_BestScore.SetActive(true);
                        }
                        break;
                    case GameModeType.OccupyMode:
                        if (GameLocalDataHelper.Instance.data.bestScoreOccupyMode <= score || Mathf.Abs(GameLocalDataHelper.Instance.data.bestScoreOccupyMode - score) <= 10)
                        {
                            _Instance.gam_BestScore.SetActive(true);
                        }
                        break;

                }
            }
            
        }

        public static void SetTime(int time, Color color)
        {
            // Also returns when the timer container is hidden, as gameModeConfig does for Endless
            // mode.
            if (_Instance == null || !_Instance.gam_Time.activeSelf)
            {
                return;
            }
            int minute = time / 60;
            int second = time % 60;
            // Each field is padded to two digits: 125 gives minute 2 and second 5, shown as 02:05,
            // and 600 shows 10:00.
            _Instance.lab_Time.text = (minute >= 10 ? minute.ToString() : "0" + minute.ToString()) + ":" + (second >= 10 ? second.ToString() : "0" + second.ToString());
            _Instance.lab_Time.color = color;
        }

        /// <summary>
        /// 显示 UIGame 界面
        /// </summary>
        public static void ShowUIGame()
        {
            if (_Instance == null)
            {
                return;
            }
            _Instance.Show();
        }

        /// <summary>
        /// 隐藏 UIGame 界面
        /// </summary>
        public static void HideUIGame()
        {
            if (_Instance == null)
            {
                return;
            }
            _Instance.Hide();

            // The person player may be null, for instance before one is assigned, so its input is
            // reset only when it exists.
            if(BaseGameMode.Instance.personPlayer != null)
            {
                BaseGameMode.Instance.personPlayer.playerInput.Reset();
            }
        }

        /// <summary>
        /// 销毁 UIGame 界面
        /// </summary>
        public static void DestroyUIGame()
        {
            if (_Instance == null)
            {
                return;
            }
            // Same teardown as the exit handler, minus saving, unpausing and loading a scene.
            gbb.GetUIManager.CloseUIAndClearUIBuffer(_Instance.myGameObject);
            UIAngrySystem.DestroyUIAngrySystem();
        }

        /// <summary>
        /// 暂停/继续 按钮事件
        /// </summary>
        #region 暂停/继续 按钮事件
        private void OnPauseButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // In IO mode the game keeps running and the menu only covers it.
                if (BaseGameMode.SelectGameModeType != GameModeType.IOMode)
                {
                    BaseGameMode.Instance.Pause();
                }

                pan_Menu.SetActive(true);
                pan_Menu_Buttons.SetActive(true);
                // The countdown panel is hidden so that a menu left mid-countdown does not show a
                // stale number when reopened.
                pan_Menu_Countdown.SetActive(false);
                RaldaZoAdsHelper.Instance.ShowInterstitialAd(1003);
            }
        }

        private void OnContinueButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // IO mode was never paused, so the menu just closes.
                if (BaseGameMode.SelectGameModeType == GameModeType.IOMode)
                {
                    pan_Menu.SetActive(false);
                }
                else
                {
                    pan_Menu_Buttons.SetActive(false);
                    pan_Menu_Countdown.SetActive(true);

                    // Countdown shows 3 at once, then 2 and 1 on the next two ticks with a sound
                    // each, and on the third tick count reaches 0, the timer stops, the menu
                    // closes and play resumes about three seconds after the tap.
                    int count = 3;
                    lab_Countdown.text = count.ToString();
                    gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Countdown, 1f, 1f);

                    // Uses the global time manager because uiTimerManager is not ticked while the
                    // game is paused and would never reach zero.
                    gbb.GetTimeManager.timerManager.Regist(
                        (Timer t) =>
                        {
                            count--;
                            if (count > 0)
                            {
                                lab_Countdown.text = count.ToString();
                                gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Countdown, 1f, 1f);
                            }
                            else
                            {
                                t.state = TimerStateType.Stop;
                                pan_Menu.SetActive(false);
                                BaseGameMode.Instance.Play();
                            }
                        },
                        1.0f, -1
                    );
                }
            }
        }
        #endregion

        /// <summary>
        /// 控制 按钮事件
        /// </summary>
        #region 控制 按钮事件
        private void OnControlButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // Toggles between 0 and 1; any other saved value becomes 0.
                GameLocalDataHelper.Instance.data.controlMode = GameLocalDataHelper.Instance.data.controlMode == 0 ? 1 : 0;
                setControlButton();
                setControlMode();
            }
        }
        #endregion

        /// <summary>
        /// 退出 按钮事件
        /// </summary>
        #region 退出 按钮事件 
        private void OnExitButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // Saves first, so the toggled control mode and guide progress written to data are
                // kept before the scene changes.
                GameLocalDataHelper.Instance.Save();
                ELROREL.Core.gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                UIAngrySystem.DestroyUIAngrySystem();
                // The pause menu stopped time; the next scene runs again.
                BaseGameMode.Instance.Play();
                BaseGameMode.LoadSceneBySelect(false);
            }
        }
        #endregion

        /// <summary>
        /// 开始按钮事件
        /// </summary>
        #region 开始按钮事件
        private void OnStartButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // Raising guid to 3 stops Reset from showing the guide on later opens.
                if (GameLocalDataHelper.Instance.data.guid < 3)
                {
                    GameLocalDataHelper.Instance.data.guid = 3;
                }
                bg_Guid.SetActive(false);
                pan_Guid.SetActive(false);
                // Play is called in every mode, including IO mode, where Reset did not pause.
                BaseGameMode.Instance.Play();
            }
        }
        #endregion

        /// <summary>
        /// 表情按钮事件
        /// </summary>
        #region 表情按钮事件
        private void OnExpressionButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // The callback runs when the player picks an expression: it hides the button,
                // records the time for the cooldown in updateIOMode and shows a bubble over the
                // person player.
                UIExpression uiExpression = gbb.GetUIManager.OpenUI<UIExpression>("UIExpression");
                uiExpression.Reset((string spriteName) =>
                {
                    // Null checks guard against the callback firing after this HUD or the player
                    // is gone.
                    if (but_Expression != null)
                    {
                        but_Expression.SetActive(false);
                        _expressionTime = Time.time;
                    }
                    if (BaseGameMode.Instance != null && BaseGameMode.Instance.personPlayer != null)
                    {
                        CreateUIBubble(BaseGameMode.Instance.personPlayer, spriteName);
                    }
                });
            }
        }
        #endregion

        #region JOYSTICK 事件
        private void OnControlStateHandler(bool state)
        {
            if (BaseGameMode.Instance.personPlayer != null)
            {
                // Tells the player's input whether the joystick is currently held.
                BaseGameMode.Instance.personPlayer.playerInput.isJoystickControl = state;
            }
        }

        private void OnControlJoystickHandler(Vector3 direction, float intensity)
        {
            if (BaseGameMode.Instance.personPlayer != null)
            {
                BaseGameMode.Instance.personPlayer.playerInput.joystickDirection = direction;
                // Intensity is capped at 1, so a reading of 1.4 is stored as 1.
                BaseGameMode.Instance.personPlayer.playerInput.joystickIntensity = intensity > 1 ? 1 : intensity;
            }
        }

        #endregion


        #region BUTTON 事件
        /// <summary>
        /// Arrow handlers follow one pattern: press copies the pressed state into the key flag,
        /// drag over sets it true and drag out sets it false, and each does nothing when there is
        /// no person player.
        /// </summary>
        private void OnLeftButtonPressHandler(GameObject go, bool state)
        {
            if (BaseGameMode.Instance.personPlayer != null)
            {
                BaseGameMode.Instance.personPlayer.playerInput.keyLeft = state;
            }
        }

        private void OnLeftButtonDragOverHandler(GameObject go)
        {
            if (BaseGameMode.Instance.personPlayer != null)
            {
                BaseGameMode.Instance.personPlayer.playerInput.keyLeft = true;
            }
        }

        private void OnLeftButtonDragOutHandler(GameObject go)
        {
            if (BaseGameMode.Instance.personPlayer != null)
            {
                BaseGameMode.Instance.personPlayer.playerInput.keyLeft = false;
            }
        }

        private void OnRightButtonPressHandler(GameObject go, bool state)
        {
            if (BaseGameMode.Instance.personPlayer != null)
            {
                BaseGameMode.Instance.personPlayer.playerInput.keyRight = state;
            }
        }

        private void OnRightButtonDragOverHandler(GameObject go)
        {
            if (BaseGameMode.Instance.personPlayer != null)
            {
                BaseGameMode.Instance.personPlayer.playerInput.keyRight = true;
            }
        }

        private void OnRightButtonDragOutHandler(GameObject go)
        {
            if (BaseGameMode.Instance.personPlayer != null)
            {
                BaseGameMode.Instance.personPlayer.playerInput.keyRight = false;
            }
        }

        private void OnUpButtonPressHandler(GameObject go, bool state)
        {
            if (BaseGameMode.Instance.personPlayer != null)
            {
                BaseGameMode.Instance.personPlayer.playerInput.keyUp = state;
            }
        }

        private void OnUpButtonDragOverHandler(GameObject go)
        {
            if (BaseGameMode.Instance.personPlayer != null)
            {
                BaseGameMode.Instance.personPlayer.playerInput.keyUp = true;
            }
        }

        private void OnUpButtonDragOutHandler(GameObject go)
        {
            if (BaseGameMode.Instance.personPlayer != null)
            {
                BaseGameMode.Instance.personPlayer.playerInput.keyUp = false;
            }
        }

        private void OnDownButtonPressHandler(GameObject go, bool state)
        {
            if (BaseGameMode.Instance.personPlayer != null)
            {
                BaseGameMode.Instance.personPlayer.playerInput.keyDown = state;
            }
        }

        private void OnDownButtonDragOverHandler(GameObject go)
        {
            if (BaseGameMode.Instance.personPlayer != null)
            {
                BaseGameMode.Instance.personPlayer.playerInput.keyDown = true;
            }
        }

        private void OnDownButtonDragOutHandler(GameObject go)
        {
            if (BaseGameMode.Instance.personPlayer != null)
            {
                BaseGameMode.Instance.personPlayer.playerInput.keyDown = false;
            }
        }

        #endregion




        
        /// <summary>
        /// 释放内存
        /// </summary>
        #region 释放内存
        public override void Dispose()
        {
            // Mirrors Init subscription by subscription; removing the same method groups detaches
            // them so a disposed HUD no longer receives input events.
            UIEventListener.Get(but_Pause).onPress -= OnPauseButtonPressHandler;
            UIEventListener.Get(but_IOMode_Pause).onPress -= OnPauseButtonPressHandler;
            UIEventListener.Get(but_Continue).onPress -= OnContinueButtonPressHandler;
            UIEventListener.Get(but_Control).onPress -= OnControlButtonPressHandler;
            UIEventListener.Get(but_Exit).onPress -= OnExitButtonPressHandler;
            UIEventListener.Get(but_Start).onPress -= OnStartButtonPressHandler;
            UIEventListener.Get(but_Expression).onPress -= OnExpressionButtonPressHandler;

            joystick.onControlState -= OnControlStateHandler;
            joystick.onControlJoystick -= OnControlJoystickHandler;

            UIEventListener.Get(but_JoystickUp).onPress -= OnUpButtonPressHandler;
            UIEventListener.Get(but_JoystickUp).onDragOver -= OnUpButtonDragOverHandler;
            UIEventListener.Get(but_JoystickUp).onDragOut -= OnUpButtonDragOutHandler;

            UIEventListener.Get(but_Left).onPress -= OnLeftButtonPressHandler;
            UIEventListener.Get(but_Left).onDragOver -= OnLeftButtonDragOverHandler;
            UIEventListener.Get(but_Left).onDragOut -= OnLeftButtonDragOutHandler;

            UIEventListener.Get(but_Right).onPress -= OnRightButtonPressHandler;
            UIEventListener.Get(but_Right).onDragOver -= OnRightButtonDragOverHandler;
            UIEventListener.Get(but_Right).onDragOut -= OnRightButtonDragOutHandler;

            UIEventListener.Get(but_Up).onPress -= OnUpButtonPressHandler;
            UIEventListener.Get(but_Up).onDragOver -= OnUpButtonDragOverHandler;
            UIEventListener.Get(but_Up).onDragOut -= OnUpButtonDragOutHandler;

            UIEventListener.Get(but_Down).onPress -= OnDownButtonPressHandler;
            UIEventListener.Get(but_Down).onDragOver -= OnDownButtonDragOverHandler;
            UIEventListener.Get(but_Down).onDragOut -= OnDownButtonDragOutHandler;

            // Drops the IO ranking refresh and any other timers on the HUD's own manager.
            uiTimerManager.RemoveAll();
        }
        #endregion
    }
}
