/*
 * Shows a direction arrow on a player's car only while the game is unpaused and the player is on
 * the ground. SetTNetPlayer must run first, since Update does nothing until a player is set.
 */
using UnityEngine;

namespace Assets.Game.Scripts.TNetGame.Game.Player
{
	/// <summary>
	/// TNet方向箭头
	/// </summary>
	[AddComponentMenu("Game/TNetGame/Game/Player/TNetDirectionArrow")]
	public class TNetDirectionArrow : ExtensionMonoBehaviour
	{
		public GameObject arrow;				// 方向箭头
		public TNetPlayer tnetPlayer;			// TNetPlayer

		/// <summary>
		/// 更新
		/// </summary>
		protected void Update () {
			if (tnetPlayer == null) {
				return;
			}
			if(!TNetGameManager.IsPause() && tnetPlayer.isOnTheGround) {
				// 显示方向箭头
				arrow.SetActive(true);
			} else {
				// 隐藏方向箭头
				arrow.SetActive(false);
			}
		}
		
		/// <summary>
		/// 设置TNetPlayer
		/// </summary>
		public void SetTNetPlayer(TNetPlayer tnetPlayer) {
			this.tnetPlayer = tnetPlayer;
			// Parenting with zeroed local position and rotation and unit scale makes the arrow sit
			// at the car's origin and turn with it.
			myTransform.SetParent(tnetPlayer.controller.myTransform);
			myTransform.localScale = Vector3.one;
			myTransform.localPosition = Vector3.zero;
			myTransform.localRotation = Quaternion.identity;
		}
	}
}
