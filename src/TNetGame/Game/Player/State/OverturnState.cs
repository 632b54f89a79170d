/*
 * Overturned state: every client blinks the highlight by toggling it about every 0.2 seconds. The
 * owning client resets the player to a random position after 3 seconds unless a transition out
 * fires first. Exit turns the highlight off.
 */
using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.TNetGame.Game.Player.State
{
	/// <summary>
	/// TNet翻车状态
	/// </summary>
	public class OverturnState : StateBase
	{
		private float _resetTimer;			// 重置计时
		private float _highLightTimer;		// 高亮闪烁计时

		public OverturnState(TNetPlayer tnetPlayer) : base(tnetPlayer) {
			id = StateID.Overturn;
		}

		/// <summary>
		/// 进入
		/// </summary>
		public override void Enter() {
			_highLightTimer = 0;
			tnetPlayer.controller.openHighLit = true;
			if (tnetPlayer.IsMine()) {
				_resetTimer = 0;
			}
		}

		/// <summary>
		/// 执行
		/// </summary>
		public override void Execute(float deltaTime) {
			// 高亮闪烁
			if (_highLightTimer >= 0.2f) {
				// The toggle fires on the frame after 0.2 seconds accumulate; at 60 fps that is
				// about every 13 frames.
				_highLightTimer = 0;
				tnetPlayer.controller.openHighLit = !tnetPlayer.controller.openHighLit;
			} else {
				_highLightTimer += deltaTime;
			}

			if (tnetPlayer.IsMine()) {
				// 3秒后重置到随机位置
				if (_resetTimer >= 3) {
					// Once 3 seconds are reached, no transitions are checked that frame, and the
					// reset call repeats each frame while the state lasts.
					tnetPlayer.ResetTNetPlayerToRandomPosition();
				} else {
					_resetTimer += deltaTime;

					// 转换至"出界状态"
					if (tnetPlayer.isOutTheBoundary) {
						tnetPlayer.PerformTransition(TransitionID.OutTheBoundary);
					// 转换至"冻结状态"
					} else if (tnetPlayer.isFrozen) {
						tnetPlayer.PerformTransition(TransitionID.Frozen);
					// 转换至"在地面睡眠状态"
					} else if (tnetPlayer.isOnTheGround && tnetPlayer.IsSleeping()) {
						tnetPlayer.PerformTransition(TransitionID.SleepingOnTheGround);
					// 转换至"在地面移动状态"
					} else if (tnetPlayer.isOnTheGround && !tnetPlayer.IsSleeping()) {
						tnetPlayer.PerformTransition(TransitionID.MovingOnTheGround);
					// 转换至"在空中移动状态"
					} else if (!tnetPlayer.isOnTheGround && !tnetPlayer.IsSleeping()) {
						// There is no air-sleeping branch, so an overturned player asleep in the
						// air stays here until the reset.
						tnetPlayer.PerformTransition(TransitionID.MovingInTheAir);
					}
				}
			}
		}

		/// <summary>
		/// 退出
		/// </summary>
		public override void Exit() {
			// The highlight is turned off explicitly because the blinking may leave it on.
			tnetPlayer.controller.openHighLit = false;
		}

		/// <summary>
		/// 消息处理
		/// </summary>
		public override bool MessageHandler(FSMMessage message) {
			return false;
		}
	}
}
