/*
 * Applies a fixed world-space force to rigidbodies inside this trigger. When isConstant is false
 * the force is applied once on entry; when it is true it is applied on every physics step the body
 * stays inside. Colliders without an attached rigidbody are ignored.
 */
using UnityEngine;

namespace Assets.Game.Scripts.Map.MapExtend
{
    /// <summary>
    /// 用于扩展让载赶对象产生一个外界的力
    /// 1.可以短时触发，也可以作用在持续性过程上
    /// 2.可以设定方向
    /// </summary>
    [AddComponentMenu("Game/Map/MapExtend/ExternalForce")]
    public class ExternalForce : ExtensionMonoBehaviour
    {
        public bool isConstant = true;
        public Vector3 force = new Vector3(0, 0, 0);
        private Rigidbody _attachedRigidbody;
        void OnTriggerEnter(Collider col)
        {
            if (!isConstant)
            {
                addForce(col);
            }
        }
        void OnTriggerStay(Collider col)
        {
            if (isConstant)
            {
                addForce(col);
            }
        }
        void addForce(Collider col)
        {
            _attachedRigidbody = col.attachedRigidbody;
            if (_attachedRigidbody == null) return;
            // AddForce uses the default ForceMode.Force, so a one-off push on entry acts for only
            // a single physics step.
            _attachedRigidbody.AddForce(force);
        }
    }
}
