/*
 * Runs one online match in the channel's scene and keeps itself in a static field for the static
 * helpers. Awake sets the manager paused with the full match time. Start spawns the local player
 * through TNet's RCC and then unpauses. Each unpaused Update lets the channel owner spawn an item
 * whenever none exists, and counts the clock down until it pauses at zero. Team scores are added
 * locally and sent to the other players by RFC. With no manager, the static accessors report
 * paused and personal mode.
 */
using UnityEngine;
using TNet;
using ELROREL.Core;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Map;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.TNetGame.Enumeration;
using Assets.Game.Scripts.TNetGame.Game.Map;
using Assets.Game.Scripts.TNetGame.Game.Player;
using Assets.Game.Scripts.UI.TNetGame;

namespace Assets.Game.Scripts.TNetGame.Game
{
	/// <summary>
	/// TNet游戏管理
	/// </summary>
	[RequireComponent(typeof(TNObject))]
	[AddComponentMenu("Game/TNetGame/Game/TNetGameManager")]
	public class TNetGameManager : TNBehaviour
	{
		/// <summary>
		/// Set in Awake and cleared in OnDestroy only while it still points to this manager, so
		/// destroying an older manager can't clear a newer one.
		/// </summary>
		private static TNetGameManager _Instance;

		public MapManager mapManager;					// 地图管理
		public TNetGameMode gameMode;					// 游戏模式
		public int matchTime = 180;						// 比赛时间（秒）
		public GameObject prefab_TNetDirectionArrow;	// 方向箭头
		public string path_TNetItem;					// 道具预制体的路径
		public float itemInterval = 30;					// 道具被拾取后再生成的间隔时间

		[HideInInspector]
		public TNetPlayer localTNetPlayer;				// 自己的角色
		[HideInInspector]
		public int redTeamScore;						// 红队分数
		[HideInInspector]
		public int blueTeamScore;						// 蓝队分数

		private bool _isPause;
		/// <summary>
		/// Starts at matchTime; with 180 it reaches 0 after 180 seconds of unpaused frames.
		/// </summary>
		private float _countdown;
		/// <summary>
		/// Grows only on the owner while no item exists and goes back to 0 at each spawn, so with
		/// itemInterval 30 an item appears about 30 seconds after the last one is gone.
		/// </summary>
		private float _itemTimer;

		/// <summary>
		/// Remaining match time in seconds.
		/// </summary>
		public float countdown {
			get { return _countdown; }
		}

		public static TNetGameManager GetInstance() {
			return _Instance;
		}

		/// <summary>
		/// With no manager the match counts as paused, as BaseGameMode.IsPause does.
		/// </summary>
		public static bool IsPause() {
			return _Instance == null || _Instance._isPause;
		}

		public static TNetGameMode GetGameMode() {
			return _Instance == null ? TNetGameMode.PersonalMode : _Instance.gameMode;
		}

		public static void RedTeamAddScore(int score) {
			// Adding here and sending to Target.Others, not to all, makes every peer add the score
			// exactly once.
			if (_Instance != null) {
				_Instance.RFC_RedTeamAddScore(score);
				_Instance.tno.Send("RFC_RedTeamAddScore", Target.Others, score);
			}
		}

		public static void BlueTeamAddScore(int score) {
			if (_Instance != null) {
				_Instance.RFC_BlueTeamAddScore(score);
				_Instance.tno.Send("RFC_BlueTeamAddScore", Target.Others, score);
			}
		}

		protected void Awake() {
			_Instance = this;
			_isPause = true;
			_countdown = matchTime;
		}

		/// <summary>
		/// The channel's scene has loaded: the local player is created through the RCC and the match
		/// starts.
		/// </summary>
		protected void Start() {
			BrushPoint bp = mapManager.RandomGetPlayerBrushPointByWeight();
			CarModel cm = GlobalRes.Instance.GetCarModel(BaseGameMode.GetSelectCarID());
			// TNet calls RCC_CreateTNetPlayer on each client in the channel with the car's prefab
			// path and the chosen brush point.
			TNManager.Instantiate(tno.channelID, "RCC_CreateTNetPlayer", cm.path_TNet, false, bp.position, Quaternion.Euler(bp.eulerAngles));

			gbb.GetUIManager.OpenUI<UITNetGame>("UITNetGame").Reset();
			_isPause = false;
		}

		protected void Update() {
			if (_isPause) {
				return;
			}
			// 道具：同一时间只有一个，由频道的拥有者生成
			if (tno.isMine && TNetItem.Current == null) {
				if (_itemTimer >= itemInterval) {
					_itemTimer = 0;
					// The int Random.Range excludes its top, so every item point index is valid.
					Vector3 position = mapManager.brushItemPoints[Random.Range(0, mapManager.brushItemPoints.Length)];
					TNManager.Instantiate(tno.channelID, "RCC_CreateTNetItem", path_TNetItem, false, position);
				} else {
					_itemTimer += Time.deltaTime;
				}
			}
			// 比赛结束
			_countdown -= Time.deltaTime;
			// Pausing makes the next Update return early, so the time-over sound plays only once.
			if (_countdown <= 0) {
				_countdown = 0;
				_isPause = true;
				gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_TimeOver, 1, 1);
			}
		}

		protected void OnDestroy() {
			if (_Instance == this) {
				_Instance = null;
			}
		}

		[RFC]
		public void RFC_RedTeamAddScore(int score) {
			redTeamScore += score;
		}

		[RFC]
		public void RFC_BlueTeamAddScore(int score) {
			blueTeamScore += score;
		}

		[RCC]
		public static GameObject RCC_CreateTNetPlayer(GameObject prefab, Vector3 position, Quaternion rotation) {
			TNetPlayer tnetPlayer = Instantiate(prefab, position, rotation).GetComponent<TNetPlayer>();
			// 队伍：按进入的顺序轮流分到红队和蓝队
			tnetPlayer.team = FindObjectsOfType<TNetPlayer>().Length % 2 == 1 ? TNetTeam.Red : TNetTeam.Blue;
			// 自己的角色：方向箭头
			if (tnetPlayer.IsMine() && _Instance != null) {
				_Instance.localTNetPlayer = tnetPlayer;
				Instantiate(_Instance.prefab_TNetDirectionArrow).GetComponent<TNetDirectionArrow>().SetTNetPlayer(tnetPlayer);
			}
			return tnetPlayer.gameObject;
		}
	}
}
