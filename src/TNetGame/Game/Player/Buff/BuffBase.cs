/*
 * Common base for timed player buffs: each subclass sets its id in its constructor and implements
 * the Enter, per-frame Execute and Exit steps against the player it holds.
 */
namespace Assets.Game.Scripts.TNetGame.Game.Player.Buff
{
	public abstract class BuffBase
	{
		/// <summary>
		/// This stays at None unless a subclass constructor assigns it.
		/// </summary>
		protected BuffID id;
		public TNetPlayer tnetPlayer;

		public BuffID ID {
			get { return id; }
		}

		public BuffBase(TNetPlayer tnetPlayer) {
			this.tnetPlayer = tnetPlayer;
		}

		/// <summary>
		/// Buff执行进入的方法
		/// </summary>
		public abstract void Enter();

		/// <summary>
		/// Buff执行中的方法
		/// </summary>
		public abstract void Execute(float deltaTime);

		/// <summary>
		/// Buff执行退出的方法
		/// </summary>
		public abstract void Exit();
	}
}
