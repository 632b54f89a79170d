using UnityEngine;
using ELROREL.Core;
using Assets.Game.Scripts.Item;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.PlayerLocal;
using Assets.Game.Scripts.UI;

namespace Assets.Game.Scripts.GameMode
{
    /// <summary>
    /// 破坏模式: unlimited lives (life -1, so BaseGameMode always respawns the person) against
    /// computer players, more of which come while fewer than four are alive; hit as many as
    /// possible before a 120 second countdown reaches zero, which ends the game.
    /// </summary>
    public class DestroyMode : BaseGameMode
    {
        [SerializeField]
        private int _countdown;
        public int countdown
        {
            get
            {
                return _countdown;
            }
        }

        public override void InitGameEnter()
        {
            ItemManager.IsCanBrushItem = true;
            Player.AllComputerTargetIsPerson = false;
            CreateNewPersonPlayer(0, -1, 0);
            SimpleCreateNewComputerPlayer(1);
            SimpleCreateNewComputerPlayer(2);
            SimpleCreateNewComputerPlayer(3);
            // A 120 second match; the timer turns red under 60 seconds.
            _countdown = 120;
            gameTimerManager.Regist(runCountdown, 1f, -1, TimerStateType.Normal);
            gameTimerManager.Regist(runBrushComputer, 1f, -1, TimerStateType.Normal);
            mapManager.flag.SetActive(false);
            mapManager.gems.SetActive(false);
        }

        public override void RunGameEnter()
        {

        }

        public override void EndGameEnter()
        {

        }

        public override void InitGameExecute(float deltaTime)
        {

        }

        public override void RunGameExecute(float deltaTime)
        {
            if (isPause)
            {
                return;
            }

            gameTimerManager.Update(deltaTime);
        }

        public override void EndGameExecute(float deltaTime)
        {

        }

        private void runCountdown(Timer timer)
        {
            if (_countdown > 0)
            {
                _countdown--;
            }
            UIGame.SetTime(_countdown, _countdown >= 60 ? Color.white : Color.red);
            if (_countdown <= 0)
            {
                gbb.GetSoundManager.ClearEF();
                gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_TimeOver, 1f, 1f);
                EndGame();
            }
        }

        private void runBrushComputer(Timer timer)
        {
            if (Player.GetPlayerList().Count < 4)
            {
                AIModel ai = GlobalRes.Instance.AIModels[UnityEngine.Random.Range(1, 4)];
                SimpleRandomCreateNewComputerPlayer(ai);
            }
        }
    }
}
