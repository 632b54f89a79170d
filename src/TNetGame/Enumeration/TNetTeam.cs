namespace Assets.Game.Scripts.TNetGame.Enumeration
{
	/// <summary>
	/// 联机队伍.
	/// </summary>
	public enum TNetTeam
	{
		Red,
		Blue,
	}
}
