/*
 * Steers toward the average facing of perceived neighbours by averaging their forward vectors and
 * subtracting this object's own forward. It returns the weighted difference, or zero when there
 * are no neighbours.
 */
using UnityEngine;

namespace Assets.Game.Scripts.Map.Group.Steering
{
    /// <summary>
    /// 对齐
    /// </summary>
    [System.Serializable]
    public class SteeringForAlignment : SteeringBase
    {
        private int _count;
        public override Vector3 Velocity()
        {
            velocity = Vector3.zero;
            _count = 0;
            for (int i = groupObject.perception.groupObjects.Count - 1; i >= 0; i--)
            {
                velocity += groupObject.perception.groupObjects[i].controller.myTransform.forward;
                _count++;
            }
            if (_count > 0)
            {
                // Example: two neighbours facing +X and +Z average to (0.5,0,0.5).
                velocity /= _count;
                velocity -= groupObject.controller.myTransform.forward;
            }
            return velocity * weight;
        }
    }
}
