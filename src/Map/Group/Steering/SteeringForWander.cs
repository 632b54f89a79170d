/*
 * Produces a wandering force. Each call jitters a target point on a sphere of wanderRadius, places
 * that sphere wanderDistance ahead along the current velocity, and returns weighted full speed
 * toward the target minus the current velocity.
 */
using UnityEngine;

namespace Assets.Game.Scripts.Map.Group.Steering
{
    /// <summary>
    /// 徘徊
    /// </summary>
    [System.Serializable]
    public class SteeringForWander : SteeringBase
    {
        public float wanderRadius; //徘徊半径
        public float wanderDistance; //徘徊距离
        public float wanderJitter; //抖动系数
        private Vector3 _sphereTarget; //目标向量的球形点，这里用球，也可以用其它形状
        private Vector3 _wanderTarget; //根据目标向量的球形点计算球边上的点
        public override Vector3 Velocity()
        {
            _sphereTarget += Random.insideUnitSphere * wanderJitter;
            // Normalizing keeps the target on the sphere's surface, so the jitter only shifts its
            // direction.
            _sphereTarget = _sphereTarget.normalized * wanderRadius;
            _wanderTarget = groupObject.velocity.normalized * wanderDistance + _sphereTarget + groupObject.controller.myTransform.position;
            return ((_wanderTarget - groupObject.controller.myTransform.position).normalized * groupObject.maxVelocity - groupObject.velocity) * weight;
        }
    }
}
