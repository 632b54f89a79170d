using UnityEngine;
using TNet;

namespace Assets.Game.Scripts.TNetGame.Game.Player.Buff
{
	[AddComponentMenu("Game/TNetGame/Game/Player/Buff/FanEntity")]
	public class FanEntity : ExtensionMonoBehaviour
	{
		public float force;							// 施加的力的大小
		public float maxForceDistance;				// 施加的最大力的距离
		public BuffBase buff;						// 风扇Buff

		private Rigidbody _tempRigidbody;			// 临时刚体
		private TNObject _tempTNObject;				// 临时网络对象

		/// <summary>
		/// 更新
		/// </summary>
		protected void Update () {
			// Follows the hang point every frame. The fan removes itself as soon as its buff or
			// player is gone.
			if(buff != null && buff.tnetPlayer != null) {
				// 设置生成的Buff工具的位置和角度为自身工具挂点的位置和角度
				myTransform.position = buff.tnetPlayer.controller.itemHangPoint.position;
				myTransform.rotation = buff.tnetPlayer.controller.itemHangPoint.rotation;
			} else {
				Destroy(myGameObject);
			}
		}

		/// <summary>
		/// 触发碰撞停留检测
		/// </summary>
		protected void OnTriggerStay(Collider col) {
			// 获取TNetPlayer
			TNetPlayer targetTNetPlayer = TNetPlayer.GetTNetPlayerFromCollider(col);
			// 发生碰撞的对象是角色
			if (targetTNetPlayer != null) {
				// 发生碰撞的角色不是自己，是自己的角色
				if (targetTNetPlayer != buff.tnetPlayer && targetTNetPlayer.IsMine()) {
					// Each client only pushes players it owns, so the client simulating that body
					// applies the push once. 3 is the cooldown in seconds before another push.
					targetTNetPlayer.AddExternalForce(buff.tnetPlayer, getFanForce(targetTNetPlayer.controller.myRigidbody.position), 3f);	// 施加气流，3秒内无法对角色施加新的气流
				}
			} else {
				// 发生碰撞的对象不是角色，获取刚体
				_tempRigidbody = col.attachedRigidbody;
				// Non-player bodies are pushed only if they have a TNObject owned here, so each
				// body is pushed once.
				if (_tempRigidbody != null) {
					// 获取TNObject
					_tempTNObject = _tempRigidbody.gameObject.GetComponent<TNObject>();
					// 存在TNObject，属于自己控制的对象
					if (_tempTNObject != null && _tempTNObject.isMine) {
						_tempRigidbody.AddForce(getFanForce(_tempRigidbody.position));
					}
				}
			}
		}

		/// <summary>
		///	获取风扇的力
		/// </summary>
		private Vector3 getFanForce(Vector3 position) {
			// 差值位置矢量
			Vector3 offset = position - myTransform.position;
			// 位置距离
			float distance = offset.magnitude;
			
			// 计算介于0(代表maxForceDistance距离)和1(代表0距离)之间的乘积值f
			float f = (maxForceDistance - distance) / maxForceDistance;
			// Clamps the falloff to 0..1. For example, maxForceDistance 10 and distance 4 give f =
			// 0.6, and distance 12 gives 0.
			f = (f < 0) ? 0 : ((f > 1) ? 1 : f);
		
			// 返回沿风扇前方的力
			return myTransform.forward * force * f;
		}
	}
}
