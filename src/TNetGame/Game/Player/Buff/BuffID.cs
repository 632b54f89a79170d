namespace Assets.Game.Scripts.TNetGame.Game.Player.Buff
{
	public enum BuffID
	{
		/// <summary>
		/// The default value, meaning no active buff. Setting it ends the current buff.
		/// </summary>
		None,
		Power,						// 力量
		Fan,						// 电扇
		Reverse,					// 倒转
		Frozen,						// 冻结
		Giant,						// 巨人
	}
}
