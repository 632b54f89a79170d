/*
 * Provides the shared base for game modes and defines CollectionMode. BaseGameMode is a
 * MonoBehaviour singleton: setting its flow property calls a mode's Enter hook, and Update calls
 * the matching Execute hook every frame. Subclasses supply those hooks and decide when
 * gameTimerManager advances. PlayerCollision queues player collisions, Update resolves them once
 * per frame, and any forces they need are deferred to FixedUpdate through RegistPhysicsAction.
 * Death, respawn, paid revival, ending and result screens are handled here, and static helpers
 * create the mode on a shared object and load a map scene for the selected mode.
 */
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.Effect;
using Assets.Game.Scripts.GameLogicSystem;
using Assets.Game.Scripts.Item;
using Assets.Game.Scripts.Map;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.PlayerLocal;
using Assets.Game.Scripts.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using ELROREL.Core;
using ELROREL.Core.Manager;
using ELROREL.Core.Tool;
using ItemType = Assets.Game.Scripts.Item.ItemType;

namespace Assets.Game.Scripts.GameMode
{
    public abstract class BaseGameMode:MonoBehaviour
    {
        private static GameObject _GameModeObject;
        /// <summary>
        /// Created lazily; Unity's overloaded null check also makes a destroyed holder be replaced
        /// by a fresh one.
        /// </summary>
        public static GameObject GameModeObject
        {
            get
            {
                if (_GameModeObject==null)
                {
                    _GameModeObject=new GameObject("[GameMode]");
                }
                return _GameModeObject;
            }
        }
        private static Camera _MainCamera;
        /// <summary>
        /// Cached after the first lookup; while Camera.main finds nothing, every access searches
        /// again.
        /// </summary>
        public static Camera MainCamera
        {
            get
            {
                if (_MainCamera==null)
                {
                    _MainCamera = Camera.main;
                }
                return _MainCamera;
            }
        }

        /// <summary>
        /// Assigned in Awake, so static callers see the most recently awakened mode.
        /// </summary>
        private static BaseGameMode _Instance;
        public static BaseGameMode Instance
        {
            get
            {
                return _Instance;
            }
        }

        /// <summary>
        /// LoadSceneBySelect resets this to EndlessMode unless the game is to start immediately.
        /// </summary>
        public static GameModeType SelectGameModeType = GameModeType.EndlessMode;

        public MapManager mapManager;

        /// <summary>
        /// True from Awake until Play; Pause and EndGame set it again.
        /// </summary>
        [SerializeField]
        private bool _isPause;
        public bool isPause
        {
            get
            {
                return _isPause;
            }
        }

        /// <summary>
        /// Incremented by a timer on gameTimerManager, so it only counts while a subclass is
        /// updating that manager.
        /// </summary>
        [SerializeField]
        private int _gameTime;
        public int gameTime
        {
            get
            {
                return _gameTime;
            }
        }

        public Player personPlayer;

        /// <summary>
        /// Score and life both read zero when no person player exists yet.
        /// </summary>
        public int score
        {
            get { return personPlayer != null ? personPlayer.score : 0; }
        }

        public int life
        {
            get { return personPlayer != null ? personPlayer.life : 0; }
        }

        private GameFlow _flow;

        /// <summary>
        /// Timers registered here advance only when a subclass calls its Update, as CollectionMode
        /// does while running and unpaused.
        /// </summary>
        public TimerManager gameTimerManager = new TimerManager();

        /// <summary>
        /// Filled during Update and drained in the next FixedUpdate, so forces are applied inside a
        /// physics step.
        /// </summary>
        private List<Action> _physicsActions = new List<Action>();

        /// <summary>
        /// PlayerCollision merges repeat reports for a pair that ContainsPlayers matches into one
        /// entry; Update processes and clears the list every frame.
        /// </summary>
        private List<PlayerToPlayerCollisionInfo> _collisionInfos = new List<PlayerToPlayerCollisionInfo>();
        public List<PlayerToPlayerCollisionInfo> collisionInfos
        {
            get { return _collisionInfos; }
        }

        public GameFlow flow
        {
            get { return _flow; }
            // The field is stored before the Enter hook runs, so the hook already sees the new
            // flow; assigning the same value again reruns the hook, which StartGame and EndGame
            // guard against.
            set
            {
                Debuger.Log("[GameFlow]:Change======>"+value);
                _flow = value;

                switch (value)
                {
                    case GameFlow.InitGame:
                        InitGameEnter();
                        break;
                    case GameFlow.RunGame:
                        RunGameEnter();
                        break;
                    case GameFlow.EndGame:
                        EndGameEnter();
                        break;
                }
            }
        }

