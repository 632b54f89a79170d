/*
 * Keeps a frozen player here until its frozen flag clears, then transitions with Thaw. The
 * boundary check comes first, so leaving the map wins over thawing.
 */
using UnityEngine;
using Assets.Game.Scripts.PlayerLocal;
using ELROREL.Core;
using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.PlayerLocal.State
{
	public class FrozenState : StateBase
	{

		public FrozenState(Player player)
			: base(player)
		{
			id = StateID.Frozen;
		}
		
		public override void Enter()
		{

		}
		
		public override void Execute(float deltaTime)
		{
			if (player.isOutTheBoundary) {
				player.PerformTransition(TransitionID.OutTheBoundary);
			} else if (!player.isFrozen) {
				player.PerformTransition(TransitionID.Thaw);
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
