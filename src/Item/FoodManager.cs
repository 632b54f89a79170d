/*
 * Keeps a fixed number of each configured food type spread over the map by recycling Food
 * instances through per-name pools. Awake places the full configured count of each type at once.
 * Update then, every interval seconds, tops up each type whose active count has dropped below its
 * target, adding at most incrementLimit per round. GetFood and ReturnFood move instances between a
 * pool stack and an active list, both keyed by the prefab name, which createNewFood also writes
 * into the instance's GameObject name so ReturnFood can find the right pool again.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Map;

namespace Assets.Game.Scripts.Item
{
    [AddComponentMenu("Game/Item/FoodManager")]
    public class FoodManager : ExtensionMonoBehaviour
    {
        /// <summary>
        /// Each entry gives a prefab, its target active count and the most that may be added in one
        /// top-up round; entries are matched by prefab name.
        /// </summary>
        public FoodConfigData[] foodConfigDatas;
        public float interval;

        /// <summary>
        /// Seconds since the last top-up round, counted only while the game is not paused.
        /// </summary>
        private float _timer;

        /// <summary>
        /// Inactive foods waiting for reuse, keyed by prefab name; entries are created lazily on
        /// first use of a name.
        /// </summary>
        private Dictionary<string, Stack<Food>> _foodPools = new Dictionary<string, Stack<Food>>();
        /// <summary>
        /// Foods currently handed out, keyed by prefab name; its list lengths drive the top-up in
        /// Update.
        /// </summary>
        private Dictionary<string, List<Food>> _activeFoods = new Dictionary<string, List<Food>>();

        protected void Awake()
        {
            FoodConfigData data = null;
            for (int i = 0; i < foodConfigDatas.Length; i++)
            {
                data = foodConfigDatas[i];
                for (int j = 0; j < data.count; j++)
                {
                    // A weighted brush point is picked and the food is scattered uniformly inside
                    // its radius on the XZ plane, keeping the point's height, with a random yaw.
                    BrushPoint bp = BaseGameMode.Instance.mapManager.RandomGetPlayerBrushPointByWeight();
                    Vector2 circlePoint = UnityEngine.Random.insideUnitCircle * bp.radius;
                    Vector3 position = bp.position;
                    position.x += circlePoint.x;
                    position.z += circlePoint.y;
                    Quaternion rotation = Quaternion.Euler(Vector3.up * UnityEngine.Random.value * 360);

                    Food food = GetFood(data.prefab.name);
                    food.Appear(position, rotation);
                }
            }
        }

        protected void Update()
        {
            if (BaseGameMode.IsPause()) { return; }

            // Example: count 10, 3 active, incrementLimit 4 gives newCount 7, clamped to 4; the
            // next round, interval seconds later, adds the remaining 3.
            if (_timer >= interval)
            {
                // The timer restarts only when a round runs, so rounds are at least interval
                // seconds apart, plus the frame that overshoots.
                _timer = 0;
                FoodConfigData data = null;
                for (int i = 0; i < foodConfigDatas.Length; i++)
                {
                    data = foodConfigDatas[i];
                    int activeCount = GetActiveFoodCount(data.prefab.name);
                    if (activeCount < data.count)
                    {
                        int newCount = data.count - activeCount;
                        newCount = (newCount > data.incrementLimit) ? data.incrementLimit : newCount;

                        for (int j = 0; j < newCount; j++)
                        {
                            BrushPoint bp = BaseGameMode.Instance.mapManager.RandomGetPlayerBrushPointByWeight();
                            Vector2 circlePoint = UnityEngine.Random.insideUnitCircle * bp.radius;
                            Vector3 position = bp.position;
                            position.x += circlePoint.x;
                            position.z += circlePoint.y;
                            Quaternion rotation = Quaternion.Euler(Vector3.up * UnityEngine.Random.value * 360);
                            
                            Food food = GetFood(data.prefab.name);
                            food.Appear(position, rotation);
                        }
                    }
                }
            }
            else
            {
                _timer += Time.deltaTime;
            }
        }

        protected void OnDestroy()
        {

        }

        /// <summary>
        /// Pops a pooled instance when one exists, otherwise instantiates a new one, and records it
        /// as active; the Contains check keeps a food from being listed twice.
        /// </summary>
        public Food GetFood(string foodName)
        {
            Food food = null;
            createNewPool(foodName);
            createNewActiveFoodList(foodName);
            if (_foodPools[foodName].Count > 0)
            {
                food = _foodPools[foodName].Pop();
            }
            else
            {
                food = createNewFood(foodName);
            }

            if (!_activeFoods[foodName].Contains(food))
            {
                _activeFoods[foodName].Add(food);
            }

            return food;
        }

        /// <summary>
        /// The pool is chosen by the GameObject name, which must still equal the prefab name set in
        /// createNewFood.
        /// </summary>
        public void ReturnFood(Food food)
        {
            createNewPool(food.myGameObject.name);
            createNewActiveFoodList(food.myGameObject.name);
            _foodPools[food.myGameObject.name].Push(food);

            if (_activeFoods[food.myGameObject.name].Contains(food))
            {
                _activeFoods[food.myGameObject.name].Remove(food);
            }
        }

        public List<Food> GetActiveFoodList(string foodName)
        {
            createNewActiveFoodList(foodName);
            return _activeFoods[foodName];
        }

        public int GetActiveFoodCount(string foodName)
        {
            return GetActiveFoodList(foodName).Count;
        }

        private void createNewPool(string poolName)
        {
            if (!_foodPools.ContainsKey(poolName))
            {
                _foodPools.Add(poolName, new Stack<Food>());
            }
        }

        /// <summary>
        /// The clone's name is overwritten with the prefab name so it matches the pool key instead
        /// of Unity's clone suffix.
        /// </summary>
        private Food createNewFood(string foodName)
        {
            FoodConfigData data = getFoodConfigData(foodName);
            Food food = Instantiate(data.prefab).GetComponent<Food>();
            food.myGameObject.name = foodName;
            food.foodManager = this;
            return food;
        }

        /// <summary>
        /// Linear search returning the first entry whose prefab name matches, or null when none
        /// does.
        /// </summary>
        private FoodConfigData getFoodConfigData(string foodName)
        {
            for (int i = 0; i < foodConfigDatas.Length; i++)
            {
                if (foodConfigDatas[i].prefab.name.Equals(foodName))
                {
                    return foodConfigDatas[i];
                }
            }
            return null;
        }

        private void createNewActiveFoodList(string foodName)
        {
            if (!_activeFoods.ContainsKey(foodName))
            {
                _activeFoods.Add(foodName, new List<Food>());
            }
        }
    }
}