        public static bool ImmediatelyStartGame;
        
        protected BaseGameMode()
        {

        }

        private void runGameFlow(float deltaTime)
        {
            switch (_flow)
            {
                case GameFlow.InitGame:
                    InitGameExecute(deltaTime);
                    break;
                case GameFlow.RunGame:
                    RunGameExecute(deltaTime);
                    break;
                case GameFlow.EndGame:
                    EndGameExecute(deltaTime);
                    break;
            }
        }

        /// <summary>
        /// Registers timers that advance game time, unload unused assets and run the boundary
        /// check; none fire until a subclass updates gameTimerManager.
        /// </summary>
        private void Awake()
        {
            Debuger.Log("[BaseGameMode]:Awake======>");
            _Instance = this;
            _isPause = true;
            _gameTime = 0;

            gameTimerManager.Regist(t=>
            {
                _gameTime++;
            }, 1f, -1, TimerStateType.Normal);

            gameTimerManager.Regist(t=>
            {
                Resources.UnloadUnusedAssets();
            }, 64f, -1, TimerStateType.Normal);

            gameTimerManager.Regist(checkPlayerOutMaxBoundary, 6f, -1, TimerStateType.Normal);

            ItemManager.Regist();

             AngrySystem.Instance.Init();

            // Zeroed here so the total reported in OnDestroy covers only this mode.
            RaldaZoAdsHelper.InGameGoldAdd = 0;
        }

        /// <summary>
        /// Collisions queued since the last frame are resolved before the flow's Execute hook, and
        /// any forces they register wait for the next FixedUpdate.
        /// </summary>
        private void Update()
        {
            AngrySystem.Instance.Tick();

            runCollisionInfos();

            runGameFlow(Time.deltaTime);
        }


        private void FixedUpdate()
        {
            runPhysicsActions();
        }
        
        /// <summary>
        /// Reports gold gained during this mode, tagged with the mode type as a number, then zeroes
        /// the counter so it is not reported twice.
        /// </summary>
        private void OnDestroy()
        {
            gameTimerManager.RemoveAll();

             AngrySystem.Instance.Dispose();

            if(RaldaZoAdsHelper.InGameGoldAdd>0)
            {
                RaldaZoAdsHelper.Instance.StatisticsGoldAdd(RaldaZoAdsHelper.InGameGoldAdd, 1, ((int)SelectGameModeType).ToString());
                RaldaZoAdsHelper.InGameGoldAdd = 0;
            }
        }

        public abstract void InitGameEnter();

        public abstract void RunGameEnter();

        public abstract void EndGameEnter();

        public abstract void InitGameExecute(float deltaTime);

        public abstract void RunGameExecute(float deltaTime);

        public abstract void EndGameExecute(float deltaTime);

        /// <summary>
        /// Actions run newest first and the list is then emptied, so each registered action runs at
        /// most once.
        /// </summary>
        private void runPhysicsActions()
        {
            if (_physicsActions.Count>0)
            {
                for (int i = _physicsActions.Count-1; i >=0; i--)
                {
                    _physicsActions[i]();
                }
                _physicsActions.Clear();
            }
        }

        private void runCollisionInfos()
        {
            if(_collisionInfos.Count>0)
            {
                for (int i = _collisionInfos.Count-1; i >=0; i--)
                {
                    calculatePlayerToPlayerCollision(_collisionInfos[i]);
                }
                _collisionInfos.Clear();
            }
        }

