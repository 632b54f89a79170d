using UnityEngine;
using System.Collections.Generic;
using ELROREL.Core.Tool;
using DG.Tweening;
using ELROREL.Core;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.UI;
using Assets.Game.Scripts.Map;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.PlayerLocal.Buff;
using Assets.Game.Scripts.PlayerLocal.State;
using StateBase = Assets.Game.Scripts.PlayerLocal.State.StateBase;

namespace Assets.Game.Scripts.PlayerLocal
{
    /// <summary>
    /// Player extension MonoBehaviour.
    /// </summary>
    public class Player : ExtensionMonoBehaviour
    {
        /// <summary>
        /// The is force AI All Computer Target is Person.
        /// </summary>
        public static bool AllComputerTargetIsPerson = false;

        /// <summary>
        /// The user's nickname
        /// </summary>
        public string nickname = string.Empty;
        /// <summary>
        /// The user country.
        /// </summary>
        public string country = string.Empty;
        /// <summary>
        /// The mass.
        /// </summary>
        public float mass = 1F;
        /// <summary>
        /// The MAX SQR velocity.
        /// </summary>
        public const float MAX_SQR_VELOCITY = 100F;
        /// <summary>
        /// The MAX Steering SQR velocity.
        /// </summary>
        public const float MAX_STEERING_VELOCITY = 3F;
        /// <summary>
        /// The forward force.
        /// </summary>
        public const float FORWARD_FORCE = 60F;
        /// <summary>
        /// The backward force.
        /// </summary>
        public const float BACKWARD_FORCE = -30F;
        /// <summary>
        /// The steering force.
        /// </summary>
        public const float STEERING_FORCE = 80F;
        /// <summary>
        /// The current MaxSQRVelocity.
        /// </summary>
        private float _currentMaxSQRVelocity;
        /// <summary>
        /// The current MaxSteeringVelocity.
        /// </summary>
        private float _currentMaxSteeringVelocity;
        /// <summary>
        /// The current ForwardForce.
        /// </summary>
        private float _currentForwardForce;
        /// <summary>
        /// The current BackwardForce.
        /// </summary>
        private float _currentBackwardForce;
        /// <summary>
        /// The current SteeringForce.
        /// </summary>
        private float _currentSteeringForce;
        /// <summary>
        /// The current player list.
        /// </summary>
        private static List<Player> _PlayerList = new List<Player>();
        /// <summary>
        /// Gets all player list.
        /// </summary>
        /// <returns>The player list.</returns>
        public static List<Player> GetPlayerList()
        {
            return _PlayerList;
        }
        /// <summary>
        /// Adds the player.
        /// </summary>
        /// <param name="player">Player.</param>
        public static void AddPlayer(Player player)
        {
            // Duplicates are ignored, so a player appears at most once.
            if (!_PlayerList.Contains(player))
            {
                _PlayerList.Add(player);
            }
        }
        /// <summary>
        /// Removes the player.
        /// </summary>
        /// <param name="player">Player.</param>
        public static void RemovePlayer(Player player)
        {
            if (_PlayerList.Contains(player))
            {
                _PlayerList.Remove(player);
            }
        }
        /// <summary>
        /// Gets all can collision player list.
        /// </summary>
        /// <returns>The can player list.</returns>
        public static List<Player> GetCanCollisionPlayerList()
        {
            List<Player> resultPlayerList = new List<Player>();
            Player player = null;
            // Iterates backwards, so results come out in reverse registration order.
            for (int i = _PlayerList.Count - 1; i >= 0; i--)
            {
                player = _PlayerList[i];
                if (player.IsCanCollision())
                {
                    resultPlayerList.Add(player);
                }
            }
            return resultPlayerList;
        }
        /// <summary>
        /// Gets the can collision person player list.
        /// </summary>
        /// <returns>The with out computer player list.</returns>
        public static List<Player> GetCanCollisionPersonPlayerList()
        {
            List<Player> resultPlayerList = new List<Player>();
            Player player = null;
            for (int i = _PlayerList.Count - 1; i >= 0; i--)
            {
                player = _PlayerList[i];
                if (!player.isComputer && player.IsCanCollision())
                {
                    resultPlayerList.Add(player);
                }
            }
            return resultPlayerList;
        }
        /// <summary>
        /// Gets the can collision computer player list.
        /// </summary>
        /// <returns>The computer player list.</returns>
        public static List<Player> GetCanCollisionComputerPlayerList()
        {
            List<Player> resultPlayerList = new List<Player>();
            Player player = null;
            for (int i = _PlayerList.Count - 1; i >= 0; i--)
            {
                player = _PlayerList[i];
                if (player.isComputer && player.IsCanCollision())
                {
                    resultPlayerList.Add(player);
                }
            }
            return resultPlayerList;
        }
        /// <summary>
        /// Contains the not death player in the point range.
        /// </summary>
        /// <returns>True:Exist, False:No.</returns>
        /// <param name="position">Point.</param>
        /// <param name="radius">Radius.</param>
        public static bool ContainsNotDeathPlayerInThePointRange(Vector3 position, float radius)
        {
            // Only x and z are compared, so height is ignored here, unlike
            // GetNotDeathPlayerListInTheRange, which uses full 3D distance.
            Vector2 vec = new Vector2(position.x, position.z);
            // Squared distances avoid a square root. A negative radius squares to a positive one.
            float sqrRadius = radius * radius;
            Player player = null;
            for (int i = _PlayerList.Count - 1; i >= 0; i--)
            {
                player = _PlayerList[i];
                if (!player.IsDeath())
                {
                    if ((new Vector2(player.myController.myRigidbody.position.x, player.myController.myRigidbody.position.z) - vec).sqrMagnitude <= sqrRadius)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Gets the not death player list in the range.
        /// </summary>
        /// <returns>The not death player list in the range.</returns>
        /// <param name="position">Point.</param>
        /// <param name="radius">Radius.</param>
        public static List<Player> GetNotDeathPlayerListInTheRange(Vector3 position, float radius)
        {
            List<Player> resultPlayerList = new List<Player>();
            float sqrRadius = radius * radius;
            Player player = null;
            for (int i = _PlayerList.Count - 1; i >= 0; i--)
            {
                player = _PlayerList[i];
                if (!player.IsDeath())
                {
                    // Full 3D distance, so a player far above or below the point is excluded.
                    if ((player.myController.myRigidbody.position - position).sqrMagnitude <= sqrRadius)
                    {
                        resultPlayerList.Add(player);
                    }
                }
            }
            return resultPlayerList;
        }
        /// <summary>
        /// Gets my controller.
        /// </summary>
        /// <returns>The my controller.</returns>
        public Controller myController
        {
            get
            {
                if (_myController == null)
                {
                    // Looked up once and cached; stays null if myGameObject has no Controller.
                    _myController = myGameObject.GetComponent<Controller>();
                }
                return _myController;
            }
        }
        /// <summary>
        /// My controller.
        /// </summary>
        private Controller _myController;
        /// <summary>
        /// The is in computer.
        /// </summary>
        public bool isComputer;
        /// <summary>
        /// The is pause.
        /// </summary>
        public bool isPause;
        /// <summary>
        /// Gets a value indicating whether this <see cref="Assets.Game.Scripts.PlayerLocal.Player"/> is frozen.
        /// </summary>
        /// <value><c>true</c> if is frozen; otherwise, <c>false</c>.</value>
        public bool isFrozen;
        /// <summary>
        /// The is out the boundary.
        /// </summary>
        public bool isOutTheBoundary;
        /// <summary>
        /// The aim at person player.
        /// </summary>
        public bool aimAtPersonPlayer;
        /// <summary>
        /// The is on the ground.
        /// </summary>
        private bool _isOnTheGround;
        /// <summary>
        /// Wake up this instance.
        /// </summary>
        protected void Awake()
        {
            // The list is static and shared by every player. An entry is removed only in
            // OnDestroy, so deactivated players stay in it.
            AddPlayer(this);

            _currentMaxSQRVelocity = MAX_SQR_VELOCITY;
            _currentMaxSteeringVelocity = MAX_STEERING_VELOCITY;
            _currentForwardForce = FORWARD_FORCE;
            _currentBackwardForce = BACKWARD_FORCE;
            _currentSteeringForce = STEERING_FORCE;

            playerInput = new PlayerInput();
            ai = new AI(this);

            fsmSystem = new FSMSystem<StateBase, TransitionID, StateID>();

            _globalState = new GlobalState(this);

            _idleState = new IdleState(this);
            _idleState.AddTransition(TransitionID.OutTheBoundary, StateID.Death);
            _idleState.AddTransition(TransitionID.Frozen, StateID.Frozen);
            _idleState.AddTransition(TransitionID.MovingInTheAir, StateID.Air);
            _idleState.AddTransition(TransitionID.MovingOnTheGround, StateID.Movement);
            _idleState.AddTransition(TransitionID.SleepingInTheAir, StateID.Overturn);

            _movementState = new MovementState(this);
            _movementState.AddTransition(TransitionID.OutTheBoundary, StateID.Death);
            _movementState.AddTransition(TransitionID.Frozen, StateID.Frozen);
            _movementState.AddTransition(TransitionID.MovingInTheAir, StateID.Air);
            _movementState.AddTransition(TransitionID.SleepingInTheAir, StateID.Overturn);
            _movementState.AddTransition(TransitionID.SleepingOnTheGround, StateID.Idle);

            _overturnState = new OverturnState(this);
            _overturnState.AddTransition(TransitionID.OutTheBoundary, StateID.Death);
            _overturnState.AddTransition(TransitionID.Frozen, StateID.Frozen);
            _overturnState.AddTransition(TransitionID.MovingInTheAir, StateID.Air);
            _overturnState.AddTransition(TransitionID.MovingOnTheGround, StateID.Movement);
            _overturnState.AddTransition(TransitionID.SleepingOnTheGround, StateID.Idle);

            _airState = new AirState(this);
            _airState.AddTransition(TransitionID.OutTheBoundary, StateID.Death);
            _airState.AddTransition(TransitionID.Frozen, StateID.Frozen);
            _airState.AddTransition(TransitionID.MovingOnTheGround, StateID.Movement);
            _airState.AddTransition(TransitionID.SleepingInTheAir, StateID.Overturn);
            _airState.AddTransition(TransitionID.SleepingOnTheGround, StateID.Idle);

            _frozenState = new FrozenState(this);
            _frozenState.AddTransition(TransitionID.OutTheBoundary, StateID.Death);
            // Frozen leaves only by thawing to Idle or by going out of bounds.
            _frozenState.AddTransition(TransitionID.Thaw, StateID.Idle);

            // Death has no outgoing transitions, so a player leaves it only through
            // SetCurrentStateID, as ResetPlayer does.
            _deathState = new DeathState(this);

            fsmSystem.AddState(_idleState);
            fsmSystem.AddState(_movementState);
            fsmSystem.AddState(_overturnState);
            fsmSystem.AddState(_airState);
            fsmSystem.AddState(_frozenState);
            fsmSystem.AddState(_deathState);

            fsmSystem.globalState = _globalState;
            fsmSystem.currentState = _idleState;
        }
        /// <summary>
        /// Fixeds the update.
        /// </summary>
        protected void FixedUpdate()
        {
            // Time.deltaTime returns the fixed step inside FixedUpdate. With no game mode
            // everything counts as paused, so states and buffs do not advance.
            if (!GameIsPause())
            {
                fsmSystem.Update(Time.deltaTime);
                updateBuff(Time.deltaTime);
            }
        }
        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        protected void OnDestroy()
        {
            RemovePlayer(this);
        }
        /// <summary>
        /// Raises the collision enter event.
        /// </summary>
        /// <param name="col">Col.</param>
        protected void OnCollisionEnter(Collision col)
        {
            Player collisionPlayer = GetPlayerFromCollision(col);
            // Reported even when the other collider is not a player, in which case collisionPlayer
            // is null.
            BaseGameMode.Instance.PlayerCollision(this, collisionPlayer, col);
            // Gold drops only when a player not driven by the computer hits a player holding a
            // jar.
            if (goldJar != null && collisionPlayer != null && !collisionPlayer.isComputer)
            {
                goldJar.CreateGold(collisionPlayer);
            }
        }
        /// <summary>
        /// The player input.
        /// </summary>
        public PlayerInput playerInput;

        /// <summary>
        /// The AI.
        /// </summary>
        public AI ai;

        /// <summary>
        /// The gold jar.
        /// </summary>
        public Item.GoldJar goldJar;

        /// <summary>
        /// The score.
        /// </summary>
        public int score;
        /// <summary>
        /// The additional size score.
        /// </summary>
        public int sizeScore;
        /// <summary>
        /// The additional size level.
        /// </summary>
        public int sizeLevel;
        /// <summary>
        /// The life.
        /// </summary>
        public int life;
        /// <summary>
        /// The additional life.
        /// </summary>
        public int lifeAdditional;
        /// <summary>
        /// The player last collided player.
        /// </summary>
        private Player _lastCollisionPlayer;
        /// <summary>
        /// The last collision player timer.
        /// </summary>
        private float _lastCollisionPlayerTimer;
        /// <summary>
        /// The last collision player duration.
        /// </summary>
        private float _lastCollisionPlayerDuration;

        /// <summary>
        /// Inits the player.
        /// </summary>
        /// <param name="position">Start position.</param>
        /// <param name="rotation">Start rotation.</param>
        public void InitPlayer(Vector3 position, Quaternion rotation, bool isComputer, string nickname, int score, int life, int lifeAdditional, AIModel aiModel)
        {
            this.isComputer = isComputer;
            this.nickname = nickname;
            this.score = score;
            this.life = life;
            this.lifeAdditional = lifeAdditional;
            // Mass comes from the AIModel for human players too. It must be set before
            // ResetPlayer, which copies it to the rigidbody.
            this.mass = aiModel.mass;

            this.ai.isNeedDiscoveryItem = aiModel.isNeedDiscoveryItem;
            this.ai.standbyMinTime = aiModel.standbyMinTime;
            this.ai.standbyMaxTime = aiModel.standbyMaxTime;
            this.ai.seekMinTime = aiModel.seekMinTime;
            this.ai.seekMaxTime = aiModel.seekMaxTime;
            this.ai.crashMinTime = aiModel.crashMinTime;
            this.ai.crashMaxTime = aiModel.crashMaxTime;
            this.ai.fleeProbability = aiModel.fleeProbability;
            this.ai.fleeMinTime = aiModel.fleeMinTime;
            this.ai.fleeMaxTime = aiModel.fleeMaxTime;

            ResetPlayer(position, rotation);
        }
        /// <summary>
        /// Resets the player.
        /// </summary>
        /// <param name="position">Start position.</param>
        /// <param name="rotation">Start rotation.</param>
        public void ResetPlayer(Vector3 position, Quaternion rotation)
        {
            sizeLevel = 0;
            sizeScore = 0;
            isFrozen = false;
            isOutTheBoundary = false;
            _lastCollisionPlayer = null;
            // Reactivated first in case the object was disabled, before its transform and
            // rigidbody are set.
            myController.myGameObject.SetActive(true);
            myController.myTransform.localScale = Vector3.one;
            myController.myRigidbody.position = position;
            myController.myRigidbody.rotation = rotation;
            myController.myRigidbody.mass = mass;
            _currentMaxSQRVelocity = MAX_SQR_VELOCITY;
            _currentMaxSteeringVelocity = MAX_STEERING_VELOCITY;
            _currentForwardForce = FORWARD_FORCE;
            _currentBackwardForce = BACKWARD_FORCE;
            _currentSteeringForce = STEERING_FORCE;
            // Zeroed so a respawned player carries no momentum from before.
            myController.myRigidbody.velocity = Vector3.zero;
            myController.myRigidbody.angularVelocity = Vector3.zero;
            // The buff is cleared after the base values are restored, and any Exit it runs happens
            // last.
            SetCurrentBuffID(BuffID.NullBuff);
            SetCurrentStateID(StateID.Idle);
        }
        /// <summary>
        /// The finite state machine system.
        /// </summary>
        protected FSMSystem<StateBase, TransitionID, StateID> fsmSystem;
        /// <summary>
        /// The global state.
        /// </summary>
        private GlobalState _globalState;
        /// <summary>
        /// The idle state.
        /// </summary>
        private IdleState _idleState;
        /// <summary>
        /// The movement state.
        /// </summary>
        private MovementState _movementState;
        /// <summary>
        /// The overturn state.
        /// </summary>
        private OverturnState _overturnState;
        /// <summary>
        /// The air state.
        /// </summary>
        private AirState _airState;
        /// <summary>
        /// The frozen state.
        /// </summary>
        private FrozenState _frozenState;
        /// <summary>
        /// The DeathState state.
        /// </summary>
        private DeathState _deathState;
        /// <summary>
        /// Gets the current state I.
        /// </summary>
        /// <returns>The current state I.</returns>
        public StateID GetCurrentStateID()
        {
            // Reports NullState before any state is set.
            return fsmSystem.currentState != null ? fsmSystem.currentState.ID : StateID.NullState;
        }
        /// <summary>
        /// Sets the current state I.
        /// </summary>
        /// <param name="sid">Sid.</param>
        public void SetCurrentStateID(StateID sid)
        {
            // Does nothing until Awake has set currentState, so ResetPlayer must not run before
            // Awake.
            if (fsmSystem.currentState != null)
            {
                fsmSystem.ChangeCurrentState(sid);
            }
        }
        /// <summary>
        /// Performs the transition.
        /// </summary>
        /// <param name="tid">Tid.</param>
        public void PerformTransition(TransitionID tid)
        {
            fsmSystem.PerformTransition(tid);
        }
        /// <summary>
        /// The current buff.
        /// </summary>
        protected BuffBase buff;
        /// <summary>
        /// Gets the current buff I.
        /// </summary>
        /// <returns>The current buff I.</returns>
        public BuffID GetCurrentBuffID()
        {
            return buff != null ? buff.ID : BuffID.NullBuff;
        }
        /// <summary>
        /// Sets the current buff I.
        /// </summary>
        /// <param name="bid">Bid.</param>
        public void SetCurrentBuffID(BuffID bid)
        {
            BuffBase buffBase = null;
            switch (bid)
            {
                case BuffID.NullBuff:
                    buffBase = null;
                    break;
                case BuffID.Power:
                    buffBase = new PowerBuff(this);
                    break;
                case BuffID.Giant:
                    buffBase = new GiantBuff(this);
                    break;
                case BuffID.Frozen:
                    buffBase = new FrozenBuff(this);
                    break;
                case BuffID.Reverse:
                    buffBase = new ReverseBuff(this);
                    break;
                case BuffID.Fan:
                    buffBase = new FanBuff(this);
                    // An ID not listed here leaves buffBase null, which just clears the current
                    // buff.
                    break;
            }
            // The old buff exits before the new one enters, so nothing the old Exit restores can
            // undo what the new Enter set. Passing the current ID again recreates the buff and
            // re-runs Enter.
            if (buff != null)
            {
                buff.Exit();
            }
            buff = buffBase;
            if (buff != null)
            {
                buff.Enter();
            }
        }

        /// <summary>
        /// Determines whether this instance is sleeping.
        /// </summary>
        /// <returns><c>true</c> if this instance is sleeping; otherwise, <c>false</c>.</returns>
        public bool IsSleeping()
        {
            return myController.myRigidbody.IsSleeping();
        }

        /// <summary>
        /// Determines whether this instance is falling.
        /// </summary>
        public bool IsFall()
        {
            // Falls count only once downward speed exceeds 2 units per second.
            return myController.myRigidbody.velocity.y < -2F;
        }
        /// <summary>
        /// Determines whether this instance is can collision.
        /// </summary>
        /// <returns><c>true</c> if this instance is can collision; otherwise, <c>false</c>.</returns>
        public bool IsCanCollision()
        {
            // The ray starts one unit above the body so the ground under it is still hit when the
            // body sits on or slightly inside the surface.
            return GetCurrentStateID() != StateID.Death && IsTheGroundBelow(myController.myRigidbody.position + Vector3.up);
        }
        /// <summary>
        /// Determines whether this instance is death.
        /// </summary>
        /// <returns><c>true</c> if this instance is death; otherwise, <c>false</c>.</returns>
        public bool IsDeath()
        {
            return GetCurrentStateID() == StateID.Death;
        }

        /// <summary>
        /// Gets my on the ground value
        /// </summary>
        public bool GetIsOnTheGround()
        {
            return _isOnTheGround;
        }
        /// <summary>
        /// Sets my on the ground value
        /// </summary>
        public void SetIsOnTheGround(bool state)
        {
            _isOnTheGround = state;
        }

        /// <summary>
        /// Gets the last collid player.
        /// </summary>
        /// <returns>The last collid player.</returns>
        public Player GetLastCollisionPlayer()
        {
            return _lastCollisionPlayer;
        }

        /// <summary>
        /// Sets the last collid player.
        /// </summary>
        /// <param name="player">Player.</param>
        /// <param name="duration">Duration.</param>
        public void SetLastCollisionPlayer(Player player, float duration = 3F)
        {
            // Each new hit replaces the previous attacker and restarts the credit window.
            _lastCollisionPlayer = player;
            _lastCollisionPlayerTimer = 0F;
            _lastCollisionPlayerDuration = duration;
        }

        /// <summary>
        /// Updates the last collid player.
        /// </summary>
        public void UpdateLastCollisionPlayer(float deltaTime)
        {
            if (_lastCollisionPlayer != null)
            {
                // The timer is checked before it is advanced, so the credit clears on the first
                // update after the duration is reached (3 s by default).
                if (_lastCollisionPlayerTimer >= _lastCollisionPlayerDuration)
                {
                    _lastCollisionPlayer = null;
                }
                else
                {
                    _lastCollisionPlayerTimer += deltaTime;
                }
            }
        }

        /// <summary>
        /// Process the player input.
        /// </summary>
        public void ProcessPlayerInput()
        {
            switch (PlayerInput.CurrentControlMode)
            {
                case ControlMode.Button:
                    processButtonInput();
                    break;
                case ControlMode.Joystick:
                    processJoystickInput();
                    break;
            }
        }
        /// <summary>
        /// Process the AI.
        /// </summary>
        public void ProcessAI(float deltaTime)
        {
            ai.Update(deltaTime);
        }

        /// <summary>
        /// Gets the MaxSQRVelocity.
        /// </summary>
        public float GetCurrentMaxSQRVelocity()
        {
            return _currentMaxSQRVelocity;
        }
        /// <summary>
        /// Gets the MaxSteeringVelocity.
        /// </summary>
        public float GetCurrentMaxSteeringVelocity()
        {
            return _currentMaxSteeringVelocity;
        }
        /// <summary>
        /// Gets the SteeringForce.
        /// </summary>
        public float GetCurrentSteeringForce()
        {
            return _currentSteeringForce;
        }
        /// <summary>
        /// Gets the ForwardForce.
        /// </summary>
        public float GetCurrentForwardForce()
        {
            return _currentForwardForce;
        }
        /// <summary>
        /// Gets the BackwardForce.
        /// </summary>
        public float GetCurrentBackwardForce()
        {
            return _currentBackwardForce;
        }
        /// <summary>
        /// Flips the player.
        /// </summary>
        public void FlipPlayer()
        {
            // Without a game mode the player is not moved.
            if (BaseGameMode.Instance != null)
            {
                BrushPoint point = BaseGameMode.Instance.mapManager.RandomGetPlayerBrushPointByWeight();
                // Random offset within the brush point's radius on the ground plane, where the
                // circle's y maps to world z.
                Vector2 offset = Random.insideUnitCircle * point.radius;
                Vector3 position = point.position;
                position.x += offset.x;
                // Spawned 6 units above the point so the car drops onto the map.
                position.y += 6F;
                position.z += offset.y;
                Quaternion rotation = Quaternion.Euler(point.eulerAngles);
                ResetPlayer(position, rotation);
                PlayBrushPlayerEffectAndSound(position);
            }
        }

        /// <summary>
        /// Adds the score.
        /// </summary>
        /// <param name="score">Score.</param>
        public void AddScore(int score)
        {
            this.score += score;
        }

        /// <summary>
        /// Adds the size score.
        /// </summary>
        /// <param name="score">Score.</param>
        public void AddSizeScore(int score)
        {
            // Growth stops at level 5, and later size points are ignored.
            if (sizeLevel < 5)
            {
                sizeScore += score;
                // 50 points per level. The counter resets to 0, so any overflow is lost: 45 + 20
                // levels up with nothing carried over.
                if (sizeScore >= 50)
                {
                    sizeScore = 0;
                    sizeLevel += 1;
                    // Scale grows by 0.2 per level, so level 5 is twice the base size.
                    myController.myTransform.localScale = Vector3.one + Vector3.one * sizeLevel * 0.2F;
                    // Built from the base mass, not the rigidbody's current mass, so repeated
                    // level-ups do not compound.
                    myController.myRigidbody.mass = mass + sizeLevel * 0.2F;
                    // Each size level lowers the speed and turn caps by 10% and raises steering
                    // force by 60%. Level 1 gives a squared speed cap of 90, a turn cap of 2.7 and
                    // steering of 128. Level 5 gives 50, 1.5 and 320.
                    _currentMaxSQRVelocity = MAX_SQR_VELOCITY - MAX_SQR_VELOCITY * sizeLevel * 0.2F * 0.5F;
                    _currentMaxSteeringVelocity = MAX_STEERING_VELOCITY - MAX_STEERING_VELOCITY * sizeLevel * 0.2F * 0.5F;
                    _currentSteeringForce = STEERING_FORCE + STEERING_FORCE * sizeLevel * 0.6F;
                    myController.carAnimation.CrossFade("scale");
                    if (!isComputer)
                    {
                        UIGame.CreateUIItemTips(LanguageHelper.Instance.GetString("LEVEL UP!"), Color.green, this);
                        gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_LevelUp, 1F, 1F);
                    }
                }
            }
        }
        /// <summary>
        /// The expression time.
        /// </summary>
        private float _expressionTime = 0F;
        /// <summary>
        /// Shows the expression.
        /// </summary>
        /// <param name="et">Expression type.</param>
        public void ShowExpression(UI.ExpressionType et)
        {
            if (_expressionTime < Time.time)
            {
                // The next bubble is allowed 10 to 30 seconds later. The time starts at 0, so the
                // first call always shows.
                _expressionTime = Time.time + Random.Range(10F, 30F);
                UIGame.CreateUIBubble(this, et);
            }
        }
        /// <summary>
        /// Reports the last collision player add score.
        /// </summary>
        public void ReportLastCollisionPlayerAddScore()
        {
            // Credit goes only to a last attacker that is not itself dead.
            if (BaseGameMode.Instance != null && _lastCollisionPlayer != null && _lastCollisionPlayer.GetCurrentStateID() != StateID.Death)
            {
                BaseGameMode.Instance.PlayerAddScore(this, _lastCollisionPlayer);
            }
        }
        /// <summary>
        /// Reports the death.
        /// </summary>
        public void ReportDeath()
        {
            if (BaseGameMode.Instance != null)
            {
                BaseGameMode.Instance.DiePlayer(this);
            }
        }
        /// <summary>
        /// Update the buff.
        /// </summary>
        private void updateBuff(float deltaTime)
        {
            if (buff != null)
            {
                buff.Execute(deltaTime);
            }
        }
        /// <summary>
        /// Process the button input.
        /// </summary>
        private void processButtonInput()
        {
            // Up wins over Down and Left over Right when both are held.
            _tempForce = _tempSteering = 0F;
            if (playerInput.keyUp)
            {
                _tempForce = _currentForwardForce;
            }
            else if (playerInput.keyDown)
            {
                _tempForce = _currentBackwardForce;
            }
            if (playerInput.keyLeft)
            {
                _tempSteering = -_currentSteeringForce;
            }
            else if (playerInput.keyRight)
            {
                _tempSteering = _currentSteeringForce;
            }
            // Reverse flips steering only, not throttle.
            if (GetCurrentBuffID() == BuffID.Reverse)
            {
                _tempSteering = -_tempSteering;
            }
            if (!Mathf.Approximately(_tempForce, 0F))
            {
                // The squared-speed cap of 100 is about 10 units per second. Force is simply
                // withheld above it, with no braking.
                if (myController.myRigidbody.velocity.sqrMagnitude < _currentMaxSQRVelocity)
                {
                    myController.myRigidbody.AddRelativeForce(Vector3.forward * _tempForce);
                }
            }
            if (!Mathf.Approximately(_tempSteering, 0F))
            {
                // angularVelocity is in radians per second, so the default cap is 3 rad/s either
                // way.
                if (Mathf.Abs(myController.myRigidbody.angularVelocity.y) < _currentMaxSteeringVelocity)
                {
                    myController.myRigidbody.AddRelativeTorque(Vector3.up * _tempSteering);
                }
            }
        }
        /// <summary>
        /// Process the joystick input.
        /// </summary>
        private void processJoystickInput()
        {
            // Steering is applied only while the joystick is held.
            if (playerInput.isJoystickControl)
            {
                // Reverse buff mirrors the joystick, in a local copy so the held direction stays.
                Vector3 joystickDirection = GetCurrentBuffID() == BuffID.Reverse ? -playerInput.joystickDirection : playerInput.joystickDirection;
                // Difference from the body's yaw to the joystick's yaw, wrapped into 0..360. For
                // example, a body at 90 with the joystick at 100 gives (360 - 90 + 100) % 360 =
                // 10; the joystick at 0 gives 270.
                _angleDifference = (360F - myController.myRigidbody.rotation.eulerAngles.y + Quaternion.LookRotation(new Vector3(joystickDirection.x, 0, joystickDirection.y)).eulerAngles.y) % 360F;
                _absoluteAngleDifference = _angleDifference > 180F ? 360F - _angleDifference : _angleDifference;
                // Turning strength rises linearly with the angle and reaches full force at 8
                // degrees: a difference of 4 gives 0.5, and 20 is capped to 1.
                _angleIntensity = _absoluteAngleDifference / 8F;
                _angleIntensity = _angleIntensity > 1F ? 1F : _angleIntensity;
                // A difference of up to 180 turns with positive torque about up; anything above
                // turns the other way.
                if (_angleDifference <= 180)
                {
                    // Only spin in the direction being pushed is capped, so torque still applies
                    // when the body is spinning the opposite way.
                    if (myController.myRigidbody.angularVelocity.y < _currentMaxSteeringVelocity)
                    {
                        myController.myRigidbody.AddRelativeTorque(Vector3.up * _currentSteeringForce * _angleIntensity);
                    }
                } else
                {
                    if (myController.myRigidbody.angularVelocity.y > -_currentMaxSteeringVelocity)
                    {
                        myController.myRigidbody.AddRelativeTorque(Vector3.up * -_currentSteeringForce * _angleIntensity);
                    }
                }
            }
            // Joystick mode only accelerates forward; it has no reverse.
            if (playerInput.keyUp)
            {
                if (myController.myRigidbody.velocity.sqrMagnitude < _currentMaxSQRVelocity)
                {
                    myController.myRigidbody.AddRelativeForce(Vector3.forward * _currentForwardForce);
                }
            }
        }
        /// <summary>
        /// Powers enter.
        /// </summary>
        public void PowerEnter()
        {
            // Doubles the squared cap, from about 10 to about 14.1 units per second, and the
            // forward force. Backward and steering force are unchanged.
            _currentMaxSQRVelocity = 200F;
            _currentForwardForce = 120F;
        }
        /// <summary>
        /// Powers exit.
        /// </summary>
        public void PowerExit()
        {
            // Back to the cap of the current size level, as AddSizeScore set it.
            _currentMaxSQRVelocity = MAX_SQR_VELOCITY - MAX_SQR_VELOCITY * sizeLevel * 0.2F * 0.5F;
            _currentForwardForce = FORWARD_FORCE;
        }
        /// <summary>
        /// Giants enter.
        /// </summary>
        public void GiantEnter()
        {
            // Double scale and mass, double driving forces, and four times the steering force.
            // GiantExit restores the size level's values.
            myController.myTransform.localScale = new Vector3(2F, 2F, 2F);
            myController.myRigidbody.mass = mass * 2F;
            _currentForwardForce = 120F;
            _currentBackwardForce = -60F;
            _currentSteeringForce = 320F;
            myController.carAnimation.CrossFade("scale");
        }
        /// <summary>
        /// Giants exit.
        /// </summary>
        public void GiantExit()
        {
            // Back to the current size level's scale, mass and steering, as AddSizeScore set them.
            myController.myTransform.localScale = Vector3.one + Vector3.one * sizeLevel * 0.2F;
            myController.myRigidbody.mass = mass + sizeLevel * 0.2F;
            _currentForwardForce = FORWARD_FORCE;
            _currentBackwardForce = BACKWARD_FORCE;
            _currentSteeringForce = STEERING_FORCE + STEERING_FORCE * sizeLevel * 0.6F;
        }
        /// <summary>
        /// Frozens enter.
        /// </summary>
        public void FrozenEnter()
        {
            isFrozen = true;
            // Velocities are zeroed once on entry, and isFrozen is what keeps the player held
            // afterwards.
            myController.myRigidbody.velocity = Vector3.zero;
            myController.myRigidbody.angularVelocity = Vector3.zero;
        }
        /// <summary>
        /// Frozen exit.
        /// </summary>
        public void FrozenExit()
        {
            isFrozen = false;
        }

        // Shared temporary variables.
        private float _tempForce,_tempSteering,_angleDifference,_absoluteAngleDifference,_angleIntensity;
        // The time the brush player sound last played.
        private static float _LastPlayBrushTime = 0F;
        /// <summary>
        /// Plays the brush player effect and sound.
        /// </summary>
        /// <param name="position">Position.</param>
        public static void PlayBrushPlayerEffectAndSound(Vector3 position)
        {
            GameObject.Instantiate(GlobalRes.Instance.Effect_BrushPlayer, position, Quaternion.identity);
            // The effect always spawns, but the sound plays at most once per 0.04 s across all
            // players, since the timestamp is static.
            if (Time.time - _LastPlayBrushTime > 0.04F)
            {
                _LastPlayBrushTime = Time.time;
                gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_BrushPlayer, 1F, 1F);
            }
        }
        /// <summary>
        /// Gets the player from collider.
        /// </summary>
        /// <returns>The player from collider.</returns>
        /// <param name="col">Col.</param>
        public static Player GetPlayerFromCollider(Collider col)
        {
            // Needs the Player tag and a rigidbody. Player is read from the rigidbody's object, so
            // child colliders resolve to their car.
            if (!col.CompareTag("Player") || col.attachedRigidbody == null)
            {
                return null;
            }
            return col.attachedRigidbody.GetComponent<Player>();
        }
        /// <summary>
        /// Gets the player from collision.
        /// </summary>
        /// <returns>The player from collision.</returns>
        /// <param name="col">Col.</param>
        public static Player GetPlayerFromCollision(Collision col)
        {
            return GetPlayerFromCollider(col.collider);
        }
        /// <summary>
        /// Determines whether this instance is the ground below the specified position.
        /// </summary>
        /// <returns><c>true</c> if this instance is the ground below the specified position; otherwise, <c>false</c>.</returns>
        /// <param name="position">Position.</param>
        public static bool IsTheGroundBelow(Vector3 position)
        {
            // Ray length reuses MAX_SQR_VELOCITY, so ground is searched up to 100 units below, and
            // changing the speed cap changes this reach. Any hit tagged Ground counts, even when
            // another collider is closer.
            RaycastHit[] hits = Physics.RaycastAll(position, Vector3.down, MAX_SQR_VELOCITY);
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].collider.CompareTag("Ground"))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Whether the game is paused.
        /// </summary>
        /// <returns><c>true</c> if the game is paused or no game mode exists; <c>false</c> otherwise.</returns>
        public static bool GameIsPause()
        {
            // A missing game mode is treated as paused.
            return BaseGameMode.Instance != null ? BaseGameMode.Instance.isPause : true;
        }
        /// <summary>
        /// Gets the nav mesh path.
        /// </summary>
        /// <returns>The nav mesh path.</returns>
        /// <param name="sourcePosition">Source position.</param>
        /// <param name="targetPosition">Target position.</param>
        public static UnityEngine.AI.NavMeshPath GetNavMeshPath(Vector3 sourcePosition, Vector3 targetPosition)
        {
            UnityEngine.AI.NavMeshPath navMeshPath = new UnityEngine.AI.NavMeshPath();
            // -1 allows every nav mesh area.
            UnityEngine.AI.NavMesh.CalculatePath(sourcePosition, targetPosition, -1, navMeshPath);
            return navMeshPath;
        }
        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <returns>The path.</returns>
        /// <param name="sourcePosition">Source position.</param>
        /// <param name="targetPosition">Target position.</param>
        public static Vector3[] GetPath(Vector3 sourcePosition, Vector3 targetPosition)
        {
            Vector3[] result;
            UnityEngine.AI.NavMeshPath path = GetNavMeshPath(sourcePosition, targetPosition);
            // A partial or invalid path falls back to the target alone, so the result always has
            // at least one point.
            if (path.status == UnityEngine.AI.NavMeshPathStatus.PathComplete)
            {
                result = path.corners;
            }
            else
            {
                result = new Vector3[1];
                result[0] = targetPosition;
            }
            return result;
        }
        /// <summary>
        /// Determines whether this instance is in the nav mesh the specified position.
        /// </summary>
        /// <returns><c>true</c> if this instance is in the nav mesh the specified position; otherwise, <c>false</c>.</returns>
        /// <param name="position">Position.</param>
        public static bool IsInTheNavMesh(Vector3 position)
        {
            UnityEngine.AI.NavMeshPath navMeshPath = new UnityEngine.AI.NavMeshPath();
            // A point counts as on the mesh when a path from it to itself comes back complete.
            UnityEngine.AI.NavMesh.CalculatePath(position, position, -1, navMeshPath);
            return navMeshPath.status == UnityEngine.AI.NavMeshPathStatus.PathComplete;
        }
        /// <summary>
        /// Gets the map random point.
        /// </summary>
        /// <returns>The map random point.</returns>
        public static Vector3 GetMapRandomPoint()
        {
            if (BaseGameMode.Instance == null || BaseGameMode.Instance.mapManager == null)
            {
                // Returns the origin when no map is available.
                return Vector3.zero;
            }
            return BaseGameMode.Instance.mapManager.RandomGetPlayerBrushPointByWeight().position;
        }
    }
}
