/*
 * Frozen buff: Enter tells the player to freeze, plays a creation effect and sound at the body,
 * and spawns an ice entity that tracks the body. The owning client ends the buff after about 4
 * seconds. Exit unfreezes the player, breaks the ice unless the player is dead, and removes the
 * entity.
 */
using UnityEngine;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.UI.TNetGame;

namespace Assets.Game.Scripts.TNetGame.Game.Player.Buff
{
	/// <summary>
	/// 冻结Buff
	/// </summary>
	public class FrozenBuff : BuffBase
	{
		private float _timer;								// 计时
		private FrozenEntity _frozenEntity;					// 工具

		public FrozenBuff(TNetPlayer tnetPlayer) : base(tnetPlayer) {
			id = BuffID.Frozen;
		}

		/// <summary>
		/// 进入
		/// </summary>
		public override void Enter() {
			_timer = 0;

			tnetPlayer.FrozenEnter();
			Object.Instantiate(GlobalRes.Instance.Buff_Frozen_Create, tnetPlayer.controller.myRigidbody.position, Quaternion.identity);
			ELROREL.Core.gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Frozen, 1, 0.4f);
			// 创建冻结工具
			_frozenEntity = Object.Instantiate(GlobalRes.Instance.Buff_TNet_Frozen, tnetPlayer.controller.myRigidbody.position, tnetPlayer.controller.myRigidbody.rotation).GetComponent<FrozenEntity>();
			// 设置冻结工具的Buff
			_frozenEntity.buff = this;

			UITNetGame.CreateUITNetBuffTips(LanguageHelper.Instance.GetString("FROZEN"), Color.blue, tnetPlayer);
		}

		/// <summary>
		/// 执行
		/// </summary>
		public override void Execute(float deltaTime) {
			// 是自己的角色
			if (tnetPlayer.IsMine()) {
				// This uses the same count-then-check pattern as the other buffs: the end is
				// requested on the frame after 4 seconds have accumulated.
				if(_timer >= 4) {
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
			// Unfreezing comes first, so the player is released whether or not the effect and
			// cleanup steps below run.
			tnetPlayer.FrozenExit();
			// 创建“冰块破碎”特效
			if(tnetPlayer.GetCurrentStateID() != Player.State.StateID.Death) {
				Object.Instantiate(GlobalRes.Instance.Buff_Frozen_Broken, tnetPlayer.controller.myRigidbody.position, tnetPlayer.controller.myRigidbody.rotation);
			}
			// 移除冻结工具
			if(_frozenEntity != null) {
				// This guards against an entity that has already destroyed itself.
				Object.Destroy(_frozenEntity.myGameObject);
			}
		}
	}
}
