using UnityEngine;
using TNet;
using ELROREL.Core;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Map;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.TNetGame.Enumeration;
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
		private static TNetGameManager _Instance;

		public MapManager mapManager;					// 地图管理
		public TNetGameMode gameMode;					// 游戏模式
		public int matchTime = 180;						// 比赛时间（秒）
		public GameObject prefab_TNetDirectionArrow;	// 方向箭头

		[HideInInspector]
		public TNetPlayer localTNetPlayer;				// 自己的角色
		[HideInInspector]
		public int redTeamScore;						// 红队分数
		[HideInInspector]
		public int blueTeamScore;						// 蓝队分数

		private bool _isPause;
		private float _countdown;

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
			return _Instance == null ? true : _Instance._isPause;
		}

		public static TNetGameMode GetGameMode() {
			return _Instance == null ? TNetGameMode.PersonalMode : _Instance.gameMode;
		}

		public static void RedTeamAddScore(int score) {
			if (_Instance != null) {
				_Instance.redTeamScore += score;
			}
		}

		public static void BlueTeamAddScore(int score) {
			if (_Instance != null) {
				_Instance.blueTeamScore += score;
			}
		}

		protected void Awake() {
			_Instance = this;
			_isPause = true;
			_countdown = matchTime;
		}

		/// <summary>
		/// The channel's scene has loaded: the local player is created through the RCC and the match starts.
		/// </summary>
		protected void Start() {
			BrushPoint bp = mapManager.RandomGetPlayerBrushPointByWeight();
			CarModel cm = GlobalRes.Instance.GetCarModel(BaseGameMode.GetSelectCarID());
			TNManager.Instantiate(tno.channelID, "RCC_CreateTNetPlayer", cm.path_TNet, false, bp.position, Quaternion.Euler(bp.eulerAngles));

			gbb.GetUIManager.OpenUI<UITNetGame>("UITNetGame").Reset();
			_isPause = false;
		}

		protected void Update() {
			if (_isPause) {
				return;
			}
			// 比赛结束
			_countdown -= Time.deltaTime;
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

		[RCC]
		public static GameObject RCC_CreateTNetPlayer(GameObject prefab, Vector3 position, Quaternion rotation) {
			TNetPlayer tnetPlayer = Instantiate(prefab, position, rotation).GetComponent<TNetPlayer>();
			// 自己的角色：方向箭头
			if (tnetPlayer.IsMine() && _Instance != null) {
				_Instance.localTNetPlayer = tnetPlayer;
				Instantiate(_Instance.prefab_TNetDirectionArrow).GetComponent<TNetDirectionArrow>().SetTNetPlayer(tnetPlayer);
			}
			return tnetPlayer.gameObject;
		}
	}
}