        /// <summary>
        /// At full anger, a collision involving the human player opens the angry operation and
        /// skips all other effects; between two computer players the normal handling continues.
        /// </summary>
        private void calculatePlayerToPlayerCollision(PlayerToPlayerCollisionInfo ci)
        {
            if ( AngrySystem.Instance.currentAngryValue==AngrySystem.MAX_ANGRY_VALUE)
            {
                if (!ci.playerA.isComputer|| !ci.playerB.isComputer)
                {
                     AngrySystem.Instance.OpenAngryOperation();
                     return;
                }
            }

            // A squared relative speed above 10 means a speed above about 3.16; slower bumps cause
            // no force, sound or effect.
            if (ci.collisionA.relativeVelocity.sqrMagnitude>10f)
            {
                // Players may be destroyed before the next FixedUpdate, so the deferred action
                // rechecks every reference before pushing each car with a force of 500 along its
                // own relative velocity.
                RegistPhysicsAction(() =>
                {
                    if (ci.playerA==null|| ci.playerB==null||
                        ci.playerA.myController==null|| ci.playerB.myController==null ||
                        ci.playerA.myController.myRigidbody==null|| ci.playerB.myController.myRigidbody==null)
                    {
                        return;
                    }
                    ci.playerA.myController.myRigidbody.AddForce(ci.collisionA.relativeVelocity.normalized * 500f);
                    ci.playerB.myController.myRigidbody.AddForce(ci.collisionB.relativeVelocity.normalized * 500f);
                }
                    );

                gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Collision, gbb.GetRandomPitch(0.2f), UnityEngine.Random.Range(0.6f, 1f));
                
                // A hit at or above playerA's current maximum squared velocity spawns the big
                // effect only with a 10% chance. The effect is coloured after either car at
                // random, and the camera shakes if a human is involved.
                if (ci.collisionA.relativeVelocity.sqrMagnitude>=ci.playerA.GetCurrentMaxSQRVelocity()&&UnityEngine.Random.value<0.1f)
                {
                    var carPart = Instantiate(GlobalRes.Instance.Effect_CollisionBig, ci.collisionA.contacts[0].point, Quaternion.identity).GetComponent<CarPart>();
                    carPart.SetColor((UnityEngine.Random.value<0.5f?ci.playerA:ci.playerB).myController.mainColor);

                    if (!ci.playerA.isComputer || !ci.playerB.isComputer)
                    {
                        mapManager.cameraManager.Shake(0.6f);
                    }
                }
                else
                {
                    Instantiate(GlobalRes.Instance.Effect_Collision, ci.collisionA.contacts[0].point, Quaternion.identity);
                }

                setComputerCollisionExpression(ci.playerA);
                setComputerCollisionExpression(ci.playerB);
            }
        }

        /// <summary>
        /// Gives a computer player a 10% chance to show an angry face after a hit.
        /// </summary>
        private void setComputerCollisionExpression(Player player)
        {
            if (player.isComputer && UnityEngine.Random.value < 0.1f)
            {
                player.ShowExpression(ExpressionType.Angry);
            }
        }

        /// <summary>
        /// Measures distance from the world origin, not from the map centre, and kills every living
        /// player at or beyond the maximum boundary.
        /// </summary>
        private void checkPlayerOutMaxBoundary(Timer t)
        {
            Player p = null;
            for (int i = Player.GetPlayerList().Count-1; i >=0 ; i--)
            {
                p = Player.GetPlayerList()[i];
                if (!p.IsDeath())
                {
                    if (p.myController.myRigidbody.position.sqrMagnitude>= MapManager.SQR_MAX_BOUNDARY)
                    {
                        DiePlayer(p);
                    }
                }
            }
        }

        private void openUIResultByGameMode()
        {
            if(SelectGameModeType==GameModeType.IOMode)
            {
                gbb.GetUIManager.OpenUI<UIResultIOMode>("UIResultIOMode").Reset();
            }
            else
            {
                gbb.GetUIManager.OpenUI<UIResult>("UIResult").Reset();
            }
        }

        /// <summary>
        /// Switches to RunGame only once, restores normal time and makes the camera follow the
        /// player.
        /// </summary>
        public void StartGame()
        {
            if (flow!= GameFlow.RunGame)
            {
                flow = GameFlow.RunGame;
                Play();
                mapManager.cameraManager.SetCameraActiveMode(CameraActiveMode.FollowPlayer);
            }
        }

        /// <summary>
        /// The delayed callback is registered on the global time manager rather than
        /// gameTimerManager, which CollectionMode stops updating once the flow leaves RunGame. The
        /// games counter is incremented first, so on the first completed game the callback sees 1
        /// and shows the gold box with 300 before the result screen.
        /// </summary>
        public void EndGame()
        {
            if (flow!= GameFlow.EndGame)
            {
                flow = GameFlow.EndGame;
                _isPause = true;

                UIGame.ShowUIGame();
                mapManager.cameraManager.SetCameraActiveMode(CameraActiveMode.None);

                GameLocalDataHelper.Instance.data.games ++;

                gbb.GetTimeManager.timerManager.Regist(t =>
                {
                    UIGame.DestroyUIGame();

                    if (GameLocalDataHelper.Instance.data.games == 1)
                    {
                        gbb.GetUIManager.OpenUI<UIGoldBox>("UIGoldBox").Reset(300,()=>
                        {
                            openUIResultByGameMode();
                        });
                    }
                    else
                    {
                        openUIResultByGameMode();
                    }
                }, 1);
            }
        }

