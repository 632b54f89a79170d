/*
 * Drives a player toward one fixed point. It turns with FaceToTarget and pushes with Forward only
 * on ticks when the heading is within angleThreshold. It reports done once the player is within
 * seekThreshold of the point.
 */
using UnityEngine;
namespace Assets.Game.Scripts.PlayerLocal.Action
{
    /// <summary>
    /// 搜寻行为
    /// <para>寻找指定位置</para>
    /// </summary>
    public class Seek : ActionBase
    {
        /// <summary>
        /// 搜寻阀值
        /// </summary>
        public float seekThreshold;
        /// <summary>
        /// 角度阈值（阻断转向延迟）
        /// </summary>
        public float angleThreshold;

        Vector3 _targetPosition;

        FaceToTarget _faceToTarget;
        Forward _forward;
        /// <summary>
        /// 搜寻器的构造方法
        /// </summary>
        /// <param name="player"></param>
        /// <param name="targetPosition"></param>
        /// <param name="angleThreshold">建议取 5 为阈值</param>
        /// <param name="seekThreshold">建议取 0.1 - 2 范围</param>
        public Seek(Player player, Vector3 targetPosition, float angleThreshold, float seekThreshold) : base(player)
        {
            // Both thresholds must be set before SetTargetPosition, because the FaceToTarget built
            // there copies angleThreshold when it is created.
            this.angleThreshold = angleThreshold;
            this.seekThreshold = seekThreshold;
            SetTargetPosition(targetPosition);
        }
        public override bool Execute(float deltaTime)
        {
            if (Vector3.Distance(player.myController.myRigidbody.position, this._targetPosition) > seekThreshold)
            {
                if (_faceToTarget.Execute(deltaTime))
                {
                    _forward.Execute(deltaTime);
                }
            }
            else
            {
                return true;//寻找完成
            }

            return false;
        }
        /// <summary>
        /// Rebuilding both helpers lets a caller retarget mid-run; a later change to angleThreshold
        /// takes effect only through this call.
        /// </summary>
        public void SetTargetPosition(Vector3 position)
        {
            this._targetPosition = position;
            _faceToTarget = new FaceToTarget(player, this._targetPosition, angleThreshold);
            _forward = new Forward(player);
        }
    }
}
