using ELROREL.Core;
using Assets.Game.Scripts.Item;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.PlayerLocal;

namespace Assets.Game.Scripts.GameMode
{
    /// <summary>
    /// 无尽模式: the person has 3 lives and one revive offer against computer players, more of
    /// which come while fewer than four players are alive; items are on, the flag is hidden and
    /// there is no clock. The game ends when the lives run out (BaseGameMode.DiePlayer).
    /// </summary>
    public class EndlessMode : BaseGameMode
    {
        public override void InitGameEnter()
        {
            ItemManager.IsCanBrushItem = true;
            Player.AllComputerTargetIsPerson = false;
            CreateNewPersonPlayer(0, 3, 1);
            SimpleCreateNewComputerPlayer(1);
            SimpleCreateNewComputerPlayer(2);
            SimpleCreateNewComputerPlayer(3);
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

        private void runBrushComputer(Timer timer)
        {
            // Spawns a computer player each second while fewer than four players are alive,
            // with AI models 1 to 3.
            if (Player.GetPlayerList().Count < 4)
            {
                AIModel ai = GlobalRes.Instance.AIModels[UnityEngine.Random.Range(1, 4)];
                SimpleRandomCreateNewComputerPlayer(ai);
            }
        }
    }
}
