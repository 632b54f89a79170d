/*
 * Handles a player standing still: Enter cross-fades carAnimation to the wait clip and Exit stops
 * carAnimation. Execute reads input for human players, then picks the next state in priority
 * order: boundary, frozen, then ground and sleep combinations.
 */
using UnityEngine;
using Assets.Game.Scripts.PlayerLocal;
using ELROREL.Core.Tool;
using ELROREL.Core;

namespace Assets.Game.Scripts.PlayerLocal.State
{
	public class IdleState : StateBase
	{

		public IdleState(Player player)
			: base(player)
		{
			id = StateID.Idle;
		}
		
		public override void Enter()
		{
			player.myController.carAnimation.CrossFade("wait");
		}
		
		public override void Execute(float deltaTime)
		{
			//如果当前玩家不是电脑玩家，可以接收输入，每帧处理来自外部的输入
			if (!player.isComputer) {
				player.ProcessPlayerInput();
			}
			
			// A sleeping player on the ground matches none of these branches and remains idle,
			// with the wait animation still playing.
			if (player.isOutTheBoundary) {
				player.PerformTransition(TransitionID.OutTheBoundary);
			} else if (player.isFrozen) { //玩家被冰冻了
				player.PerformTransition(TransitionID.Frozen);
			} else if (player.GetIsOnTheGround() && !player.IsSleeping()) { //进入游荡的行为模块
				player.PerformTransition(TransitionID.MovingOnTheGround);
			} else if (!player.GetIsOnTheGround() && !player.IsSleeping()) {
				player.PerformTransition(TransitionID.MovingInTheAir);
			} else if (!player.GetIsOnTheGround() && player.IsSleeping()) {
				player.PerformTransition(TransitionID.SleepingInTheAir);
			}
		}
		
		public override void Exit()
		{
			player.myController.carAnimation.Stop();
		}
		
		public override bool MessageHandler(FSMMessage message)
		{
			return false;
		}
	}
}
