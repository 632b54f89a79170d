/*
 * Per-frame work that depends on the player's current state rather than belonging to one state.
 * Collision tracking runs only in Idle or Movement. AI runs for computer players except while dead
 * or frozen.
 */
using UnityEngine;
using Assets.Game.Scripts.PlayerLocal;
using ELROREL.Core;
using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.PlayerLocal.State
{
	//全局状态
	public class GlobalState : StateBase
	{
		/// <summary>
		/// Refreshed at the start of every Execute; its value carries no meaning between calls.
		/// </summary>
		private StateID _currentStateID;

		public GlobalState(Player player)
			: base(player)
		{
			id = StateID.Global;
		}

		public override void Enter()
		{
			
		}
		
		public override void Execute(float deltaTime)
		{
			_currentStateID = player.GetCurrentStateID();
			if (_currentStateID == StateID.Idle || _currentStateID == StateID.Movement) {
				player.UpdateLastCollisionPlayer(deltaTime);
			}

			if (player.isComputer && _currentStateID != StateID.Death && _currentStateID != StateID.Frozen) {
				player.ProcessAI(deltaTime);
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
