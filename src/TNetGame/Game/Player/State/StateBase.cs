/*
 * Base for the player states: binds each FSMState, keyed by TransitionID and StateID, to the
 * player it drives.
 */
using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.TNetGame.Game.Player.State
{
	/// <summary>
	/// TNet玩家状态基类
	/// </summary>
	public abstract class StateBase : FSMState<TransitionID,StateID>
	{
		public TNetPlayer tnetPlayer;

		public StateBase(TNetPlayer tnetPlayer) {
			this.tnetPlayer = tnetPlayer;
		}
	}
}
