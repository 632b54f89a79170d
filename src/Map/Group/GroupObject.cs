/*
 * Moves one member of a flock by summing five steering behaviours. Awake caches the controller and
 * perception components, squares the speed cap and passes this object to each behaviour's Init, so
 * the behaviours can read its neighbours, transform and velocity. Every 0.2 seconds Update
 * rebuilds the velocity from the enabled behaviours. Every frame it clamps that velocity, moves
 * the transform by it and turns the facing toward it.
 */
using UnityEngine;
using Assets.Game.Scripts.Map.Group.Steering;

namespace Assets.Game.Scripts.Map.Group
{
    /// <summary>
    /// 群空间对象
    /// </summary>
    [RequireComponent(typeof(Collider))]
    [RequireComponent(typeof(GroupObjectController))]
    [RequireComponent(typeof(Perception))]
    [AddComponentMenu("Game/Map/Group/GroupObject")]
    public class GroupObject : MonoBehaviour
    {
        private GroupObjectController _controller;
        /// <summary>
        /// 控制器
        /// </summary>
        public GroupObjectController controller
        {
            get
            {
                return _controller;
            }
        }
        private Perception _perception;
        /// <summary>
        /// 感知
        /// </summary>
        public Perception perception
        {
            get
            {
                return _perception;
            }
        }

        private SteeringBase[] _steerings;

        public SteeringForAlignment alignment;
        public SteeringForCohesion cohesion;
        public SteeringForLoopPath loopPath;
        public SteeringForSeparation separation;
        public SteeringForWander wander;

        public float maxVelocity = 10;
        private float _sqrMaxVelocity;//MAX后的平方
        /// <summary>
        /// MAX后的平方
        /// </summary>
        public float sqrMaxVelocity
        {
            get
            {
                return _sqrMaxVelocity;
            }
        }
        public float rotate = 0.9F; //旋转速度
        private Vector3 _velocity;
        /// <summary>
        /// 速度--向量方向
        /// </summary>
        public Vector3 velocity
        {
            get
            {
                return _velocity;
            }
        }
        private float _timer;
        void Awake()
        {
            _controller = this.GetComponent<GroupObjectController>();
            _perception = this.GetComponent<Perception>();

            _sqrMaxVelocity = maxVelocity * maxVelocity;
            // The array order fixes the summing order, and every slot must be assigned in the
            // inspector because Init is called on each one.
            _steerings = new SteeringBase[5];
            _steerings[0] = alignment;
            _steerings[1] = cohesion;
            _steerings[2] = loopPath;
            _steerings[3] = separation;
            _steerings[4] = wander;
            for (int i = 0; i < _steerings.Length; i++)
            {
                _steerings[i].Init(this);
            }
        }
        void Update()
        {
            //逻辑
            if (_timer < Time.time)
            {
                // Velocity is recomputed only five times a second and reused in between. Because
                // it is zeroed before summing, a behaviour that reads velocity sees the sum of the
                // behaviours before it in the array, not the last result.
                _timer = Time.time + 0.2F;
                _velocity = Vector3.zero;
                for (int i = 0; i < _steerings.Length; i++)
                {
                    if (_steerings[i].enabled)
                    {
                        _velocity += _steerings[i].Velocity();
                    }
                }
            }
            //先规范速度
            if (_velocity.sqrMagnitude > sqrMaxVelocity)
            {
                // Example: with maxVelocity 10, a summed (20,0,0) becomes (10,0,0); shorter
                // vectors pass unchanged.
                _velocity = _velocity.normalized * maxVelocity;
            }
            //值速度计算位置
            controller.myTransform.position += _velocity * Time.deltaTime;
            //规范运动方向
            if (!Mathf.Approximately(_velocity.sqrMagnitude,0F))
            {
                // Slerp by rotate times deltaTime turns the facing only part way each frame; a
                // zero velocity is skipped so the object is never turned toward a zero vector.
                controller.myTransform.forward = Vector3.Slerp(controller.myTransform.forward, _velocity, rotate * Time.deltaTime);
            }
        }
    }
}
