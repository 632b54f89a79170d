/*
 * Handles an airborne, awake player: it may play one falling scream each time the state is
 * entered, then each frame picks the next state. Enter arms the scream, and Execute checks every
 * 0.2 seconds until the rigidbody falls faster than 2 units per second and Player.IsTheGroundBelow
 * reports false for a point one unit above it. Transitions are checked in priority order:
 * boundary, frozen, then ground and sleep combinations. An awake player in the air matches none of
 * them and stays here.
 */
using UnityEngine;
using Assets.Game.Scripts.PlayerLocal;
using ELROREL.Core;
using ELROREL.Core.Tool;
using Assets.Game.Scripts.Data;

namespace Assets.Game.Scripts.PlayerLocal.State
{
	public class AirState : StateBase
	{
		/// <summary>
		/// Allows at most one scream per stay; Enter sets it and a successful scream clears it.
		/// </summary>
		private bool _isCanScream;
		private float _isCanScreamTimer;
		
		public AirState(Player player)
			: base(player)
		{
			id = StateID.Air;
		}
		
		public override void Enter()
		{
			_isCanScream = true;
			_isCanScreamTimer = 0;
		}
		
		public override void Execute(float deltaTime)
		{
			if (_isCanScream) {
				// After a failed check the timer restarts from zero, so checks repeat every 0.2
				// seconds until the scream plays.
				if (_isCanScreamTimer >= 0.2f) {
					_isCanScreamTimer = 0;
					//发出游侠下落时的惨叫
					if (player.myController.myRigidbody.velocity.y < -2
					    && !Player.IsTheGroundBelow(player.myController.myRigidbody.position + Vector3.up)) {

						_isCanScream = false;

						if (MicrophoneHelper.Instance.enableCustomRecords) {
							// If custom records are enabled but none are present, this falls back
							// to the built-in screams, as when custom records are off.
							if (!MicrophoneHelper.Instance.RecordsIsNullOrEmpty()) {
								gbb.GetSoundManager.PlayEF(MicrophoneHelper.Instance.records[Random.Range(0, MicrophoneHelper.Instance.records.Length)], gbb.GetRandomPitch(0.2f), Random.Range(0.6f, 1f));
							} else {
								gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Screams[Random.Range(0, GlobalRes.Instance.Sound_Screams.Length)], gbb.GetRandomPitch(0.2f), Random.Range(0.6f, 1f));
							}
						} else {
							gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Screams[Random.Range(0, GlobalRes.Instance.Sound_Screams.Length)], gbb.GetRandomPitch(0.2f), Random.Range(0.6f, 1f));
						}

						if (player.isComputer) {
							// Computer players show the panic expression on 80 percent of screams.
							if (Random.value < 0.8f) {
								player.ShowExpression(UI.ExpressionType.Panic);
							}
						}

					}
				} else {
					_isCanScreamTimer += deltaTime;
				}
			}
			
			if (player.isOutTheBoundary) {
				player.PerformTransition(TransitionID.OutTheBoundary);
			} else if (player.isFrozen) {
				player.PerformTransition(TransitionID.Frozen);
			} else if (player.GetIsOnTheGround() && player.IsSleeping()) {
				player.PerformTransition(TransitionID.SleepingOnTheGround);
			} else if (player.GetIsOnTheGround() && !player.IsSleeping()) {
				player.PerformTransition(TransitionID.MovingOnTheGround);
			} else if (!player.GetIsOnTheGround() && player.IsSleeping()) {
				player.PerformTransition(TransitionID.SleepingInTheAir);
			}
		}
		
		public override void Exit()
		{
		}
		
		public override bool MessageHandler(FSMMessage message)
		{
			return false;
		}
		
	}
}
