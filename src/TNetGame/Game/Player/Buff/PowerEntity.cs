/*
 * Moves the power visual onto the buffed player's rigidbody position and rotation every frame, and
 * destroys itself as soon as it has no buff or the buff has no player.
 */
using UnityEngine;

namespace Assets.Game.Scripts.TNetGame.Game.Player.Buff
{
	[AddComponentMenu("Game/TNetGame/Game/Player/Buff/PowerEntity")]
	public class PowerEntity : ExtensionMonoBehaviour
	{
		public BuffBase buff;	// 力量Buff

		/// <summary>
		/// 更新
		/// </summary>
		protected void Update () {
			if(buff != null && buff.tnetPlayer != null) {
				// 设置生成的Buff工具的位置和角度为自身刚体的位置和角度
				myTransform.position = buff.tnetPlayer.controller.myRigidbody.position;
				myTransform.rotation = buff.tnetPlayer.controller.myRigidbody.rotation;
			} else {
				Destroy(myGameObject);
			}
		}
	}
}
