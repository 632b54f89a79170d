namespace Assets.Game.Scripts.TNetGame.Enumeration
{
	/// <summary>
	/// 联机模式: every player for himself, or two teams.
	/// </summary>
	public enum TNetGameMode
	{
		PersonalMode,
		TeamMode,
	}
}
