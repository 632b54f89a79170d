/*
 * Death state: on entry, the owning client clears the buff and awards a point, either to the last
 * colliding player in personal mode or to the other team in team mode. After 3 seconds it resets
 * the player to a random position. It performs no transition itself.
 */
using ELROREL.Core.Tool;
using Assets.Game.Scripts.TNetGame.Enumeration;
using Assets.Game.Scripts.TNetGame.Game.Player.Buff;

namespace Assets.Game.Scripts.TNetGame.Game.Player.State
{
	/// <summary>
	/// TNet死亡状态
	/// </summary>
	public class DeathState : StateBase
	{
		private float _resetTimer;			// 重置计时

		public DeathState(TNetPlayer tnetPlayer) : base(tnetPlayer) {
			id = StateID.Death;
		}

		/// <summary>
		/// 进入
		/// </summary>
		public override void Enter() {
			if (tnetPlayer.IsMine()) {
				_resetTimer = 0;
				// Any active buff is cleared before scoring.
				tnetPlayer.SetCurrentBuffID(BuffID.None);
				// 个人模式：给最后碰撞自己的角色加分
				if (TNetGameManager.GetGameMode() == TNetGameMode.PersonalMode) {
					tnetPlayer.AddScoreToLastCollisionPlayer(1);
				// 团队模式：给对方队伍加分
				} else if (TNetGameManager.GetGameMode() == TNetGameMode.TeamMode) {
					// Any team other than Red gives the point to Red.
					if (tnetPlayer.team == TNetTeam.Red) {
						TNetGameManager.BlueTeamAddScore(1);
					} else {
						TNetGameManager.RedTeamAddScore(1);
					}
				}
			}
		}

		/// <summary>
		/// 执行
		/// </summary>
		public override void Execute(float deltaTime) {
			if (tnetPlayer.IsMine()) {
				// 3秒后重置到随机位置
				if (_resetTimer >= 3) {
					tnetPlayer.ResetTNetPlayerToRandomPosition();
				} else {
					_resetTimer += deltaTime;
				}
			}
		}

		/// <summary>
		/// 退出
		/// </summary>
		public override void Exit() {
		}

		/// <summary>
		/// 消息处理
		/// </summary>
		public override bool MessageHandler(FSMMessage message) {
			return false;
		}
	}
}
