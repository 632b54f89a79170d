/*
 * A projectile that is pushed forward every physics step while this client owns it, removed once
 * it strays too far from a center point, and given a local hit sound and effect when it strikes a
 * Player-tagged collider. Only the owner (tno.isMine) applies force and destroys it, and the
 * required TNSyncRigidbody carries its motion to the other clients.
 */
using UnityEngine;
using TNet;
using Assets.Game.Scripts.TNetGame.Game.Player;

namespace Assets.Game.Scripts.TNetGame.Game.Map
{
	[RequireComponent(typeof(Rigidbody))]
	[RequireComponent(typeof(TNet.TNObject))]
	[RequireComponent(typeof(TNet.TNSyncRigidbody))]
	[RequireComponent(typeof(Collider))]
	[AddComponentMenu("Game/TNetGame/Game/Map/TNetFlyStone")]
	public class TNetFlyStone : TNet.TNBehaviour
	{
		private GameObject _myGameObject;		// 自己的 GameObject
		private Rigidbody _myRigidbody;			// 自己的 Rigidbody
		public float force;						// 飞石的力
		/// <summary>
		/// This is compared against squared speed, so enter the square of the cap: a speed cap of
		/// 10 is entered as 100.
		/// </summary>
		public float sqrVelocityLimit;			// 飞石的速度限制（超过速度限制将不再对飞石施加力）
		public Vector3 center;					// 飞石的中心位置
		/// <summary>
		/// This is also squared: a radius of 50 is entered as 2500.
		/// </summary>
		public float sqrDestroyDistance;		// 飞石离开中心位置的距离超过sqrDestroyDistance后将会自我销毁

		/// <summary>
		/// 自己的 GameObject
		/// </summary>
		public GameObject myGameObject {
			get {
				if (_myGameObject == null) {
					_myGameObject = this.gameObject;
				}
				return _myGameObject;
			}
		}

		/// <summary>
		/// 自己的 Rigidbody
		/// </summary>
		public Rigidbody myRigidbody {
			get {
				if (_myRigidbody == null) {
					_myRigidbody = GetComponent<Rigidbody>();
				}
				return _myRigidbody;
			}
		}

		/// <summary>
		/// 固定时间检测
		/// </summary>
		protected void FixedUpdate () {
			// The channel and pause checks stop both the push and the distance cleanup.
			if (TNManager.isInChannel && !TNetGameManager.IsPause() && tno.isMine) {
				// 施加飞石推力
				if(myRigidbody.velocity.sqrMagnitude < sqrVelocityLimit) {
					// Relative force follows the stone's own forward axis, which the spawner aims
					// at its target center.
					myRigidbody.AddRelativeForce(Vector3.forward * force);
				}
				// 检测距离，如果离开中心位置的距离超过sqrDestroyDistance则会自我销毁
				if((myRigidbody.position - center).sqrMagnitude >= sqrDestroyDistance) {
					DestroySelf();
				}
			}
		}

		/// <summary>
		/// 碰撞检测
		/// </summary>
		protected void OnCollisionEnter(Collision col) {
			// There is no ownership check here, so every client plays its own sound and effect on
			// a hit.
			if (col.collider.CompareTag("Player")) {
				ELROREL.Core.gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Collision, ELROREL.Core.gbb.GetRandomPitch(0.2f), 0.5f);
				Instantiate(GlobalRes.Instance.Effect_Collision, col.contacts[0].point, Quaternion.identity);
			}
		}
	}
}
