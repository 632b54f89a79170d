/*
 * Common base for the player states, holding the Player each state reads and drives; subclasses
 * set id.
 */
using UnityEngine;
using Assets.Game.Scripts.PlayerLocal;
using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.PlayerLocal.State
{
	public abstract class StateBase : FSMState<TransitionID, StateID>
	{
		public Player player;
		
		public StateBase(Player player)
		{
			this.player = player;
		}
	}
}
