/*
 * A networked physics prop whose center of mass is set from an offset and which is removed when it
 * enters a Boundary-tagged trigger. The effect plays on every client, but only the owner destroys
 * it.
 */
using UnityEngine;
using TNet;
using Assets.Game.Scripts.Map;

namespace Assets.Game.Scripts.TNetGame.Game.Map
{
	[RequireComponent(typeof(Rigidbody))]
	[RequireComponent(typeof(TNet.TNObject))]
	[RequireComponent(typeof(TNet.TNSyncRigidbody))]
	[AddComponentMenu("Game/TNetGame/Game/Map/TNetSceneObject")]
	public class TNetSceneObject : TNet.TNBehaviour
	{
		private Rigidbody _myRigidbody;				// 自己的 Rigidbody
		public Vector3 centerOfMass = new Vector3(0, 0, 0);			// 中心偏移位置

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
		/// 初始化
		/// </summary>
		protected void Awake () {
			// Assigning centerOfMass replaces Unity's computed value, so the default zero puts it
			// at the object's local origin.
			myRigidbody.centerOfMass = centerOfMass;
		}

		/// <summary>
		///	触发碰撞检测
		/// </summary>
		protected void OnTriggerEnter(Collider col) {
			// 碰边界（溶解消失）
			if (col.CompareTag("Boundary")) {
				TriggerCollision triggerCollision = col.GetComponent<TriggerCollision>();
				if (triggerCollision != null) {
					triggerCollision.CreateEffect(myRigidbody.position);
				}

				// The ownership check keeps the destroy to one client.
				if (TNManager.isInChannel && tno.isMine) {
					DestroySelf();
				}
			}
		}
	}
}
