/*
 * Idle state: on every client it plays the wait animation on entry and stops animation on exit. On
 * the owning client, each frame it reads input and then leaves for out of bounds, frozen, ground
 * movement, air movement or air sleeping, in that priority.
 */
using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.TNetGame.Game.Player.State
{
	/// <summary>
	/// TNet待机状态
	/// </summary>
	public class IdleState : StateBase
	{
		public IdleState(TNetPlayer tnetPlayer) : base(tnetPlayer) {
			id = StateID.Idle;
		}

		/// <summary>
		/// 进入
		/// </summary>
		public override void Enter() {
			// 播放待机动画
			tnetPlayer.controller.carAnimation.CrossFade("wait");
		}

		/// <summary>
		/// 执行
		/// </summary>
		public override void Execute(float deltaTime) {
			// Input runs before the transition checks on the same frame.
			if (tnetPlayer.IsMine()) {
				// 读取键盘、手柄输入
				tnetPlayer.ProcessPlayerInput();

				// 转换至"出界状态"
				if (tnetPlayer.isOutTheBoundary) {
					tnetPlayer.PerformTransition(TransitionID.OutTheBoundary);
				// 转换至"冻结状态"
				} else if (tnetPlayer.isFrozen) {
					tnetPlayer.PerformTransition(TransitionID.Frozen);
				// 转换至"在地面移动状态"
				} else if (tnetPlayer.isOnTheGround && !tnetPlayer.IsSleeping()) {
					tnetPlayer.PerformTransition(TransitionID.MovingOnTheGround);
				// 转换至"在空中移动状态"
				} else if (!tnetPlayer.isOnTheGround && !tnetPlayer.IsSleeping()) {
					tnetPlayer.PerformTransition(TransitionID.MovingInTheAir);
				// 转换至"在空中睡眠状态"
				} else if (!tnetPlayer.isOnTheGround && tnetPlayer.IsSleeping()){
					tnetPlayer.PerformTransition(TransitionID.SleepingInTheAir);
				}
			}
		}
		/// <summary>
		/// 退出
		/// </summary>
		public override void Exit() {
			// 停止动画
			tnetPlayer.controller.carAnimation.Stop();
		}

		/// <summary>
		/// 消息处理
		/// </summary>
		public override bool MessageHandler(FSMMessage message) {
			return false;
		}
	}
}
