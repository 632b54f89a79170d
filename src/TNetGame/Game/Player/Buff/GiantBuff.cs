/*
 * Giant buff, with no spawned entity: Enter calls GiantEnter on the player, plays its sound and
 * shows a green tip. The owning client requests the end after about 10 seconds, and Exit calls
 * GiantExit.
 */
using UnityEngine;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.UI.TNetGame;

namespace Assets.Game.Scripts.TNetGame.Game.Player.Buff
{
	/// <summary>
	/// 巨人Buff
	/// </summary>
	public class GiantBuff : BuffBase
	{
		private float _timer;								// 计时

		public GiantBuff(TNetPlayer tnetPlayer) : base(tnetPlayer) {
			id = BuffID.Giant;
		}

		/// <summary>
		/// 进入
		/// </summary>
		public override void Enter() {
			_timer = 0;

		    tnetPlayer.GiantEnter();
		    ELROREL.Core.gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Giant, 1, 1f);

		    UITNetGame.CreateUITNetBuffTips(LanguageHelper.Instance.GetString("LARGER"), Color.green, tnetPlayer);
		}

		/// <summary>
		/// 执行
		/// </summary>
		public override void Execute(float deltaTime) {
			// 是自己的角色
			if (tnetPlayer.IsMine()) {
				// Only the owner counts; other clients never end this buff from here.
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
			tnetPlayer.GiantExit();
		}
	}
}
