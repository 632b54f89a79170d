/*
 * Drives a player through a list of waypoints in order, running one Seek per waypoint and starting
 * the next Seek when the current one is reached.
 */
using UnityEngine;

namespace Assets.Game.Scripts.PlayerLocal.Action
{
    /// <summary>
    /// 跟随路径
    /// <para>跟随导航网格</para>
    /// </summary>
    public class FollowPath : ActionBase
    {
        /// <summary>
        /// 搜寻路点阀值（检测在路点范围内进行下一个路点检测）
        /// </summary>
        public float seekThreshold;
        /// <summary>
        /// 角度阈值（阻断转向延迟）
        /// </summary>
        public float angleThreshold;

        int _index;
        Vector3[] _paths;
        Seek _seek;

        public FollowPath(Player player, Vector3[] paths, float angleThreshold = 5f, float seekThreshold = 0.5f) : base(player)
        {
            this._paths = paths;
            this._index = 0;
            this.angleThreshold = angleThreshold;
            this.seekThreshold = seekThreshold;
            // The Seek for the first waypoint is made up front, so paths must hold at least one
            // point.
            _seek = new Seek(player, _paths[_index], angleThreshold, seekThreshold);
        }
        public override bool Execute(float deltaTime)
        {
            if (_index < _paths.Length)
            {
                if (_seek.Execute(deltaTime))
                {
                    // After the last waypoint no new Seek is made and _index equals the length, so
                    // the next call returns true. With 3 points, done is reported on the tick
                    // after the third Seek finishes.
                    _index++;
                    if (_index < _paths.Length)
                        _seek = new Seek(player, _paths[_index], angleThreshold, seekThreshold);
                }
            }
            else
            {
                return true;//路点检测完成
            }

            return false;
        }
    }

}
