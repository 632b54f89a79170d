/*
 * Pairs a player with a time value; this is the record RFCIntervalControl keeps for each player.
 */
namespace Assets.Game.Scripts.TNetGame.Game.Player
{
	public class IntervalEntity
	{
		public TNetPlayer tnetPlayer;				// TNetPlayer
		public float time;							// 间隔时间

		public IntervalEntity(TNetPlayer tnetPlayer, float time) {
			this.tnetPlayer = tnetPlayer;
			this.time = time;
		}
	}
}
