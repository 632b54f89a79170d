/*
 * Handles an overturned player: the controller highlight blinks while a three-second timer runs,
 * and the player is flipped once it expires. Until then, each frame checks boundary, frozen, and
 * ground and sleep combinations so the player can leave by other routes. Exit turns the highlight
 * off so the blinking never leaves it lit.
 */
using UnityEngine;
using Assets.Game.Scripts.PlayerLocal;
using ELROREL.Core;
using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.PlayerLocal.State
{
	//翻转状态
	public class OverturnState : StateBase
	{
		private float _resetTimer;
		private float _highLightTimer;

		public OverturnState(Player player)
			: base(player)
		{
			id = StateID.Overturn;
		}
		
		public override void Enter()
		{
			_resetTimer = 0;
			_highLightTimer = 0;
			player.myController.openHighLit = true;
		}
		
		public override void Execute(float deltaTime)
		{
			// The highlight toggles each time 0.2 seconds accumulate, giving a full on-off cycle
			// of about 0.4 seconds.
			if (_highLightTimer >= 0.2f) {
				_highLightTimer = 0;
				player.myController.openHighLit = !player.myController.openHighLit;
			} else {
				_highLightTimer += deltaTime;
			}
			
			// The timer only restarts in Enter, so after three seconds every Execute calls
			// FlipPlayer and skips the transition checks until the state is left. A sleeping
			// player in the air matches no branch and stays here.
			if (_resetTimer >= 3) {
				player.FlipPlayer();
			} else {
				_resetTimer += deltaTime;
				if (player.isOutTheBoundary) {
					player.PerformTransition(TransitionID.OutTheBoundary);
				} else if (player.isFrozen) { //玩家被冰冻了
					player.PerformTransition(TransitionID.Frozen);
				} else if (player.GetIsOnTheGround() && player.IsSleeping()) {
					player.PerformTransition(TransitionID.SleepingOnTheGround);
				} else if (player.GetIsOnTheGround() && !player.IsSleeping()) { //进入游荡的行为模块
					player.PerformTransition(TransitionID.MovingOnTheGround);
				} else if (!player.GetIsOnTheGround() && !player.IsSleeping()) {
					player.PerformTransition(TransitionID.MovingInTheAir);
				}
			}
		}
		
		public override void Exit()
		{
			player.myController.openHighLit = false;
		}
		
		public override bool MessageHandler(FSMMessage message)
		{
			return false;
		}
	}
}