        public void Play()
        {
            Time.timeScale = 1;
            _isPause = false;
        }

        /// <summary>
        /// A time scale of 0 makes Time.deltaTime zero, so the flow hooks and the missile timer
        /// freeze while Update keeps running.
        /// </summary>
        public void Pause()
        {
            Time.timeScale = 0;
            _isPause = true;
        }

        /// <summary>
        /// The as cast yields null when this mode is not a T.
        /// </summary>
        public T GetGameMode<T>() where T : BaseGameMode
        {
            return this as T;
        }

        public void RegistPhysicsAction(Action action)
        {
            if (action!=null)
            {
                _physicsActions.Add(action);
            }
        }

        /// <summary>
        /// Reports paused when no mode exists, which keeps systems such as MissileSystem idle
        /// before a mode is created.
        /// </summary>
        public static bool IsPause()
        {
            return _Instance == null ? true : _Instance.isPause;
        }

        /// <summary>
        /// A null playerB is ignored. playerA becomes playerB's last collider for 3, and a second
        /// report for a pair already queued this frame is merged into that entry instead of adding
        /// another.
        /// </summary>
        public void PlayerCollision(Player playerA,Player playerB,Collision collisionA)
        {
            if (playerB == null)
            {
                return;
            }

            playerB.SetLastCollisionPlayer(playerA, 3f);

            bool isRegist = false;
            for (int i = _collisionInfos.Count-1; i >=0; i--)
            {
                if (_collisionInfos[i].ContainsPlayers(playerA,playerB))
                {
                    isRegist = true;
                    _collisionInfos[i].MergePlayerCollisionInfo(playerA, collisionA);
                    return;
                }
            }

            if (!isRegist)
            {
                PlayerToPlayerCollisionInfo info=new PlayerToPlayerCollisionInfo();
                info.playerA = playerA;
                info.playerB = playerB;
                info.collisionA = collisionA;
                _collisionInfos.Add(info);
            }
        }

        /// <summary>
        /// A computer killer scores at once. For a human killer the kill is counted immediately,
        /// but the score point and one gold are granted in the kill-tips callback, and anger rises
        /// only while the person player's car object is active.
        /// </summary>
        public virtual void PlayerAddScore(Player player,Player lastCollisionPlayer)
        {
            if (lastCollisionPlayer.isComputer)
            {
                lastCollisionPlayer.AddScore(1);
            }
            else
            {
                 GameLocalDataHelper.Instance.data.kills++;

                UIGame.CreateUIKillTips(()=>
                {
                    lastCollisionPlayer.AddScore(1);

                     GameLocalDataHelper.Instance.data.gold ++;
                });
                ItemManager.Instance.CreateGoldJarCounter();

                if (personPlayer.myController.myGameObject.activeSelf)
                {
                     AngrySystem.Instance.AngryValueUp();
                }
            }
        }

        /// <summary>
        /// Waits delay on gameTimerManager, then repositions the player inside the next physics
        /// step. The new spot is random within a weighted brush point's radius, 6 units above it,
        /// facing the point's stored rotation.
        /// </summary>
        public void ResurrectionPlayer(Player player,float delay=2)
        {
            gameTimerManager.Regist(t=>
            {
                RegistPhysicsAction(() =>
                {
                    BrushPoint bp = mapManager.RandomGetPlayerBrushPointByWeight();
                    Vector2 v = UnityEngine.Random.insideUnitCircle * bp.radius;
                    Vector3 position = bp.position;
                    position.x += v.x;
                    position.y += 6;
                    position.z += v.y;
                    Quaternion rotation = Quaternion.Euler(bp.eulerAngles);
                    player.ResetPlayer(position, rotation);

                    Player.PlayBrushPlayerEffectAndSound(position);
                });
            }, delay);
        }

