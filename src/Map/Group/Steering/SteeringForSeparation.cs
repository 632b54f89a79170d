using UnityEngine;

namespace Assets.Game.Scripts.Map.Group.Steering
{
    /// <summary>
    /// 分离
    /// </summary>
    [System.Serializable]
    public class SteeringForSeparation : SteeringBase
    {
        public float rejectDistance = 1; //排斥上限距离
        public float rejectMultiplier = 2; //只在排斥上限距离内才会乘以这个变量，使得抗拒效果更明显
        private Vector3 _faceto;
        private float _dis;
        public override Vector3 Velocity()
        {
            velocity = Vector3.zero;
            for (int i = groupObject.perception.groupObjects.Count - 1; i >= 0; i--)
            {
                _faceto = groupObject.controller.myTransform.position - groupObject.perception.groupObjects[i].controller.myTransform.position;
                _dis = _faceto.magnitude;
                // Each neighbour pushes away with strength 1/distance, so one at 0.5 units adds 2
                // and one at 4 units adds 0.25.
                // Within the reject distance only this neighbour's push is multiplied.
                velocity += _faceto.normalized / _dis * (_dis < rejectDistance ? rejectMultiplier : 1);
            }
            return velocity * weight;
        }
    }
}
