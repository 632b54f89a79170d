/*
 * Reverse buff: Enter plays a sound, spawns an entity at the player's rigidbody with no rotation
 * and shows a yellow tip; unlike the other buffs, it calls nothing on the player. The owning
 * client requests BuffID.None after about 6 seconds, and Exit only removes the entity.
 */
using UnityEngine;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.UI.TNetGame;

namespace Assets.Game.Scripts.TNetGame.Game.Player.Buff
{
	/// <summary>
	/// 反转Buff
	/// </summary>
	public class ReverseBuff : BuffBase
	{
		private float _timer;						// 计时
		private ReverseEntity _reverseEntity;				// 工具

		public ReverseBuff(TNetPlayer tnetPlayer) : base(tnetPlayer) {
			id = BuffID.Reverse;
		}

		/// <summary>
		/// 进入
		/// </summary>
		public override void Enter() {
			_timer = 0;

			ELROREL.Core.gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Reverse, 1,0.4f);
			// 创建反转工具
			_reverseEntity = Object.Instantiate(GlobalRes.Instance.Buff_TNet_Reverse, tnetPlayer.controller.myRigidbody.position, Quaternion.identity).GetComponent<ReverseEntity>();
			// 设置反转工具的Buff
			_reverseEntity.buff = this;

			UITNetGame.CreateUITNetBuffTips(LanguageHelper.Instance.GetString("REVERSE"), Color.yellow, tnetPlayer);
		}

		/// <summary>
		/// 执行
		/// </summary>
		public override void Execute(float deltaTime) {
			// 是自己的角色
			if (tnetPlayer.IsMine()) {
				// The end is requested on the frame after 6 seconds have accumulated.
				if(_timer >= 6) {
					tnetPlayer.SetCurrentBuffID(BuffID.None);
				} else {
					_timer += deltaTime;
				}
			}
		}

		/// <summary>
		///	结束
		/// </summary>
		public override void Exit() {
			// 移除反转工具
			if(_reverseEntity != null) {
				Object.Destroy(_reverseEntity.myGameObject);
			}
		}
	}
}
