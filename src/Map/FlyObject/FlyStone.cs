/*
 * Drives a flying stone with physics: each fixed step, unless the game mode is paused, it pushes
 * itself along its local force vector while under a speed limit, and it destroys itself once it is
 * too far from a center point. Hitting a Player-tagged collider plays the global collision sound
 * and spawns the collision effect at the first contact point.
 */
using UnityEngine;

/// <summary>
/// 飞行石
/// </summary>
namespace Assets.Game.Scripts.Map.FlyObject
{
    [AddComponentMenu("Game/Map/FlyObject/FlyStone")]
    public class FlyStone : ExtensionMonoBehaviour
    {
        private Rigidbody _myRigidbody;
        /// <summary>
        /// Looks up the Rigidbody on first use and caches it.
        /// </summary>
        public Rigidbody myRigidbody
        {
            get
            {
                if (_myRigidbody == null)
                {
                    _myRigidbody = this.GetComponent<Rigidbody>();
                }
                return _myRigidbody;
            }
        }
        public Vector3 force; //添加力
        public float sqrVelocityLimit;//极限速度
        public Vector3 center; //中心点
        public float sqrDestroyDistance;//超出范围后销毁对象
        void FixedUpdate()
        {

            if (Game.Scripts.GameMode.BaseGameMode.Instance.isPause)
            {
                return;
            }
            // Squared speed is compared here, so the limit field holds a squared value: a top
            // speed of 5 needs 25.
            if (myRigidbody.velocity.sqrMagnitude < sqrVelocityLimit)
            {
                myRigidbody.AddRelativeForce(force);
            }
            if (((myRigidbody.position - center).sqrMagnitude) >= sqrDestroyDistance)
            {
                Destroy(myGameObject);
            }
        }
        void OnCollisionEnter(Collision col)
        {
            if (col.collider.CompareTag("Player"))
            {
                ELROREL.Core.gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Collision, ELROREL.Core.gbb.GetRandomPitch(0.2F), 0.5F);
                Instantiate(GlobalRes.Instance.Effect_Collision, col.contacts[0].point, Quaternion.identity);
            }
        }
    }
}
