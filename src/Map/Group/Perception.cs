/*
 * Keeps a list of nearby flock members for the steering behaviours. Every 0.3 seconds it clears
 * the list and refills it from an overlap sphere of the given radius and layer mask centred on its
 * own transform. It keeps only colliders that carry a GroupObject other than its own.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Game.Scripts.Map.Group
{
    /// <summary>
    /// 感知
    /// </summary>
    public class Perception : MonoBehaviour
    {
        public float radius;
        public LayerMask layerMask;
        private List<GroupObject> _groupObjects;
        /// <summary>
        /// 组对象
        /// </summary>
        public List<GroupObject> groupObjects
        {
            get
            {
                return _groupObjects;
            }
        }

        private GroupObject _myGroupObject;
        private float _timer;

        void Awake()
        {
            _myGroupObject = this.GetComponent<GroupObject>();
            _groupObjects = new List<GroupObject>();
        }

        void Update()
        {
            if (_timer < Time.time)
            {
                _timer = Time.time + 0.3F;
                _groupObjects.Clear();
                // Between refreshes the list is left as it was, so neighbours read in the meantime
                // can be up to 0.3 seconds out of date.
                Collider[] cs = Physics.OverlapSphere(_myGroupObject.controller.myTransform.position, radius, layerMask);
                GroupObject go = null;
                for (int i = 0; i < cs.Length; i++)
                {
                    go = cs[i].GetComponent<GroupObject>();
                    if (go != null && go != _myGroupObject)
                    {
                        _groupObjects.Add(go);
                    }
                }
            }
        }
    }
}
