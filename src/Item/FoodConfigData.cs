using System;
using UnityEngine;

namespace Assets.Game.Scripts.Item
{
    /// <summary>
    /// One kind of food on the map: how many are kept there and how many at most come back per
    /// refill.
    /// </summary>
    [Serializable]
    public class FoodConfigData
    {
        public GameObject prefab;
        public int count;
        public int incrementLimit;
    }
}
