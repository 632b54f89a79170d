/*
 * Spawns fly stones at random intervals on a horizontal ring around a target center, each one
 * facing that center. Only the owning client counts time and spawns. TNManager.Instantiate then
 * runs RCC_CreateTNetFlyStone on the clients in the channel to build the object from the prefab at
 * path_TNetFlyStone.
 */
using UnityEngine;
using TNet;

namespace Assets.Game.Scripts.TNetGame.Game.Map
{
	[RequireComponent(typeof(TNet.TNObject))]
	[AddComponentMenu("Game/TNetGame/Game/Map/TNetFlyStoneManager")]
	public class TNetFlyStoneManager : TNet.TNBehaviour
	{
		public string path_TNetFlyStone;		// 飞石预制体的路径
		public Vector3 createTargetCenter;		// 飞石生成后朝向的目标点的中心位置
		public float createDistance;			// 飞石生成的位置到目标点的中心位置的距离
		public float createMinInterval;			// 最小生成间隔时间
		public float createMaxInterval;			// 最大生成间隔时间
		private float _timer;					// 生成间隔时间计时器
		private float _interval;				// 生成间隔时间（是createMinInterval和createMaxInterval之间的随机值）

		/// <summary>
		/// 初始化
		/// </summary>
		protected void Awake () {
			resetCreateTimer();
		}

		/// <summary>
		/// 更新
		/// </summary>
		protected void Update () {
			if(TNManager.isInChannel && tno.isMine && !TNetGameManager.IsPause()) {
				// The timer only advances while in a channel, owned and unpaused, so paused time
				// does not count toward the next spawn.
				if(_timer >= _interval) {
					// 重置计时器
					resetCreateTimer();

					// 生成飞石
					Vector3 position = (Quaternion.AngleAxis(UnityEngine.Random.Range(0f, 360f), Vector3.up) * Vector3.forward) * createDistance;
					position += createTargetCenter;
					// This points back at the center: from (20,0,0) the look direction is
					// (-20,0,0), a yaw of 270.
					Vector3 angle = Quaternion.LookRotation(createTargetCenter - position).eulerAngles;
					TNManager.Instantiate(tno.channelID, "RCC_CreateTNetFlyStone", path_TNetFlyStone, false, position, angle);
				} else {
					_timer += Time.deltaTime;
				}
			}
		}

		/// <summary>
		/// 远程可调用
		/// 在同一个房间内的所有客户端中，这个函数都有可能会被调用
		/// </summary>
		/// <param name="prefab">预制体</param>
		/// <param name="position">飞石生成的位置</param>
		/// <param name="angle">飞石生成时的角度</param>
		/// <returns>飞石的“myGameObject”</returns>
		[RCC]
		public static GameObject RCC_CreateTNetFlyStone(GameObject prefab, Vector3 position, Vector3 angle) {
			GameObject go = GameObject.Instantiate(prefab, position, Quaternion.Euler(angle));
			TNetFlyStone tNetFlyStone = go.GetComponent<TNetFlyStone>();
			// The prefab must carry a TNetFlyStone, since the GetComponent result is dereferenced;
			// the object returned is the one just instantiated.
			return tNetFlyStone.myGameObject;
		}

		/// <summary>
		/// 重置飞石的生成间隔时间计时器
		/// </summary>
		private void resetCreateTimer() {
			_timer = 0;
			// This is also run from Awake, so even the first stone waits a random interval.
			_interval = UnityEngine.Random.Range(createMinInterval, createMaxInterval);
		}
	}
}
