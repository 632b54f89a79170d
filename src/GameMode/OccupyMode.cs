using UnityEngine;
using ELROREL.Core;
using Assets.Game.Scripts.UI;

namespace Assets.Game.Scripts.GameMode
{
    /// <summary>
    /// 占领模式: played as EndlessMode is (3 lives and one revive offer, computer players topped up),
    /// but the map's flag is shown and the clock counts up. While the person stands within
    /// OCCUPY_RADIUS of the flag the occupation grows; when it reaches OCCUPY_TIME the occupation
    /// succeeds and the game ends, and UIResult compares the game time with the best time.
    /// </summary>
    public class OccupyMode : EndlessMode
    {
        /// <summary>
        /// Seconds at the flag needed to occupy it.
        /// </summary>
        public const float OCCUPY_TIME = 30f;
        /// <summary>
        /// How close to the flag (ground distance) counts as standing at it.
        /// </summary>
        public const float OCCUPY_RADIUS = 4f;

        [SerializeField]
        private float _occupyValue;
        /// <summary>
        /// Seconds spent at the flag so far, 0 to OCCUPY_TIME.
        /// </summary>
        public float occupyValue
        {
            get
            {
                return _occupyValue;
            }
        }

        [SerializeField]
        private bool _isSuccessOccupy;
        public bool isSuccessOccupy
        {
            get
            {
                return _isSuccessOccupy;
            }
        }

        public override void InitGameEnter()
        {
            base.InitGameEnter();
            _occupyValue = 0;
            _isSuccessOccupy = false;
            gameTimerManager.Regist(runClock, 1f, -1, TimerStateType.Normal);
            mapManager.flag.SetActive(true);
        }

        public override void RunGameExecute(float deltaTime)
        {
            base.RunGameExecute(deltaTime);
            if (!isPause)
            {
                runOccupy(deltaTime);
            }
        }

        private void runClock(Timer timer)
        {
            UIGame.SetTime(gameTime, Color.white);
        }

        private void runOccupy(float deltaTime)
        {
            if (personPlayer == null || personPlayer.IsDeath())
            {
                return;
            }

            Vector3 flagPosition = mapManager.flag.transform.position;
            Vector3 personPosition = personPlayer.myController.myRigidbody.position;
            if (new Vector2(personPosition.x - flagPosition.x, personPosition.z - flagPosition.z).sqrMagnitude <= OCCUPY_RADIUS * OCCUPY_RADIUS)
            {
                _occupyValue = Mathf.Min(_occupyValue + deltaTime, OCCUPY_TIME);
                if (_occupyValue >= OCCUPY_TIME)
                {
                    _isSuccessOccupy = true;
                    EndGame();
                }
            }
        }
    }
}