        /// <summary>
        /// Deaths after the game ends are ignored; computer players are destroyed, while the human
        /// goes through lives.
        /// </summary>
        public virtual void DiePlayer(Player player)
        {
            if(flow==GameFlow.EndGame)
            {
                return;
            }
            
            if(!player.isComputer)
            {
                AngrySystem.Instance.ResetAngryValue();
                
                GameLocalDataHelper.Instance.data.deaths ++;

                // A negative life count means unlimited lives, so the player always respawns and
                // life is never decremented.
                if (player.life < 0)
                {
                    ResurrectionPlayer(player);
                }
                else
                {
                    // Example: life 2 becomes 1 and the player respawns; life 1 becomes 0, which
                    // either spends an additional life on a revival offer or ends the game.
                    if (player.life > 0)
                    {
                        player.life--;
                    }
                    
                    if (player.life == 0)
                    {
                        if (player.lifeAdditional > 0)
                        {
                            // The additional life is spent before the offer is shown, so declining
                            // still uses it up.
                            player.lifeAdditional--;
                            
                            // Time stays frozen while the offer is open; every branch calls Play
                            // before reviving or ending, restoring the time scale.
                            Pause(); 
                            
                            UIGame.HideUIGame();
                            
                            // An ad offer takes priority when the helper reports a positive
                            // result; otherwise a gold revival costing 100 is offered if the
                            // player can afford it, else the game ends.
                            RaldaZoAdsHelper.Instance.CheckIsShowAdButton(1004,result =>
                            {                                
                                if(result>0)
                                {
                                    //广告
                                    gbb.GetUIManager.OpenUI<UIAdsResurrection>("UIAdsResurrection").Reset(
                                    ()=>{
                                            UIGame.ShowUIGame(); 
                                            // Reviving with one life means the next death brings
                                            // life back to 0 and reaches this check again.
                                            player.life = 1;
                                            ResurrectionPlayer(player);
                                            Play();
                                    }, () => {
                                    
                                            Play();
                                            EndGame();
                                    });
                                }
                                else if(GameLocalDataHelper.Instance.data.gold >= 100)
                                {
                                    //金币
                                    gbb.GetUIManager.OpenUI("UIGoldResurrection").GetComponent<UIGoldResurrection>().Reset(
                                    ()=>{
                                            // The 100 gold is deducted and saved at once, before
                                            // the respawn.
                                            GameLocalDataHelper.Instance.data.gold -= 100;
                                            GameLocalDataHelper.Instance.Save();
                                            UIGame.ShowUIGame(); 
                                            player.life = 1;
                                            ResurrectionPlayer(player);
                                            Play();

                                            RaldaZoAdsHelper.Instance.StatisticsGoldUse(100, 1);
                                    }, () => {
                                    
                                            Play();
                                            EndGame();
                                    });
                                }
                                else
                                {
                                    //结束游戏
                                    Play();
                                    EndGame();
                                }
                            });
                        }
                        else
                        {
                            EndGame();
                        }
                    }
                    else
                    {
                        ResurrectionPlayer(player);
                    }
                }
            }
            else
            {
                Destroy(player.myController.myGameObject);
            }
        }

        /// <summary>
        /// Instantiates the car model's prefab and adds the Player component at runtime before
        /// initialising it with the given stats.
        /// </summary>
        public Player CreateNewPlayer(int carID,Vector3 position,Quaternion rotation, bool isComputer, string nickname,int score,int life,int lifeAdditional,AIModel ai)
        {
            CarModel cm = GlobalRes.Instance.GetCarModel(carID);

            GameObject playerObject = Instantiate(cm.prefab, position, rotation);

            Player p = playerObject.AddComponent<Player>();
            p.InitPlayer(position,rotation, isComputer, nickname, score, life, lifeAdditional,ai);
            return p;
        }

        /// <summary>
        /// Spawns the human at brush point 0 with AI model 2, stores it as personPlayer, attaches a
        /// direction arrow and points the camera at it.
        /// </summary>
        public Player CreateNewPersonPlayer(int score,int life,int lifeAdditional)
        {
           int carID= GetSelectCarID();
            Vector3 position = mapManager.brushPlayerPoints[0].position;
            Quaternion rotation = Quaternion.Euler(mapManager.brushPlayerPoints[0].eulerAngles);
           AIModel ai= GlobalRes.Instance.AIModels[2];
           personPlayer=CreateNewPlayer(carID, position, rotation, false, string.Empty, score, life,lifeAdditional, ai);

            Instantiate(GlobalRes.Instance.Prefab_DirectionArrow).GetComponent<DirectionArrow>().SetPlayer(personPlayer);
            mapManager.cameraManager.player = personPlayer;
            return personPlayer;
        }

