namespace Assets.Game.Scripts.TNetGame.Game.Player.State
{
	/// <summary>
	/// 联机玩家状态ID: the states of an online player's state machine. NullState means no state is
	/// set.
	/// </summary>
	public enum StateID
	{
		NullState,
		Global,
		Idle,
		Movement,
		Overturn,
		Air,
		Frozen,
		Death,
	}
}
