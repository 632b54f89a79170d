using System.Collections.Generic;
using UnityEngine;
using ELROREL.Core;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.Item;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.PlayerLocal;
using Assets.Game.Scripts.RaldaZo;
using Assets.Game.Scripts.UI;

namespace Assets.Game.Scripts.GameMode
{
    /// <summary>
    /// IO模式: the person (with the RaldaZo nickname) and COMPUTER_COUNT named computer players,
    /// each with a country drawn by weight from the country models, all respawning after death;
    /// each kill scores KILL_SCORE, and players grow by eating the map's food. The player list is
    /// kept sorted by score (UIGame's ranking and the crown read its order), and a 120 second
    /// countdown ends the game; UIResultIOMode then ranks the players.
    /// </summary>
    public class IOMode : BaseGameMode
    {
        public const int COMPUTER_COUNT = 7;
        public const int KILL_SCORE = 1;

        [SerializeField]
        private int _countdown;

        private string[] _firstnames;
        private string[] _middlenames;
        private string[] _lastnames;

        /// <summary>
        /// Players that already have a name tag in the current UIGame.
        /// </summary>
        private List<Player> _taggedPlayers = new List<Player>();
        private UIGame _taggedUIGame;

        public override void InitGameEnter()
        {
            ItemManager.IsCanBrushItem = true;
            Player.AllComputerTargetIsPerson = false;

            _firstnames = Resources.Load<TextAsset>("Config/RaldaZo/firstnames").text.Split(',');
            _middlenames = Resources.Load<TextAsset>("Config/RaldaZo/middlenames").text.Split(',');
            _lastnames = Resources.Load<TextAsset>("Config/RaldaZo/lastnames").text.Split(',');

            CreateNewPersonPlayer(0, -1, 0);
            personPlayer.nickname = RaldaZoRanklistHelper.Instance.raldazo_Nickname;
            personPlayer.country = getRandomCountry();

            for (int i = 0; i < COMPUTER_COUNT; i++)
            {
                AIModel ai = GlobalRes.Instance.AIModels[UnityEngine.Random.Range(1, 4)];
                Player p = SimpleRandomCreateNewComputerPlayer(ai);
                p.nickname = getRandomNickname();
                p.country = getRandomCountry();
            }

            _countdown = 120;
            gameTimerManager.Regist(runCountdown, 1f, -1, TimerStateType.Normal);
            gameTimerManager.Regist(sortPlayerList, 1f, -1, TimerStateType.Normal);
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
            createPlayerTags();

            if (isPause)
            {
                return;
            }

            gameTimerManager.Update(deltaTime);
        }

        public override void EndGameExecute(float deltaTime)
        {

        }

        /// <summary>
        /// Every kill scores KILL_SCORE for the killer, shown as a score tip above the killer.
        /// A kill by the person also counts in the statistics and raises the anger.
        /// </summary>
        public override void PlayerAddScore(Player player, Player lastCollisionPlayer)
        {
            lastCollisionPlayer.AddScore(KILL_SCORE);
            UIGame.CreateUIScoreTips("+" + KILL_SCORE, lastCollisionPlayer.myController.itemHangPoint.position);

            if (!lastCollisionPlayer.isComputer)
            {
                GameLocalDataHelper.Instance.data.kills++;

                if (personPlayer.myController.myGameObject.activeSelf)
                {
                    AngrySystem.Instance.AngryValueUp();
                }
            }
        }

        /// <summary>
        /// Computer players respawn with their name and score instead of being destroyed; the
        /// person has unlimited lives.
        /// </summary>
        public override void DiePlayer(Player player)
        {
            if (player.isComputer && flow != GameFlow.EndGame)
            {
                ResurrectionPlayer(player);
                return;
            }
            base.DiePlayer(player);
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

        /// <summary>
        /// Sorts the player list by score; when the person has moved past players who were ahead
        /// and now have a lower score, the beat tip names the best of them.
        /// </summary>
        private void sortPlayerList(Timer timer)
        {
            List<Player> players = Player.GetPlayerList();
            int personIndex = players.IndexOf(personPlayer);
            List<Player> ahead = personIndex > 0 ? players.GetRange(0, personIndex) : new List<Player>();

            players.Sort(ComparePlayer.CompareScoreDesc);

            for (int i = 0; i < ahead.Count; i++)
            {
                if (ahead[i].score < personPlayer.score)
                {
                    UIGame.CreateUIBeatTips(ahead[i].nickname);
                    break;
                }
            }
        }

        /// <summary>
        /// Gives every player a name tag in the open UIGame (a new UIGame needs new tags).
        /// </summary>
        private void createPlayerTags()
        {
            if (UIGame.Instance == null)
            {
                return;
            }
            if (_taggedUIGame != UIGame.Instance)
            {
                _taggedUIGame = UIGame.Instance;
                _taggedPlayers.Clear();
            }
            List<Player> players = Player.GetPlayerList();
            for (int i = 0; i < players.Count; i++)
            {
                if (!_taggedPlayers.Contains(players[i]))
                {
                    _taggedPlayers.Add(players[i]);
                    UIGame.CreateUIGamePlayer(players[i]);
                }
            }
        }

        private string getRandomNickname()
        {
            return _firstnames[UnityEngine.Random.Range(0, _firstnames.Length)]
                + _middlenames[UnityEngine.Random.Range(0, _middlenames.Length)]
                + _lastnames[UnityEngine.Random.Range(0, _lastnames.Length)];
        }

        /// <summary>
        /// The three-letter code of a country model picked by weight.
        /// </summary>
        private string getRandomCountry()
        {
            CountryModel[] countries = GlobalRes.Instance.CountryModels;
            int totalWeight = 0;
            for (int i = 0; i < countries.Length; i++)
            {
                totalWeight += countries[i].weight;
            }
            int roll = UnityEngine.Random.Range(0, totalWeight);
            for (int i = 0; i < countries.Length; i++)
            {
                roll -= countries[i].weight;
                if (roll < 0)
                {
                    return countries[i].abbreviation;
                }
            }
            return countries[0].abbreviation;
        }
    }
}
