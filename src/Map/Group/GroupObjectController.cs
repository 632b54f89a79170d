/*
 * Caches its GameObject and Transform in Awake so that flock code can read them through
 * properties; both are null until this component's Awake has run.
 */
using UnityEngine;

namespace Assets.Game.Scripts.Map.Group
{
    /// <summary>
    /// 基础对象
    /// </summary>
    public class GroupObjectController : MonoBehaviour
    {
        private GameObject _myGameObject;
        /// <summary>
        /// 自已对象
        /// </summary>
        public GameObject myGameObject
        {
            get
            {
                return _myGameObject;
            }
        }
        private Transform _myTransform;
        /// <summary>
        /// 自已Transform
        /// </summary>
        public Transform myTransform
        {
            get
            {
                return _myTransform;
            }
        }

        void Awake()
        {
            _myGameObject = this.gameObject;
            _myTransform = this.GetComponent<Transform>();
        }
    }
}
