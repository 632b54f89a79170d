/*
 * Fan buff: Enter spawns a fan at the player's item hang point and links it back to this buff, so
 * the fan can follow the player and push others. The owning client ends the buff after about 8
 * seconds, and Exit removes the fan.
 */
using UnityEngine;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.UI.TNetGame;

namespace Assets.Game.Scripts.TNetGame.Game.Player.Buff
{
	/// <summary>
	/// 电扇Buff
	/// </summary>
	public class FanBuff : BuffBase
	{
		private float _timer;						// 计时
		private FanEntity _fanEntity;				// 工具

		public FanBuff(TNetPlayer tnetPlayer) : base(tnetPlayer) {
			id = BuffID.Fan;
		}

		/// <summary>
		/// 进入
		/// </summary>
		public override void Enter() {
			// Enter restarts the count from zero.
			_timer = 0;

			// 创建风扇工具
			_fanEntity = Object.Instantiate(GlobalRes.Instance.Buff_TNet_Fan, tnetPlayer.controller.itemHangPoint.position, tnetPlayer.controller.itemHangPoint.rotation).GetComponent<FanEntity>();
			// 设置风扇工具的Buff
			_fanEntity.buff = this;

			UITNetGame.CreateUITNetBuffTips(LanguageHelper.Instance.GetString("FAN"), new Color32(0, 255, 255, 255), tnetPlayer);
		}

		/// <summary>
		/// 执行
		/// </summary>
		public override void Execute(float deltaTime) {
			// 是自己的角色
			if (tnetPlayer.IsMine()) {
				// The check comes before the increment, so the end is requested on the frame after
				// the total reaches 8 seconds; from then on the timer stops growing.
				if(_timer >= 8) {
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
			// 创建“Buff消失”特效
			if(tnetPlayer.GetCurrentStateID() != Player.State.StateID.Death) {
				// This is skipped when the player is dead, so no disappear effect appears on a
				// dead player.
				Object.Instantiate(GlobalRes.Instance.Effect_Disappear, tnetPlayer.controller.itemHangPoint.position, Quaternion.identity);
			}
			// 移除风扇工具
			if(_fanEntity != null) {
				// The null check also covers a fan that has already destroyed itself, which it
				// does when it loses its buff or player.
				Object.Destroy(_fanEntity.myGameObject);
			}
		}
	}
}
