/*
 * Pushes a grounded player along its own forward axis, adding force only while its squared speed
 * is below the current squared limit; it reports done on every call.
 */
using UnityEngine;
namespace Assets.Game.Scripts.PlayerLocal.Action
{
    /// <summary>
    /// 向前
    /// </summary>
    public class Forward : ActionBase
    {
        public Forward(Player player) : base(player) { }
        public override bool Execute(float deltaTime)
        {
            if (player.GetIsOnTheGround())
            {
                if (player.myController.myRigidbody.velocity.sqrMagnitude < player.GetCurrentMaxSQRVelocity())
                {
                    player.myController.myRigidbody.AddRelativeForce(Vector3.forward * player.GetCurrentForwardForce());
                }
            }

            return true; //向前完成
        }
    }

}
