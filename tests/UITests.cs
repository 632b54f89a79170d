/*
 * Checks the start flow and the screens reached from the start menu. Each test subscribes to
 * UIManager.onOpen to record the names of screens in the order they open, then presses buttons by
 * name. It checks which screens are open, the game flow, the camera, the time scale, saved data
 * and the joystick input.
 */
using System;
using System.Collections.Generic;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Map;
using Assets.Game.Scripts.PlayerLocal;
using Assets.Game.Scripts.UI;
using ELROREL.Core;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The start class, the start menu and the screens it leads to, through UIManager as the host opens them.
    /// </summary>
    [Collection("Engine")]
    public class UITests : GameTest, IDisposable
    {
        private readonly List<string> _opened = new List<string>();

        public UITests()
        {
            // onOpen is subscribed on the type itself, so Dispose must remove the handler;
            // otherwise later tests would keep adding names to this test's list.
            UIManager.onOpen += onOpen;
        }

        public new void Dispose()
        {
            UIManager.onOpen -= onOpen;
            base.Dispose();
        }

        private void onOpen(string name, GameObject go)
        {
            _opened.Add(name);
        }

        /// <summary>
        /// A screen counts as open when Get finds an instance of its type.
        /// </summary>
        private static bool IsOpen<T>() where T : UIBase
        {
            return Get<T>() != null;
        }

        [Fact]
        public void StartOpensLogoThenTheMapWithTheStartMenu()
        {
            StartToMenu();

            // Only names starting with "UI" count, and UISwitchScene is left out, so scene
            // transitions do not change the expected order.
            Assert.Equal(new[] { "UILogo", "UIStart" }, _opened.FindAll(n => n.StartsWith("UI") && n != "UISwitchScene").ToArray());
            // The logo is gone by the time the menu shows.
            Assert.False(IsOpen<UILogo>());
            Assert.NotNull(BaseGameMode.Instance);
            Assert.Equal(GameFlow.InitGame, BaseGameMode.Instance.flow);
            Assert.Equal(CameraActiveMode.CloseObservation, BaseGameMode.Instance.mapManager.cameraManager.mode);
            // The guide arrow points at the classic modes on a first start.
            Assert.True(Get<UIStart>().guid_Arrow.activeSelf);
        }

        [Theory]
        [InlineData("but_ClassicMode", "but_Back", "UIClassicMode")]
        [InlineData("but_IOMode", "but_Back", "UIIOMode")]
        [InlineData("but_SelectCar", "but_Close", "UISelectCar")]
        [InlineData("but_Settings", "but_Close", "UISettings")]
        [InlineData("but_Shop", "but_Close", "UIShop")]
        public void EachMenuButtonOpensItsScreenAndBackReturnsToTheMenu(string button, string back, string screen)
        {
            StartToMenu();
            // Names from reaching the menu are cleared, so index 0 is the screen that the pressed
            // button opened.
            _opened.Clear();

            Press(button);
            Assert.Equal(screen, _opened[0]);
            // The shop only closes itself, so the menu stays open under it.
            Assert.Equal(screen == "UIShop", IsOpen<UIStart>());

            Press(back);
            Assert.True(IsOpen<UIStart>());
            Assert.NotNull(Find("but_Start"));
        }

        [Fact]
        public void StartPlaysTheModeBehindTheMenuAndAGameEndOpensTheResultWithTheNewBest()
        {
            StartToMenu();
            // The first press opens the game screen; the second starts the run.
            Press("but_Start");
            Assert.True(IsOpen<UIGame>());
            Press("but_Start");
            Assert.Equal(GameFlow.RunGame, BaseGameMode.Instance.flow);
            Assert.False(BaseGameMode.IsPause());

            Player person = BaseGameMode.Instance.personPlayer;
            // A score of 7 set before the game ends is what the result and the best score must
            // show.
            person.score = 7;
            // The person is killed again after each 3 of running until the flow reaches EndGame,
            // however many lives that takes.
            while (BaseGameMode.Instance.flow != GameFlow.EndGame)
            {
                BaseGameMode.Instance.DiePlayer(person);
                Host.Run(3);
            }
            // The first finished game offers the gold box before the result.
            RunUntil(() => Find("but_Open") != null, 3);
            Press("but_Open");
            RunUntil(() => Find("but_Continue") != null, 5);
            Press("but_Continue");

            UIResult result = Get<UIResult>();
            Assert.True(result.gameObject.activeInHierarchy);
            // The result shows the score of 7, marks it as a new best and saves it as bestScore.
            Assert.Equal("7", result.lab_Score.text);
            Assert.True(result.pan_NewBestScore.activeSelf);
            Assert.Equal(7, GameLocalDataHelper.Instance.data.bestScore);
            // 300 gold from the box buys a car box.
            Assert.True(result.pan_BuyCarBox.activeSelf);
            // With the box already opened, the result no longer offers the gold box.
            Assert.False(result.pan_GetGoldBox.activeSelf);
        }

        [Fact]
        public void ExitFromThePauseMenuGoesBackToTheMenuWithTimeRunning()
        {
            StartToMenu();
            Press("but_Start");
            Press("but_Start");
            Press("but_Pause");
            // Pausing sets the time scale to 0.
            Assert.Equal(0f, Time.timeScale);

            Press("but_Exit");
            RunUntil(() => IsOpen<UIStart>(), 5);
            // Exiting must put the time scale back to 1; otherwise the menu would come back
            // frozen.
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void ClassicStartShowsTheTitleThenTheGame()
        {
            StartToMenu();
            Press("but_ClassicMode");
            Press("but_StartGame");
            // The title screen shows first, without the game screen.
            RunUntil(() => IsOpen<UITitle>(), 5);
            Assert.False(IsOpen<UIGame>());
            RunUntil(() => IsOpen<UIGame>(), 5);
            // The title closes once the game screen opens.
            Assert.False(IsOpen<UITitle>());
            Assert.Equal(GameFlow.RunGame, BaseGameMode.Instance.flow);
            // data.guid is 2 after the first classic start.
            Assert.Equal(2, GameLocalDataHelper.Instance.data.guid);
        }

        [Fact]
        public void TheCarouselReportsTheCarInFrontAndSelectsTheRandomEntry()
        {
            StartToMenu();
            Press("but_SelectCar");
            UISelectCar selectCar = Get<UISelectCar>();
            ScrollView3D scrollView = Get<ScrollView3D>();
            // The carousel holds 4 entries while the tips read "1/3"; one entry is the RANDOM
            // entry reached below.
            Assert.Equal(4, scrollView.Count());
            Assert.Equal("1/3", selectCar.lab_Tips.text);

            Press("but_Right");
            Assert.Equal("RACER", selectCar.lab_CarName.text);
            Assert.True(selectCar.spr_Lock.activeSelf);
            // A locked car offers no select button.
            Assert.Null(Find("but_Select"));

            Press("but_Left");
            Press("but_Left");
            // Two presses left from RACER pass the starting car and reach RANDOM.
            Assert.Equal("RANDOM", selectCar.lab_CarName.text);
            Press("but_Select");
            // Selecting RANDOM stores car id 0.
            Assert.Equal(0, GameLocalDataHelper.Instance.data.selectCarID);
        }

        [Fact]
        public void TheAdReviveFailsWhenTheAdIsNotWatchedOrTheCountdownEnds()
        {
            List<string> log = new List<string>();
            // Reset gives the screen its success and fail callbacks, which are logged so the
            // outcome can be checked.
            gbb.GetUIManager.OpenUI<UIAdsResurrection>("UIAdsResurrection").Reset(() => log.Add("success"), () => log.Add("fail"));
            Press("but_Confirm");
            // The ads stand-in has no ad to show: the error is shown and the revive fails.
            Assert.Equal(new[] { "fail" }, log.ToArray());
            // An alert opens for the error.
            Assert.Contains("UIAlert", _opened);
            Assert.False(IsOpen<UIAdsResurrection>());

            log.Clear();
            // Opening the screen again restarts the countdown. Nothing fails after 3, and it fails
            // by 4.
            gbb.GetUIManager.OpenUI<UIAdsResurrection>("UIAdsResurrection").Reset(() => log.Add("success"), () => log.Add("fail"));
            Host.Run(3);
            Assert.Empty(log);
            Host.Run(1);
            Assert.Equal(new[] { "fail" }, log.ToArray());
        }

        [Fact]
        public void TheJoystickSteersThePersonWhileHeld()
        {
            StartToMenu();
            // Control mode 1 shows a joystick and no up button.
            GameLocalDataHelper.Instance.data.controlMode = 1;
            Press("but_Start");
            Press("but_Start");
            PlayerInput input = BaseGameMode.Instance.personPlayer.playerInput;
            GameObject joystick = Get<MyJoystick>().gameObject;
            Assert.Null(Find("but_Up"));

            UIEventListener.Get(joystick).onPress(joystick, true);
            // A drag of 50 straight up gives direction (0, 1, 0) at intensity 0.5.
            UIEventListener.Drag(joystick, new Vector2(0, 50));
            Assert.True(input.isJoystickControl);
            Assert.Equal(new Vector3(0, 1, 0), input.joystickDirection);
            Assert.Equal(0.5f, input.joystickIntensity);
            // A stick a little to either side of the heading turns the car as hard either way.
            Player person = BaseGameMode.Instance.personPlayer;
            RunUntil(() => person.GetIsOnTheGround(), 3);
            Rigidbody body = person.myController.myRigidbody;
            float[] spins = new float[2];
            for (int i = 0; i < 2; i++)
            {
                // The drags add up: +2 puts the stick 2 to one side, then -4 puts it 2 to the
                // other side.
                UIEventListener.Drag(joystick, new Vector2(i == 0 ? 2 : -4, 0));
                // Rotation and spin are reset before each step, so the measured yaw spin comes
                // only from that step's steering.
                body.rotation = Quaternion.identity;
                body.angularVelocity = Vector3.zero;
                Host.Step();
                spins[i] = body.angularVelocity.y;
            }
            Assert.True(spins[0] > 0f);
            // The two spins must be opposite to 3 decimal places.
            Assert.Equal(-spins[0], spins[1], 3);
            // Dragging +2 puts the stick back at straight up, so its direction can be compared
            // with the first.
            UIEventListener.Drag(joystick, new Vector2(2, 0));
            // Reversed controls mirror the stick without changing what is held.
            BaseGameMode.Instance.personPlayer.SetCurrentBuffID(Assets.Game.Scripts.PlayerLocal.Buff.BuffID.Reverse);
            Host.Run(0.1f);
            // The Reverse buff leaves the stored direction unchanged.
            Assert.Equal(new Vector3(0, 1, 0), input.joystickDirection);

            UIEventListener.Get(joystick).onPress(joystick, false);
            // Releasing the stick ends joystick control.
            Assert.False(input.isJoystickControl);
        }
    }
}
