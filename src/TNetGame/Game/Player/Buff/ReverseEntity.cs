/*
 * Keeps the reverse visual on the player's rigidbody position but not its rotation, so it keeps
 * the rotation it was spawned with, and destroys itself once the buff or player is gone.
 */
using UnityEngine;

namespace Assets.Game.Scripts.TNetGame.Game.Player.Buff
{
	[AddComponentMenu("Game/TNetGame/Game/Player/Buff/ReverseEntity")]
	public class ReverseEntity : ExtensionMonoBehaviour
	{
		public BuffBase buff;	// 反转Buff

		/// <summary>
		/// 更新
		/// </summary>
		protected void Update () {
			if(buff != null && buff.tnetPlayer != null) {
				// 设置生成的Buff工具的位置为自身刚体的位置
				myTransform.position = buff.tnetPlayer.controller.myRigidbody.position;
			} else {
				Destroy(myGameObject);
			}
		}
	}
}