        /// <summary>
        /// Computer players made here start at the given brush point with score 0, one life, no
        /// additional life and AI model 0.
        /// </summary>
        public Player SimpleCreateNewComputerPlayer(int pointID)
        {
            int carID = GlobalRes.Instance.GetRandomCarModel().id;
            BrushPoint bp = mapManager.brushPlayerPoints[pointID];
            AIModel ai = GlobalRes.Instance.AIModels[0];
            return CreateNewPlayer(carID, bp.position, Quaternion.Euler(bp.eulerAngles), true, string.Empty, 0, 1,0, ai);
        }

        /// <summary>
        /// Drops a computer player 6 units above a random spot near a weighted brush point, with a
        /// random yaw, and gives it a gold jar.
        /// </summary>
        public Player SimpleRandomCreateNewComputerPlayer(AIModel ai)
        {
            int carID = GlobalRes.Instance.GetRandomCarModel().id;
            BrushPoint bp = mapManager.RandomGetPlayerBrushPointByWeight();
            Vector2 v = UnityEngine.Random.insideUnitCircle * bp.radius;
            Vector3 position = bp.position;
            position.x += v.x;
            position.y += 6;
            position.z += v.y;
            Quaternion rotation = Quaternion.Euler(Vector3.up* UnityEngine.Random.value*360);
            Player p = CreateNewPlayer(carID, position, rotation, true, string.Empty, 0, 1,0, ai);
            Player.PlayBrushPlayerEffectAndSound(position);

            ItemManager.Instance.CreateGoldJar(p);

            return p;
        }

        /// <summary>
        /// AddComponent runs Awake at once, so Instance is set before the title callback uses it.
        /// IOMode is added as a child object through NGUITools rather than as a component of the
        /// shared object.
        /// </summary>
        public static BaseGameMode CreateGameMode(GameModeType gmt, MapManager mapManager)
        {
            BaseGameMode mode = null;

            switch (gmt)
            {
                case GameModeType.EndlessMode:
                    mode = GameModeObject.AddComponent<EndlessMode>();
                    break;
                case GameModeType.DestroyMode:
                    mode = GameModeObject.AddComponent<DestroyMode>();
                    break;
                case GameModeType.CollectionMode:
                    mode = GameModeObject.AddComponent<CollectionMode>();
                    break;
                case GameModeType.OccupyMode:
                    mode = GameModeObject.AddComponent<OccupyMode>();
                    break;
                case GameModeType.IOMode:
                    mode = NGUITools.AddChild<IOMode>(GameModeObject);
                    break;
            }

            // mapManager must be assigned before flow is set, because setting flow runs
            // InitGameEnter, which in CollectionMode creates players at the map's brush points.
            mode.mapManager = mapManager;
            mode.mapManager.cameraManager.SetCameraActiveMode(CameraActiveMode.RotateAround);

            mode.flow = GameFlow.InitGame;

            gbb.GetUIManager.SwitchScene().Play(1, () =>
            {
                // With an immediate start the title plays and the game starts; otherwise the start
                // screen opens for the person player.
                if (ImmediatelyStartGame)
                {
                    gbb.GetUIManager.OpenUI<UITitle>("UITitle").Play(() =>
                        {
                            Instance.StartGame();
                            gbb.GetUIManager.OpenUI<UIGame>("UIGame").Reset();
                        });
                }
                else
                {
                    gbb.GetUIManager.OpenUI("UIStart").GetComponent<UIStart>()
                        .Reset(mode.personPlayer);
                }
            });

            return mode;
        }
        public static BaseGameMode CreateGameModeBySelect(MapManager mapManager)
        {
            return CreateGameMode(SelectGameModeType, mapManager);
        }

