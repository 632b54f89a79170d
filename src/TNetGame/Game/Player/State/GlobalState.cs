/*
 * Global player state, registered as StateID.Global. On the owning client it tracks the last
 * colliding player, but only while the current state is Idle or Movement.
 */
using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.TNetGame.Game.Player.State
{
	/// <summary>
	/// TNet全局状态
	/// </summary>
	public class GlobalState : StateBase
	{
		private StateID _currentStateID;		// 当前状态ID

		public GlobalState(TNetPlayer tnetPlayer) : base(tnetPlayer) {
			id = StateID.Global;
		}

		/// <summary>
		/// 进入
		/// </summary>
		public override void Enter() {
		}

		/// <summary>
		/// 执行
		/// </summary>
		public override void Execute(float deltaTime) {
			if (tnetPlayer.IsMine()) {
				_currentStateID = tnetPlayer.GetCurrentStateID();
				// 待机或移动时更新最后碰撞的角色
				if (_currentStateID == StateID.Idle || _currentStateID == StateID.Movement) {
					tnetPlayer.UpdateLastCollisionPlayer(deltaTime);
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
