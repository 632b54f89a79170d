using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.TNetGame.Game.Player.State
{
	/// <summary>
	/// TNet冻结状态
	/// </summary>
	public class FrozenState : StateBase
	{
		public FrozenState(TNetPlayer tnetPlayer) : base(tnetPlayer) {
			id = StateID.Frozen;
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
				// 转换至"出界状态"
				if (tnetPlayer.isOutTheBoundary) {
					tnetPlayer.PerformTransition(TransitionID.OutTheBoundary);
				// 解冻
				} else if (!tnetPlayer.isFrozen) {
					// Waits for FrozenBuff.Exit to clear the frozen flag.
					tnetPlayer.PerformTransition(TransitionID.Thaw);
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
