/*
 * Holds the patrol points that the loop-path behaviour walks through and records itself as the
 * static instance in Awake. It then spawns count copies of the prefab with random rotations at
 * random spots inside a sphere of the given radius around the first patrol point.
 */
using UnityEngine;
using Assets.Game.Scripts.Map.Group.Steering;

namespace Assets.Game.Scripts.Map.Group
{
    /// <summary>
    /// 群对象管理器
    /// </summary>
    [AddComponentMenu("Game/Map/Group/GroupObjectManager")]
    public class GroupObjectManager : MonoBehaviour
    {
        private static GroupObjectManager _Instance;
        public static GroupObjectManager Instance
        {
            get
            {
                return _Instance;
            }
        }

        public GameObject prefabGroupObject;
        public int count = 10;
        public float radius = 10;
        /// <summary>
        /// 巡回点
        /// </summary>
        public Vector3[] points = new Vector3[4];

        void Awake()
        {
            _Instance = this;

            for (int i = 0; i < count; i++)
            {
                Instantiate(prefabGroupObject, points[0]+Random.insideUnitSphere * radius, Random.rotation);
            }
        }
    }
}
