/*
 * Drives the online match's HUD. Init stores the instance and hooks the buttons and joystick, and
 * Reset shows the control scheme chosen in the settings. The press and joystick handlers write
 * straight into TNetInput's static fields, which the player reads. Update polls TNetGameManager
 * each frame for the clock and score, and does nothing while no manager exists. Dispose unhooks
 * everything and clears TNetInput. CreateUITNetBuffTips reaches the open HUD through the static
 * instance.
 */
using UnityEngine;
using ELROREL.Core;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.TNetGame.Enumeration;
using Assets.Game.Scripts.TNetGame.Game;
using Assets.Game.Scripts.TNetGame.Game.Player;
using TNet;

namespace Assets.Game.Scripts.UI.TNetGame
{
    /// <summary>
    /// The online match's HUD: scores, the clock, the controls feeding TNetInput, buff tips and
    /// the exit.
    /// </summary>
    [AddComponentMenu("Game/UI/TNetGame/UITNetGame")]
    public class UITNetGame : UIBase
    {
        /// <summary>
        /// Set in Init and cleared in Dispose, so buff tips requested while no HUD is open are
        /// dropped.
        /// </summary>
        private static UITNetGame _Instance;

        public UILabel lab_Score;
        public UILabel lab_Time;
        public GameObject but_Exit;
        public MyJoystick joystick;
        public GameObject but_JoystickUp;
        public GameObject but_Left;
        public GameObject but_Right;
        public GameObject but_Up;
        public GameObject but_Down;
        /// <summary>
        /// Template of one buff tip: a label whose tween removes it when it ends.
        /// </summary>
        public GameObject pre_UIBuffTips;

        public override void Init()
        {
            _Instance = this;

            UIEventListener.Get(but_Exit).onPress += onExitButtonPressHandler;
            // The joystick scheme's up button and the button scheme's up button share one handler,
            // so both drive TNetInput.KEY_UP.
            UIEventListener.Get(but_JoystickUp).onPress += onUpButtonPressHandler;
            UIEventListener.Get(but_Up).onPress += onUpButtonPressHandler;
            UIEventListener.Get(but_Down).onPress += onDownButtonPressHandler;
            UIEventListener.Get(but_Left).onPress += onLeftButtonPressHandler;
            UIEventListener.Get(but_Right).onPress += onRightButtonPressHandler;
            joystick.onControlState += onControlStateHandler;
            joystick.onControlJoystick += onControlJoystickHandler;
        }

        /// <summary>
        /// Shows the control scheme the settings chose, as UIGame does.
        /// </summary>
        public override void Reset()
        {
            // Clears any key or stick state left in TNetInput before the new scheme is chosen.
            TNetInput.Reset();
            // controlMode 0 means buttons; every other value means joystick.
            bool isButton = GameLocalDataHelper.Instance.data.controlMode == 0;
            TNetInput.CONTROL_MODE = isButton ? ControlMode.Button : ControlMode.Joystick;
            joystick.myGameObject.SetActive(!isButton);
            but_JoystickUp.SetActive(!isButton);
            but_Left.SetActive(isButton);
            but_Right.SetActive(isButton);
            but_Up.SetActive(isButton);
            but_Down.SetActive(isButton);
            joystick.ResetUI();
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Exit).onPress -= onExitButtonPressHandler;
            UIEventListener.Get(but_JoystickUp).onPress -= onUpButtonPressHandler;
            UIEventListener.Get(but_Up).onPress -= onUpButtonPressHandler;
            UIEventListener.Get(but_Down).onPress -= onDownButtonPressHandler;
            UIEventListener.Get(but_Left).onPress -= onLeftButtonPressHandler;
            UIEventListener.Get(but_Right).onPress -= onRightButtonPressHandler;
            joystick.onControlState -= onControlStateHandler;
            joystick.onControlJoystick -= onControlJoystickHandler;
            // Cleared after unhooking, so a button held while the HUD closes doesn't stay pressed
            // in TNetInput.
            TNetInput.Reset();
            _Instance = null;
        }

        void Update()
        {
            TNetGameManager manager = TNetGameManager.GetInstance();
            if (manager == null)
            {
                return;
            }
            // The cast truncates, so 12.7 seconds shows as "12".
            lab_Time.text = ((int)manager.countdown).ToString();
            // Team mode shows "red : blue". Other modes show the local player's score; before that
            // player exists the label keeps its last text.
            if (TNetGameManager.GetGameMode() == TNetGameMode.TeamMode)
            {
                lab_Score.text = manager.redTeamScore + " : " + manager.blueTeamScore;
            }
            else if (manager.localTNetPlayer != null)
            {
                lab_Score.text = manager.localTNetPlayer.score.ToString();
            }
        }

        /// <summary>
        /// Shows a buff's name over the player that got it.
        /// </summary>
        public static void CreateUITNetBuffTips(string text, Color color, TNetPlayer tnetPlayer)
        {
            if (_Instance == null)
            {
                return;
            }
            // The copy is parented under the HUD and activated explicitly, so it shows even if the
            // template itself is inactive.
            GameObject tips = Instantiate(_Instance.pre_UIBuffTips, _Instance.myTransform);
            tips.SetActive(true);
            // The player's rigidbody position is projected through the main camera only once, so
            // the tip stays where it appeared rather than following the player.
            tips.transform.position = UIManager.WorldPositionToUIPosition(tnetPlayer.controller.myRigidbody.position, Camera.main);
            UILabel label = tips.GetComponent<UILabel>();
            label.text = text;
            label.color = color;
            UIPlayTween playTween = tips.GetComponent<UIPlayTween>();
            // The lambda captures this copy, so each tip destroys itself when its own tween
            // finishes.
            playTween.onFinished.Add(new EventDelegate(() => Destroy(tips)));
            playTween.Play(true);
        }

        private void onExitButtonPressHandler(GameObject go, bool state)
        {
            if (!state)
            {
                // The HUD closes before the channel is left and the select scene loads.
                gbb.GetUIManager.CloseUIAndClearUIBuffer(myGameObject);
                TNManager.LeaveChannel();
                BaseGameMode.LoadSceneBySelect(false);
            }
        }

        private void onUpButtonPressHandler(GameObject go, bool state)
        {
            // Press gives true and release gives false, so the key counts as down exactly while
            // the button is held.
            TNetInput.KEY_UP = state;
        }

        private void onDownButtonPressHandler(GameObject go, bool state)
        {
            TNetInput.KEY_DOWN = state;
        }

        private void onLeftButtonPressHandler(GameObject go, bool state)
        {
            TNetInput.KEY_LEFT = state;
        }

        private void onRightButtonPressHandler(GameObject go, bool state)
        {
            TNetInput.KEY_RIGHT = state;
        }

        private void onControlStateHandler(bool state)
        {
            // True while the stick is held; false on release, after MyJoystick has re-centred the
            // thumb.
            TNetInput.IS_JOYSTICK_CONTROL = state;
        }

        private void onControlJoystickHandler(Vector3 direction, float intensity)
        {
            TNetInput.JOYSTICK_DIRECTION = direction;
            // Capped at 1, so 1.2 becomes 1.
            TNetInput.JOYSTICK_INTENSITY = intensity > 1 ? 1 : intensity;
        }
    }
}
