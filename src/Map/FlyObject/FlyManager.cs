/*
 * Spawns fly objects at random intervals on a horizontal circle of radius brushDistance around
 * worldCenter, each facing the center. Timing counts only while the game is not paused and does
 * not check the game flow.
 */
using UnityEngine;
using Assets.Game.Scripts.GameMode;

namespace Assets.Game.Scripts.Map.FlyObject
{
    [AddComponentMenu("Game/Map/FlyObject/FlyManager")]
    public class FlyManager : MonoBehaviour
    {
        public Vector3 worldCenter;
        public float brushDistance;

        public float brushMinTime;
        public float brushMaxTime;
        private float _timer;
        private float _interval;

        public GameObject prefab_FlyObject;

        #region Event

        private void Awake()
        {
            resetTimer();
        }

        /// <summary>
        /// Update is called every frame, if the MonoBehaviour is enabled.
        /// </summary>
        private void Update()
        {
            if (BaseGameMode.Instance.isPause)
            {
                return;
            }

            if (_timer >= _interval)
            {
                resetTimer();
                // Example: an angle of 90 degrees turns forward into the +X axis, so with
                // brushDistance 50 the object starts 50 units east of worldCenter.
                Vector3 position = Quaternion.AngleAxis(UnityEngine.Random.Range(0f, 360f), Vector3.up) * Vector3.forward * brushDistance;
                position += worldCenter;
                // Facing the center, the object points inward across the map.
                Quaternion rotation = Quaternion.LookRotation(worldCenter - position);
                Instantiate(prefab_FlyObject, position, rotation);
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
            // Each spawn rolls a new float delay from brushMinTime to brushMaxTime.
            _interval = UnityEngine.Random.Range(brushMinTime, brushMaxTime);
        }

        #endregion
    }
}
