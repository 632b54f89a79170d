/*
 * Handles a player moving on the ground. Enter switches the controller's exhaust emission on and
 * Exit switches it off, so exhausts show only while this state is active. Execute reads input for
 * human players, then checks boundary, frozen, and ground and sleep combinations in that order. An
 * awake player on the ground matches none of them and keeps moving.
 */
using UnityEngine;
using Assets.Game.Scripts.PlayerLocal;
using ELROREL.Core;
using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.PlayerLocal.State
{
	//游荡
	public class MovementState : StateBase
	{
		
		public MovementState(Player player)
			: base(player)
		{
			id = StateID.Movement;
		}
		
		public override void Enter()
		{
			if (!player.myController.isExhaustsEmit) {
				player.myController.isExhaustsEmit = true;
			}
		}
		
		public override void Execute(float deltaTime)
		{
			//如果当前玩家不是电脑玩家，可以接收输入，每帧处理来自外部的输入
			if (!player.isComputer) {
				player.ProcessPlayerInput();
			}
			
			// Any transition taken here runs Exit, which also stops the exhaust emission.
			if (player.isOutTheBoundary) {
				player.PerformTransition(TransitionID.OutTheBoundary);
			} else if (player.isFrozen) { //玩家被冰冻了
				player.PerformTransition(TransitionID.Frozen);
			} else if (player.GetIsOnTheGround() && player.IsSleeping()) {
				player.PerformTransition(TransitionID.SleepingOnTheGround);
			} else if (!player.GetIsOnTheGround() && player.IsSleeping()) {
				player.PerformTransition(TransitionID.SleepingInTheAir);
			} else if (!player.GetIsOnTheGround() && !player.IsSleeping()) {
				player.PerformTransition(TransitionID.MovingInTheAir);
			}

		}
		
		public override void Exit()
		{
			if (player.myController.isExhaustsEmit) {
				player.myController.isExhaustsEmit = false;
			}
		}
		
		public override bool MessageHandler(FSMMessage message)
		{
			return false;
		}

	}
}
