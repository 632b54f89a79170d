/*
 * Takes a player out of play. Entering clears its buff, deactivates its controller object, and
 * reports the last collision player's score and then the death; leaving reactivates the object.
 * Execute issues no transition, so leaving this state is driven from outside it.
 */
using UnityEngine;
using Assets.Game.Scripts.PlayerLocal;
using ELROREL.Core;
using ELROREL.Core.Tool;
using ELROREL.Core.UI;
using Assets.Game.Scripts.PlayerLocal.Buff;
using Assets.Game.Scripts.UI;

namespace Assets.Game.Scripts.PlayerLocal.State
{
	public class DeathState : StateBase
	{
		public DeathState(Player player)
			: base(player)
		{
			id = StateID.Death;
		}
		
		public override void Enter()
		{
			player.SetCurrentBuffID(BuffID.NullBuff);
			player.myController.myGameObject.SetActive(false);
			player.ReportLastCollisionPlayerAddScore();
			player.ReportDeath();
		}
		
		public override void Execute(float deltaTime)
		{
		}
		
		public override void Exit()
		{
			player.myController.myGameObject.SetActive(true);
		}
		
		public override bool MessageHandler(FSMMessage message)
		{
			return false;
		}
		
	}
}
