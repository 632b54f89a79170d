/*
 * Steers toward the centre of the perceived neighbours. It returns the weighted change from the
 * current velocity to full speed aimed at that centre, or zero when nothing is perceived.
 */
using UnityEngine;

namespace Assets.Game.Scripts.Map.Group.Steering
{
    /// <summary>
    /// 聚集
    /// </summary>
    [System.Serializable]
    public class SteeringForCohesion : SteeringBase
    {
        private Vector3 _center; //球心
        public override Vector3 Velocity()
        {
            velocity = Vector3.zero;
            _center = Vector3.zero;
            int count = 0;
            for (int i = groupObject.perception.groupObjects.Count - 1; i >= 0; i--)
            {
                _center += groupObject.perception.groupObjects[i].controller.myTransform.position;
                count++;
            }
            if (count > 0)
            {
                _center /= count;
                // Example: a centre straight ahead along +Z, maxVelocity 10 and a current velocity
                // of (0,0,4) give (0,0,6).
                velocity = (_center - groupObject.controller.myTransform.position).normalized * groupObject.maxVelocity - groupObject.velocity;
            }
            return velocity * weight;
        }
    }
}
