using UnityEngine;
using TNet;
using Assets.Game.Scripts.TNetGame.Game.Player;
using Assets.Game.Scripts.TNetGame.Game.Player.Buff;
using Assets.Game.Scripts.TNetGame.Game.Player.State;

namespace Assets.Game.Scripts.TNetGame.Game.Map
{
	/// <summary>
	/// TNet道具: the online buff box, one at a time. The client that owns the car touching it
	/// gives that car one of the five buffs, which SetCurrentBuffID sends to the other clients,
	/// and removes it.
	/// </summary>
	[RequireComponent(typeof(TNObject))]
	[RequireComponent(typeof(Collider))]
	[AddComponentMenu("Game/TNetGame/Game/Map/TNetItem")]
	public class TNetItem : TNBehaviour
	{
		public static TNetItem Current;			// 当前的道具

		protected void Awake()
		{
			Current = this;
		}

		protected void OnTriggerEnter(Collider col)
		{
			TNetPlayer tnetPlayer = TNetPlayer.GetTNetPlayerFromCollider(col);
			// 拾取：只由拥有该角色的客户端处理
			if (tnetPlayer != null && tnetPlayer.IsMine() && tnetPlayer.GetCurrentStateID() != StateID.Death) {
				GetComponent<Collider>().enabled = false;
				// The int Random.Range leaves out 6, so one of Power to Giant.
				tnetPlayer.SetCurrentBuffID((BuffID)Random.Range(1, 6));
				DestroySelf();
			}
		}

		[RCC]
		public static GameObject RCC_CreateTNetItem(GameObject prefab, Vector3 position)
		{
			return Instantiate(prefab, position, Quaternion.identity);
		}
	}
}
