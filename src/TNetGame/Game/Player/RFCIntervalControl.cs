/*
 * Keeps one time entry per player in a list. Lookups scan the list, GetIntervalEntity adds a
 * zero-time entry on a miss, and ClearNullTNetPlayerIntervalEntity prunes entries whose player has
 * become null.
 */
using System.Collections.Generic;

namespace Assets.Game.Scripts.TNetGame.Game.Player
{
	/// <summary>
	/// 调用可远程调用的函数间隔时间控制
	/// </summary>
	public class RFCIntervalControl
	{
		private List<IntervalEntity> _intervalEntityList = new List<IntervalEntity>();        // 间隔时间管理列表

		/// <summary>
		/// 是否包含IntervalEntity
		/// </summary>
		public bool IsContainsIntervalEntity(TNetPlayer tnetPlayer) {
			// This is a read-only check; unlike GetIntervalEntity, it never adds an entry.
			for (int i = _intervalEntityList.Count - 1; i >= 0; i--) {
				if (_intervalEntityList[i].tnetPlayer == tnetPlayer) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 获取并创建IntervalEntity
		/// </summary>
		public IntervalEntity GetIntervalEntity(TNetPlayer tnetPlayer) {
			for (int i = _intervalEntityList.Count - 1; i >= 0; i--) {
				if (_intervalEntityList[i].tnetPlayer == tnetPlayer) {
					return _intervalEntityList[i];
				}
			}

			// A miss creates the entry with time 0, so callers always get a non-null entity and a
			// later lookup finds this same one.
			IntervalEntity entity = new IntervalEntity(tnetPlayer, 0);

			_intervalEntityList.Add(entity);

			return entity;
		}

		/// <summary>
		/// 更新IntervalEntity的时间
		/// </summary>
		public void UpdateIntervalEntityTime(TNetPlayer tnetPlayer, float time) {
			// This creates the entry first if the player had none.
			GetIntervalEntity(tnetPlayer).time = time;
		}

		/// <summary>
		///	清除列表中被销毁的TNetPlayer的IntervalEntity
		/// </summary>
		public void ClearNullTNetPlayerIntervalEntity() {
			// Walking backwards lets RemoveAt shift later items without skipping any.
			for (int i = _intervalEntityList.Count - 1; i >= 0; i--) {
				if (_intervalEntityList[i].tnetPlayer == null) {
					_intervalEntityList.RemoveAt(i);
				}
			}
		}
	}
}
