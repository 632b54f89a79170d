using UnityEngine;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Model;

namespace Assets.Game.Scripts
{
    /// <summary>
    /// 全局资源: the sounds, effects, prefabs and models the whole game shares, kept in the asset
    /// "GlobalRes" under Resources.
    /// </summary>
    [CreateAssetMenu(fileName = "GlobalRes", menuName = "Model/GlobalRes")]
    public class GlobalRes : ScriptableObject
    {
        public const string PATH = "GlobalRes";

        private static GlobalRes _Instance;

        /// <summary>
        /// Loaded on first use.
        /// </summary>
        public static GlobalRes Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = Resources.Load<GlobalRes>(PATH);
                }
                return _Instance;
            }
        }

        #region Sound
        public AudioClip Sound_Collision;
        public AudioClip Sound_HitGround;
        public AudioClip Sound_BrushPlayer;
        public AudioClip Sound_BrushItem;
        public AudioClip Sound_GetGold;
        public AudioClip Sound_GetGem;
        public AudioClip Sound_LevelUp;
        public AudioClip Sound_Countdown;
        public AudioClip Sound_TimeOver;
        public AudioClip Sound_NewBestScore;
        public AudioClip Sound_Power;
        public AudioClip Sound_Frozen;
        public AudioClip Sound_Giant;
        public AudioClip Sound_Reverse;
        /// <summary>
        /// A player flying through the air screams one of these at random.
        /// </summary>
        public AudioClip[] Sound_Screams;
        #endregion

        #region Effect
        public GameObject Effect_Collision;
        /// <summary>
        /// Holds a CarPart: the parts flying off in a hard collision.
        /// </summary>
        public GameObject Effect_CollisionBig;
        /// <summary>
        /// Holds a Broken: the blocks a broken scenery object falls apart into.
        /// </summary>
        public GameObject Effect_Broken;
        public GameObject Effect_BrushPlayer;
        public GameObject Effect_Disappear;
        public GameObject Effect_GetGold;
        public GameObject Effect_GetGem;
        public GameObject Effect_HitGround;
        #endregion

        #region Buff
        public GameObject Buff_Power;
        public GameObject Buff_Frozen;
        public GameObject Buff_Frozen_Create;
        public GameObject Buff_Frozen_Broken;
        public GameObject Buff_Reverse;
        public GameObject Buff_Fan;
        public GameObject Buff_TNet_Power;
        public GameObject Buff_TNet_Frozen;
        public GameObject Buff_TNet_Reverse;
        public GameObject Buff_TNet_Fan;
        #endregion

        #region Prefab
        public GameObject Prefab_DirectionArrow;
        public GameObject Prefab_Gold;
        public GameObject Prefab_GoldJar;
        public GameObject Prefab_Item;
        /// <summary>
        /// The car shown while a random car is being matched.
        /// </summary>
        public GameObject Prefab_Dice;
        #endregion

        #region Model
        /// <summary>
        /// The game modes read index 0 (simple computer), 2 (person player) and 1 to 3 (computers).
        /// </summary>
        public AIModel[] AIModels;
        public RewardPoolModel GoldCarPoolModel;
        public CarModel[] CarModels;
        /// <summary>
        /// One model per game mode, found by its type.
        /// </summary>
        public GameModeModel[] GameModeModels;
        public MapModel[] MapModels;
        public CountryModel[] CountryModels;
        #endregion

        #region Public Method
        /// <summary>
        /// The car model with this id, or null when there is none.
        /// </summary>
        public CarModel GetCarModel(int id)
        {
            for (int i = 0; i < CarModels.Length; i++)
            {
                if (CarModels[i].id == id)
                {
                    return CarModels[i];
                }
            }
            return null;
        }

        public bool CarModelContains(int id)
        {
            return GetCarModel(id) != null;
        }

        public CarModel GetRandomCarModel()
        {
            return CarModels[Random.Range(0, CarModels.Length)];
        }

        /// <summary>
        /// The model of this game mode, or null when there is none.
        /// </summary>
        public GameModeModel GetGameModeModel(GameModeType type)
        {
            for (int i = 0; i < GameModeModels.Length; i++)
            {
                if (GameModeModels[i].type == type)
                {
                    return GameModeModels[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The map model with this id, or null when there is none.
        /// </summary>
        public MapModel GetMapModel(int id)
        {
            for (int i = 0; i < MapModels.Length; i++)
            {
                if (MapModels[i].id == id)
                {
                    return MapModels[i];
                }
            }
            return null;
        }
        #endregion
    }
}