        /// <summary>
        /// Without an immediate start the selection resets to EndlessMode; either way a map is
        /// picked at random from those the mode supports and its scene is loaded.
        /// </summary>
        public static void LoadSceneBySelect(bool immediatelyStartGame=false)
        {
            ImmediatelyStartGame = immediatelyStartGame;
            gbb.GetUIManager.SwitchScene().Play(0, () =>
            {
                if (!ImmediatelyStartGame)
                {
                    SelectGameModeType = GameModeType.EndlessMode;
                    GameModeModel gmm = GlobalRes.Instance.GetGameModeModel(GameModeType.EndlessMode);
                    int mapID = gmm.supportMapIDs[UnityEngine.Random.Range(0, gmm.supportMapIDs.Length)];
                    LoadHelper.LoadScene(GlobalRes.Instance.GetMapModel(mapID).sceneName, null);
                }
                else
                {
                    GameModeModel gmm = GlobalRes.Instance.GetGameModeModel(SelectGameModeType);
                    int mapID = gmm.supportMapIDs[UnityEngine.Random.Range(0, gmm.supportMapIDs.Length)];
                    LoadHelper.LoadScene(GlobalRes.Instance.GetMapModel(mapID).sceneName, null);
                }
            });
        }

        /// <summary>
        /// Falls back to a random owned car when the saved selection is not a known car model.
        /// </summary>
        public static int GetSelectCarID()
        {
            int carID = GameLocalDataHelper.Instance.data.selectCarID;
            return GlobalRes.Instance.CarModelContains(carID)
                ? carID
                : GameLocalDataHelper.Instance.data.ownedCarIDs[
                    UnityEngine.Random.Range(0, GameLocalDataHelper.Instance.data.ownedCarIDs.Count)];
        }
    }

    /// <summary>
    /// Runs a round counting down from 120, with one human and at least four players in total, and
    /// ends when the countdown reaches zero.
    /// </summary>
    public class CollectionMode : BaseGameMode
    {
        [SerializeField]
        private int _countdown;
        public int countdown
        {
            get
            {
                return _countdown;
            }
        }

        /// <summary>
        /// The human starts with one life and one additional life, and computers fill brush points
        /// 1 to 3; the countdown and refill timers only fire once RunGameExecute updates
        /// gameTimerManager.
        /// </summary>
        public override void InitGameEnter()
        {
            ItemManager.IsCanBrushItem = true;
            Player.AllComputerTargetIsPerson = false;
            CreateNewPersonPlayer(0,1,1);
            SimpleCreateNewComputerPlayer(1);
            SimpleCreateNewComputerPlayer(2);
            SimpleCreateNewComputerPlayer(3);
            _countdown = 120;
           gameTimerManager.Regist(runCountdown, 1f, -1, TimerStateType.Normal);
            gameTimerManager.Regist(runBrushComputer, 1f, -1, TimerStateType.Normal);
            mapManager.flag.SetActive(false);
        }

        public override void RunGameEnter()
        {

        }

        public override void EndGameEnter()
        {

        }

        public override void InitGameExecute(float deltaTime)
        {

        }

        /// <summary>
        /// This is the only place gameTimerManager advances in this mode, so pausing or leaving
        /// RunGame stops the countdown, refills, respawns, boundary checks and game time.
        /// </summary>
        public override void RunGameExecute(float deltaTime)
        {
            if (isPause)
            {
                return;
            }

            gameTimerManager.Update(deltaTime);
        }

        public override void EndGameExecute(float deltaTime)
        {

        }

        /// <summary>
        /// The countdown never goes below zero and shows white at 60 or more, red below. Example:
        /// from 120 the first tick shows 119, and at 59 the display turns red. EndGame changes the
        /// flow, so the timer stops being updated after it hits zero.
        /// </summary>
        private void runCountdown(Timer timer)
        {
            if(_countdown>0)
            {
                _countdown--;
            }
            UIGame.SetTime(_countdown, _countdown >= 60 ? Color.white : Color.red);
            if (_countdown <= 0)
            {
                 gbb.GetSoundManager.ClearEF();
                 gbb.GetSoundManager.PlayEF( GlobalRes.Instance.Sound_TimeOver, 1f, 1f);
                EndGame();
            }
        }

        /// <summary>
        /// Counts every player, human included; int Random.Range excludes 4, so the AI model comes
        /// from indices 1 to 3.
        /// </summary>
        private void runBrushComputer(Timer timer)
        {
            if (Player.GetPlayerList().Count < 4)
            {
                AIModel ai = GlobalRes.Instance.AIModels[UnityEngine.Random.Range(1, 4)];
                SimpleRandomCreateNewComputerPlayer(ai);
            }
        }
    }
}
