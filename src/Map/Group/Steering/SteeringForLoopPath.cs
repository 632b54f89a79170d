/*
 * Steers toward the manager's current patrol point and moves on to the next point once within
 * arrival distance, wrapping around in Loop mode or bouncing back and forth in PingPong mode. The
 * result is full speed toward the point minus the current velocity, scaled by weight.
 */
using UnityEngine;

namespace Assets.Game.Scripts.Map.Group.Steering
{
    /// <summary>
    /// 回路
    /// </summary>
    [System.Serializable]
    public class SteeringForLoopPath : SteeringBase
    {
        public LoopMode mode = LoopMode.Loop;
        public float arriveDistance = 1; //到达的最小距离

        private float _sqrArriveDistance;
        private int _currentPointIndex; //当前运动的目标向量下标
        private int _ppPlus;//点线循环用的
        private Vector3 _dis; //临时变量，两点间的距离
        public override void Init(GroupObject go)
        {

            base.Init(go);
            // Arrival is checked on squared distance, so the radius is squared once here.
            _sqrArriveDistance = arriveDistance * arriveDistance;
            _currentPointIndex = 0;
            _ppPlus = 1;
        }
        public override Vector3 Velocity()
        {
            velocity = Vector3.zero;
            // The offset is taken before the index advances, so on the step of arrival the object
            // still steers at the point it just reached.
            _dis = GroupObjectManager.Instance.points[_currentPointIndex] - groupObject.controller.myTransform.position;

            if (_dis.sqrMagnitude < _sqrArriveDistance)
            {
                if (mode == LoopMode.Loop)
                {
                    _currentPointIndex++;
                    if (_currentPointIndex > GroupObjectManager.Instance.points.Length - 1)
                    {
                        _currentPointIndex = 0;
                    }
                }
                else if (mode == LoopMode.PingPong)
                {
                    // Example with four points in PingPong: the index goes 0, 1, 2, 3, then the
                    // out-of-range 4 is set back to 2 with step -1, then 1 and 0, then -1 is reset
                    // to 1 with step +1.
                    _currentPointIndex += _ppPlus;
                    if (_currentPointIndex < 0)
                    {
                        _currentPointIndex = 1;
                        _ppPlus = 1;
                    }
                    else if (_currentPointIndex > GroupObjectManager.Instance.points.Length - 1)
                    {
                        _currentPointIndex = GroupObjectManager.Instance.points.Length - 2;
                        _ppPlus = -1;
                    }
                }
            }
            velocity = _dis.normalized * groupObject.maxVelocity - groupObject.velocity;
            return velocity * weight;
        }
    }
}
