namespace Assets.Game.Scripts.TNetGame.Game.Player.State
{
	/// <summary>
	/// 联机玩家状态转换ID: the events that move an online player from one state to another.
	/// </summary>
	public enum TransitionID
	{
		OutTheBoundary,
		Frozen,
		Thaw,
		MovingOnTheGround,
		MovingInTheAir,
		SleepingOnTheGround,
		SleepingInTheAir,
	}
}
