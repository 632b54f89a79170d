// The host's part: stands in for the game's Unity scenes with one placeholder map built in code.
using Assets.Game.Scripts;
using Assets.Game.Scripts.GameLogicSystem;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.Item;
using Assets.Game.Scripts.Map;
using Assets.Game.Scripts.Map.BombObject;
using Assets.Game.Scripts.Map.FlyObject;
using Assets.Game.Scripts.Map.Group;
using Assets.Game.Scripts.Map.MapExtend;
using Assets.Game.Scripts.PlayerLocal;
using Assets.Game.Scripts.TNetGame.Enumeration;
using Assets.Game.Scripts.TNetGame.Game;
using Assets.Game.Scripts.TNetGame.Game.Map;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds the placeholder map that every map scene name loads: a ground box, the boundary below it, the camera,
    /// the map manager with its brush points, and one of each map system, wired to the game's prefabs; and the
    /// placeholder online map that the online scene name loads.
    /// </summary>
    public static class PlaceholderMap
    {
        /// <summary>
        /// Registers the placeholder map for every scene name, and the online map for each map's online scene: the
        /// first map's plays the personal mode, the second map's the team mode.
        /// </summary>
        public static void Register()
        {
            Host.RegisterScene("*", Build);
            Host.RegisterScene(GlobalRes.Instance.MapModels[0].tnetSceneName, () => BuildOnline(TNetGameMode.PersonalMode));
            Host.RegisterScene(GlobalRes.Instance.MapModels[1].tnetSceneName, () => BuildOnline(TNetGameMode.TeamMode));
        }

        /// <summary>
        /// Builds the local map. The map manager wakes last but one: its Awake creates the selected game mode, which
        /// the food manager needs.
        /// </summary>
        public static void Build()
        {
            BuildGround();

            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            GameObject cameraRoot = new GameObject("CameraManager");
            CameraManager cameraManager = cameraRoot.AddComponent<CameraManager>();
            cameraManager.mainCamera = camera.transform;
            cameraManager.rotateSpeed = 10;
            camera.transform.SetParent(cameraRoot.transform);

            GameObject map = new GameObject("MapManager");
            map.SetActive(false);
            MapManager mapManager = map.AddComponent<MapManager>();
            mapManager.cameraManager = cameraManager;
            mapManager.centerPosition = new Vector3(0, 1, 0);
            SetPoints(mapManager);
            mapManager.flag = Child(map, "flag", Vector3.zero);
            mapManager.gems = Child(map, "gems", Vector3.zero);
            GameObject gem = Child(mapManager.gems, "gem", new Vector3(10, 1, 10));
            BoxCollider gemCollider = gem.AddComponent<BoxCollider>();
            gemCollider.isTrigger = true;
            Gem gemItem = gem.AddComponent<Gem>();
            gemItem.score = 1;
            gemItem.speed = 10;
            gemItem.gemCollider = gemCollider;
            gemItem.gemRenderer = Child(gem, "gemRenderer", new Vector3(10, 1, 10));
            map.SetActive(true);

            BuildSystems();
        }

        /// <summary>
        /// Builds the online map: the ground, a map manager that only holds the spawn points (debug, so it starts no
        /// local mode), the match manager playing the given mode with its buff boxes, a networked box, a wind zone, and
        /// the networked bombs and fly stones.
        /// </summary>
        public static void BuildOnline(TNetGameMode gameMode)
        {
            BuildGround();
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();

            GameObject map = new GameObject("MapManager");
            map.SetActive(false);
            MapManager mapManager = map.AddComponent<MapManager>();
            mapManager.isDebug = true;
            SetPoints(mapManager);
            mapManager.totalWeight = 4;
            map.SetActive(true);

            GameObject manager = Inactive("TNetGameManager");
            TNetGameManager gameManager = manager.AddComponent<TNetGameManager>();
            gameManager.mapManager = mapManager;
            gameManager.gameMode = gameMode;
            gameManager.prefab_TNetDirectionArrow = Resources.Load<GameObject>("TNet/TNetDirectionArrow");
            gameManager.path_TNetItem = "TNet/TNetItem";
            manager.SetActive(true);

            GameObject box = new GameObject("TNetSceneObject");
            box.tag = "MapObject";
            box.transform.position = new Vector3(15, 1, 15);
            box.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            box.AddComponent<TNetSceneObject>();

            GameObject wind = new GameObject("TNetExternalForce");
            wind.transform.position = new Vector3(-15, 1, -15);
            BoxCollider windCollider = wind.AddComponent<BoxCollider>();
            windCollider.size = new Vector3(6, 4, 6);
            windCollider.isTrigger = true;
            wind.AddComponent<TNetExternalForce>().force = new Vector3(20, 0, 0);

            TNetBombManager bombs = Inactive("TNetBombManager").AddComponent<TNetBombManager>();
            bombs.path_TNetBomb = "TNet/TNetBomb";
            bombs.prefab_TNetBombEffect = Resources.Load<GameObject>("TNet/TNetBombEffect");
            bombs.createMinTime = 8;
            bombs.createMaxTime = 15;
            bombs.gameObject.SetActive(true);

            TNetFlyStoneManager stones = Inactive("TNetFlyStoneManager").AddComponent<TNetFlyStoneManager>();
            stones.path_TNetFlyStone = "TNet/TNetFlyStone";
            stones.createDistance = 50;
            stones.createMinInterval = 10;
            stones.createMaxInterval = 20;
            stones.gameObject.SetActive(true);
        }

        private static void SetPoints(MapManager mapManager)
        {
            mapManager.brushPlayerPoints = new[]
            {
                Point(0, 1, -8, 0, 1), Point(8, 1, 0, 270, 1), Point(0, 1, 8, 180, 1), Point(-8, 1, 0, 90, 1)
            };
            mapManager.brushItemPoints = new[] { new Vector3(5, 1, 5), new Vector3(-5, 1, 5), new Vector3(5, 1, -5), new Vector3(-5, 1, -5) };
        }

        /// <summary>
        /// The solid ground every car stands on and the boundary trigger that catches what falls off it, with its
        /// fall-off effect.
        /// </summary>
        private static void BuildGround()
        {
            GameObject ground = new GameObject("Ground");
            ground.tag = "Ground";
            ground.transform.position = new Vector3(0, -0.5f, 0);
            ground.AddComponent<BoxCollider>().size = new Vector3(60, 1, 60);

            GameObject boundary = new GameObject("Boundary");
            boundary.tag = "Boundary";
            boundary.transform.position = new Vector3(0, -12, 0);
            BoxCollider boundaryCollider = boundary.AddComponent<BoxCollider>();
            boundaryCollider.size = new Vector3(400, 2, 400);
            boundaryCollider.isTrigger = true;
            TriggerCollision fallOff = boundary.AddComponent<TriggerCollision>();
            fallOff.soundCollison = Resources.Load<AudioClip>("Sounds/FallOff");
            fallOff.effectCollison = Resources.Load<GameObject>("Effects/Effect_Disappear");
        }

        /// <summary>
        /// One each of the map's systems: food and the crown (IO mode), bombs, missiles, fly stones, the flock, ambient
        /// sound, a breakable scenery box and a wind zone.
        /// </summary>
        private static void BuildSystems()
        {
            // Food and the leader's crown belong to the IO mode's maps.
            if (BaseGameMode.SelectGameModeType == GameModeType.IOMode)
            {
                FoodManager food = Inactive("FoodManager").AddComponent<FoodManager>();
                food.interval = 5;
                food.foodConfigDatas = new[] { new FoodConfigData { prefab = Resources.Load<GameObject>("Map/Food"), count = 10, incrementLimit = 3 } };
                food.gameObject.SetActive(true);

                GameObject crown = Inactive("Crown");
                crown.AddComponent<Crown>().crownModel = Child(crown, "crownModel", Vector3.zero);
                crown.SetActive(true);
            }

            BombManager bombs = Inactive("BombManager").AddComponent<BombManager>();
            bombs.bomb = Resources.Load<GameObject>("Map/Bomb");
            bombs.brushMinTime = 8;
            bombs.brushMaxTime = 15;
            bombs.gameObject.SetActive(true);

            MissileSystem missiles = Inactive("MissileSystem").AddComponent<MissileSystem>();
            missiles.prefab_Missile = Resources.Load<GameObject>("Map/Missile");
            missiles.preCreateNumber = 3;
            missiles.brushTimeInterval = 20;
            missiles.brushDistance = 40;
            missiles.brushMinNumber = 1;
            missiles.brushMaxNumber = 3;
            missiles.offset = Vector3.zero;
            missiles.gameObject.SetActive(true);

            FlyManager fly = Inactive("FlyManager").AddComponent<FlyManager>();
            fly.brushDistance = 50;
            fly.brushMinTime = 10;
            fly.brushMaxTime = 20;
            fly.prefab_FlyObject = Resources.Load<GameObject>("Map/FlyStone");
            fly.gameObject.SetActive(true);

            GroupObjectManager group = Inactive("GroupObjectManager").AddComponent<GroupObjectManager>();
            group.prefabGroupObject = Resources.Load<GameObject>("Map/GroupObject");
            group.count = 3;
            group.points = new[] { new Vector3(-20, 15, -20), new Vector3(20, 15, -20), new Vector3(20, 15, 20) };
            group.gameObject.SetActive(true);

            GameObject loop = Inactive("LoopAudioManager");
            LoopAudioManager loopAudio = loop.AddComponent<LoopAudioManager>();
            loopAudio.loopAudios = new[] { new LoopAudio { minInterval = 2, maxInterval = 6, audioSource = loop.AddComponent<AudioSource>() } };
            loop.SetActive(true);

            GameObject box = Inactive("Scenery");
            box.tag = "MapObject";
            box.transform.position = new Vector3(15, 1, 15);
            box.AddComponent<Rigidbody>();
            box.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            Scenery scenery = box.AddComponent<Scenery>();
            scenery.brokenForce = 8;
            scenery.blockColor = Color.white;
            scenery.blockSpeed = 5;
            scenery.blockSize = 0.5f;
            scenery.blockCount = 6;
            box.SetActive(true);

            GameObject wind = Inactive("ExternalForce");
            wind.transform.position = new Vector3(-15, 1, -15);
            BoxCollider windCollider = wind.AddComponent<BoxCollider>();
            windCollider.size = new Vector3(6, 4, 6);
            windCollider.isTrigger = true;
            wind.AddComponent<ExternalForce>().force = new Vector3(20, 0, 0);
            wind.SetActive(true);

        }

        private static BrushPoint Point(float x, float y, float z, float yaw, int weight)
        {
            return new BrushPoint { position = new Vector3(x, y, z), eulerAngles = new Vector3(0, yaw, 0), radius = 3, weight = weight };
        }

        private static GameObject Child(GameObject parent, string name, Vector3 position)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            child.transform.position = position;
            return child;
        }

        private static GameObject Inactive(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }
    }
}
