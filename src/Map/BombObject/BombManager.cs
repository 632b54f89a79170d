/*
 * Drops bombs at random intervals during unpaused RunGame. Each drop waits a random time between
 * brushMinTime and brushMaxTime, then spawns the bomb prefab 12 units above a random spot inside a
 * weighted player brush point's circle.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;

namespace Assets.Game.Scripts.Map.BombObject
{
    [AddComponentMenu("Game/Map/BombObject/BombManager")]
    public class BombManager : MonoBehaviour
    {
        public GameObject bomb;

        public float brushMinTime;

        public float brushMaxTime;
        private float _timer;

        private float _interval;

        #region Event

        private void Awake()
        {
            resetTimer();
        }

        private void Update()
        {
            // The timer does not advance while the mode is missing, paused or outside RunGame, so
            // the wait resumes where it stopped.
            if (BaseGameMode.Instance == null || BaseGameMode.Instance.isPause || BaseGameMode.Instance.flow != GameFlow.RunGame)
            {
                return;
            }

            if(_timer >= _interval)
            {
                resetTimer();
                BrushPoint bp = BaseGameMode.Instance.mapManager.RandomGetPlayerBrushPointByWeight();
                Vector2 circlePoint = UnityEngine.Random.insideUnitCircle * bp.radius;
                Vector3 position = bp.position;
                position.x += circlePoint.x;
                // The 12-unit height gives the bomb room to fall onto the spot.
                position.y += 12;
                position.z += circlePoint.y;
                Instantiate(bomb, position, Quaternion.identity);
            }
            else
            {
                _timer += Time.deltaTime;
            }
        }

        #endregion

        #region Main Method

        private void resetTimer()
        {
            _timer = 0;
            // Float Range can return anything from brushMinTime to brushMaxTime.
            _interval = UnityEngine.Random.Range(brushMinTime, brushMaxTime);
        }

        #endregion
    }
}
