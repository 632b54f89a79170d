/*
 * Player state while airborne. On the owning client it syncs one scream when no ground lies below,
 * then picks the next state by priority: out of bounds, frozen, sleeping or moving on the ground,
 * or sleeping in the air. Otherwise the player stays in the air.
 */
using UnityEngine;
using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.TNetGame.Game.Player.State
{
	/// <summary>
	/// TNet空中状态
	/// </summary>
	public class AirState : StateBase
	{
		private bool _isCanScream;			// 是否可以尖叫

		public AirState(TNetPlayer tnetPlayer) : base(tnetPlayer) {
			id = StateID.Air;
		}

		/// <summary>
		/// 进入
		/// </summary>
		public override void Enter() {
			// This is re-armed on each entry, so every airborne spell can scream once.
			if (tnetPlayer.IsMine()) {
				_isCanScream = true;
			}
		}

		/// <summary>
		/// 执行
		/// </summary>
		public override void Execute(float deltaTime) {
			if (tnetPlayer.IsMine()) {
				// 下方没有地面时同步一次尖叫
				if (_isCanScream && !TNetPlayer.IsTheGroundBelow(tnetPlayer.controller.myRigidbody.position + Vector3.up)) {
					_isCanScream = false;
					// Integer Random.Range excludes the max, so for a non-empty Sound_Screams the
					// index lies between 0 and Length-1.
					int index = UnityEngine.Random.Range(0, GlobalRes.Instance.Sound_Screams.Length);
					float pitch = ELROREL.Core.gbb.GetRandomPitch(0.2f);
					float volume = UnityEngine.Random.Range(0.6f, 1f);
					tnetPlayer.SyncScream(index, pitch, volume);
				}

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
				// 转换至"在空中睡眠状态"
				} else if (!tnetPlayer.isOnTheGround && tnetPlayer.IsSleeping()) {
					tnetPlayer.PerformTransition(TransitionID.SleepingInTheAir);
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
