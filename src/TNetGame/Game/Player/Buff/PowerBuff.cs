/*
 * Power buff: Enter calls PowerEnter, plays a sound, spawns an entity that tracks the player's
 * rigidbody and shows a red tip. The owning client requests BuffID.None after about 10 seconds,
 * and Exit calls PowerExit and removes the entity.
 */
using UnityEngine;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.UI.TNetGame;

namespace Assets.Game.Scripts.TNetGame.Game.Player.Buff
{
	/// <summary>
	/// 力量Buff
	/// </summary>
	public class PowerBuff : BuffBase
	{
		private float _timer;								// 计时
		private PowerEntity _powerEntity;				// 工具

		public PowerBuff(TNetPlayer tnetPlayer) : base(tnetPlayer) {
			id = BuffID.Power;
		}

		/// <summary>
		/// 进入
		/// </summary>
		public override void Enter() {
			_timer = 0;

			tnetPlayer.PowerEnter();
			ELROREL.Core.gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Power, 1, 1);
			// 创建力量工具
			_powerEntity = Object.Instantiate(GlobalRes.Instance.Buff_TNet_Power, tnetPlayer.controller.myRigidbody.position, tnetPlayer.controller.myRigidbody.rotation).GetComponent<PowerEntity>();
			// 设置力量工具的Buff
			_powerEntity.buff = this;

			UITNetGame.CreateUITNetBuffTips(LanguageHelper.Instance.GetString("POWER"), Color.red, tnetPlayer);
		}

		/// <summary>
		/// 执行
		/// </summary>
		public override void Execute(float deltaTime) {
			// 是自己的角色
			if (tnetPlayer.IsMine()) {
				// The check precedes the increment, so the end comes on the frame after 10 seconds
				// have accumulated, and the timer then stops growing.
				if(_timer >= 10) {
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
			tnetPlayer.PowerExit();
			// 移除力量工具
			if(_powerEntity != null) {
				// The null check covers an entity that has already destroyed itself after losing
				// its buff.
				Object.Destroy(_powerEntity.myGameObject);
			}
		}
	}
}
