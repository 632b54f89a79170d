/*
 * Turns a player toward a world position by adding yaw torque to its rigidbody on each tick while
 * the player is on the ground. It reports done when the heading is within angleThreshold degrees
 * of the target. It flips its turning direction while the player has the Reverse buff.
 */
using UnityEngine;
using Assets.Game.Scripts.PlayerLocal.Buff;
namespace Assets.Game.Scripts.PlayerLocal.Action
{
    /// <summary>
    /// 朝向行为
    /// <para>朝向目标</para>
    /// </summary>
    public class FaceToTarget : ActionBase
    {
        public Vector3 targetPosition;

        /// <summary>
        /// 阻断阈值必须大于0.1度
        /// </summary>
        public float angleThreshold;

        float _angleDifference;
        float _absoluteAngleDifference;

        bool _isNeedReverse;
        public FaceToTarget(Player player, Vector3 targetPosition, float angleThreshold) : base(player)
        {
            this.targetPosition = targetPosition;
            this.angleThreshold = angleThreshold;
        }
        public override bool Execute(float deltaTime)
        {
            if (player.GetIsOnTheGround())
            {
                // Gives the yaw from the current heading to the target, brought into the range 0
                // to 360. Heading 30 and target 90 give (360 - 30 + 90) % 360 = 60; heading 10 and
                // target 350 give 340.
                _angleDifference = (360f - player.myController.myRigidbody.rotation.eulerAngles.y + Quaternion.LookRotation(targetPosition - player.myController.myRigidbody.position).eulerAngles.y) % 360f;
                // Folds the yaw into 0 to 180. Example: 200 becomes 160. This value is then
                // compared with the threshold.
                _absoluteAngleDifference = _angleDifference > 180f ? 360f - _angleDifference : _angleDifference;

                if (_absoluteAngleDifference >= angleThreshold)
                {
                    _isNeedReverse = player.GetCurrentBuffID() == BuffID.Reverse;

                    // A difference up to 180 puts the target on the positive-yaw side, so positive
                    // torque is used, and comparing with _isNeedReverse swaps the sides under the
                    // Reverse buff. For the 340 in the example above, negative torque is applied
                    // unless the player is reversed.
                    if ((_angleDifference <= 180f) != _isNeedReverse)
                    {
                        // Torque is added only while spin in that direction is below the player's
                        // current maximum steering velocity, which caps the turn speed.
                        if (player.myController.myRigidbody.angularVelocity.y < player.GetCurrentMaxSteeringVelocity())
                        {
                            player.myController.myRigidbody.AddRelativeTorque(Vector3.up * player.GetCurrentSteeringForce());
                        }
                    }
                    else
                    {
                        if (player.myController.myRigidbody.angularVelocity.y > -player.GetCurrentMaxSteeringVelocity())
                        {
                            player.myController.myRigidbody.AddRelativeTorque(Vector3.up * -player.GetCurrentSteeringForce());
                        }
                    }
                }
                else
                { // 没有超出阈值
                    return true;//朝向完成
                }
            }


            // Also reached while airborne: no torque is added, and the action does not complete
            // while the player is off the ground.
            return false;
        }

    }
}
