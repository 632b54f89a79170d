/*
 * Moving state: on every client it turns exhausts on at entry and off at exit. On the owning
 * client it reads input each frame, then moves to out of bounds, frozen, ground sleeping, air
 * moving or air sleeping, by that priority.
 */
using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.TNetGame.Game.Player.State
{
	/// <summary>
	/// TNet移动状态
	/// </summary>
	public class MovementState : StateBase
	{
		public MovementState(TNetPlayer tnetPlayer) : base(tnetPlayer) {
			id = StateID.Movement;
		}

		/// <summary>
		/// 进入
		/// </summary>
		public override void Enter() {
			// 开启尾气
			if (!tnetPlayer.controller.isExhaustsEmit) {
				// This is guarded so the flag is only written when it changes.
				tnetPlayer.controller.isExhaustsEmit = true;
			}
		}

		/// <summary>
		/// 执行
		/// </summary>
		public override void Execute(float deltaTime) {
			if (tnetPlayer.IsMine()) {
				// 读取键盘、手柄输入
				tnetPlayer.ProcessPlayerInput();

				// 转换至"出界状态"
				if (tnetPlayer.isOutTheBoundary) {
					tnetPlayer.PerformTransition(TransitionID.OutTheBoundary);
				// 转换至"冻结状态"
				} else if (tnetPlayer.isFrozen) {
					tnetPlayer.PerformTransition(TransitionID.Frozen);
				// 转换至"在地面睡眠状态"
				} else if (tnetPlayer.isOnTheGround && tnetPlayer.IsSleeping()) {
					tnetPlayer.PerformTransition(TransitionID.SleepingOnTheGround);
				// 转换至"在空中移动状态"
				} else if (!tnetPlayer.isOnTheGround && !tnetPlayer.IsSleeping()) {
					tnetPlayer.PerformTransition(TransitionID.MovingInTheAir);
				// 转换至"在空中睡眠状态"
				} else if (!tnetPlayer.isOnTheGround && tnetPlayer.IsSleeping()) {
					// On the ground and awake matches no branch, so the player stays in Movement.
					tnetPlayer.PerformTransition(TransitionID.SleepingInTheAir);
				}
			}
		}

		/// <summary>
		/// 退出
		/// </summary>
		public override void Exit() {
			// 关闭尾气
			if (tnetPlayer.controller.isExhaustsEmit) {
				// Turning the flag off here keeps other states from inheriting running exhausts.
				tnetPlayer.controller.isExhaustsEmit = false;
			}
		}

		/// <summary>
		/// 消息处理
		/// </summary>
		public override bool MessageHandler(FSMMessage message) {
			return false;
		}
	}
}
