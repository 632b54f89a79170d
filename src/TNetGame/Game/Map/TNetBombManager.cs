/*
 * Spawns bombs at random intervals and relays their explosions across the network. Only the owning
 * client counts toward an interval drawn between createMinTime and createMaxTime, and only while
 * in a channel and unpaused. It then has TNet create a bomb through RCC_CreateTNetBomb, 12 units
 * above a weighted player brush point. CreateTNetBombEffect is the static entry bombs use to spawn
 * the blast locally and on every other client.
 */
using UnityEngine;
using ELROREL.Core;
using TNet;

namespace Assets.Game.Scripts.TNetGame.Game.Map
{
	[RequireComponent(typeof(TNObject))]
	[AddComponentMenu("Game/TNetGame/Game/Map/TNetBombManager")]
	public class TNetBombManager : TNBehaviour
	{
		/// <summary>
		/// Set in Awake; the static CreateTNetBombEffect does nothing while it is null.
		/// </summary>
		protected static TNetBombManager Instance;
		
		public string path_TNetBomb;
		public float createMinTime;
		public float createMaxTime;
		public GameObject prefab_TNetBombEffect;

		private float _createTimer;
		private float _createInterval;

		protected void Awake()
		{
			Instance = this;

			resetCreateTimer();
		}

		protected void Update()
		{
			if (!TNetGameManager.IsPause()) {
				if (TNetGameManager.GetInstance() != null && TNManager.isInChannel && tno.isMine) {
					if (_createTimer >= _createInterval) {
						resetCreateTimer();
						
						Assets.Game.Scripts.Map.BrushPoint positionPoint = TNetGameManager.GetInstance().mapManager.RandomGetPlayerBrushPointByWeight();
						// The unit-circle offset maps to x and z. For example, point (5,0,5),
						// radius 2 and offset (0.5,-0.25) give the location (6,12,4.5).
						Vector2 offset = Random.insideUnitCircle * positionPoint.radius;
						Vector3 location = positionPoint.position;
						location.x += offset.x;
						location.y += 12;
						location.z += offset.y;
						
						TNManager.Instantiate(tno.channelID, "RCC_CreateTNetBomb", path_TNetBomb, false, new object[]{location});
					} else {
						_createTimer += Time.deltaTime;
					}
				}
			}
		}

		[RCC]
		public static GameObject RCC_CreateTNetBomb(GameObject prefab, Vector3 position)
		{
			// The prefab must carry a TNetBomb component, since its myGameObject is what TNet
			// receives as the created object.
			return Instantiate(prefab, position, Quaternion.identity).GetComponent<TNetBomb>().myGameObject;
		}

		[RFC]
		public void RFC_CreateTNetBombEffect(Vector3 position)
		{
			Instantiate(prefab_TNetBombEffect, position, Quaternion.identity);
		}
		
		private void resetCreateTimer()
		{
			_createTimer = 0;
			_createInterval = Random.Range(createMinTime, createMaxTime);
		}
		
		public static void CreateTNetBombEffect(Vector3 position)
		{
			if (Instance == null) {
				return;
			}
			
			Instance.RFC_CreateTNetBombEffect(position);
			Instance.tno.Send("RFC_CreateTNetBombEffect", Target.Others, new object[]{position});
		}
	}
}
