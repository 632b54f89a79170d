/*
 * An online car that only the owning client drives, kept in step with the other clients through
 * RFCs. Each physics step, unless the game is paused, runs a state machine for idle, movement,
 * overturn, air, frozen and death, and then the active buff. Trigger callbacks set the public
 * ground and boundary flags. State, buff, score and scream changes are applied here first and then
 * sent to Target.Others, so every copy agrees. Buff enter and exit methods overwrite the current
 * force and speed fields that the input methods read.
 */
using UnityEngine;
using TNet;
using ELROREL.Core;
using ELROREL.Core.Tool;
using Assets.Game.Scripts.Data;
using Assets.Game.Scripts.Map;
using Assets.Game.Scripts.TNetGame.Enumeration;
using Assets.Game.Scripts.TNetGame.Game.Player.Buff;
using Assets.Game.Scripts.TNetGame.Game.Player.State;

namespace Assets.Game.Scripts.TNetGame.Game.Player
{
	/// <summary>
	/// TNet玩家
	/// </summary>
	[RequireComponent(typeof(TNObject))]
	[RequireComponent(typeof(TNSyncRigidbody))]
	[AddComponentMenu("Game/TNetGame/Game/Player/TNetPlayer")]
	public class TNetPlayer : TNBehaviour
	{
		/// <summary>
		/// This is compared with velocity.sqrMagnitude, so forward force stops once speed reaches
		/// 10 units per second and no square root is needed.
		/// </summary>
		public const float MAX_SQR_VELOCITY = 100F;			// 最大速度的平方
		/// <summary>
		/// Compared with the rigidbody's yaw rate, angularVelocity.y, which is in radians per
		/// second.
		/// </summary>
		public const float MAX_STEERING_VELOCITY = 3F;		// 最大转向速度
		public const float FORWARD_FORCE = 60F;				// 前进力
		public const float BACKWARD_FORCE = -30F;			// 后退力
		public const float STEERING_FORCE = 80F;			// 转向力

		public TNetTeam team;					// 队伍
		public int score;						// 分数
		/// <summary>
		/// Base mass: it is copied to the rigidbody in Awake, Giant doubles it and GiantExit
		/// restores it.
		/// </summary>
		public float mass = 1F;					// 质量
		public bool isFrozen;					// 是否冻结
		public bool isOutTheBoundary;			// 是否出界
		public bool isOnTheGround;				// 是否在地面

		private PlayerLocal.Controller _controller;
		private FSMSystem<StateBase, TransitionID, StateID> _fsmSystem;
		private BuffBase _buff;
		/// <summary>
		/// Keeps, per pushing player, the earliest time that player may push again; used by
		/// AddExternalForce.
		/// </summary>
		private RFCIntervalControl _rfcIntervalControl = new RFCIntervalControl();

		/// <summary>
		/// Set only on the owning client, and cleared by UpdateLastCollisionPlayer after 3 seconds
		/// or by a reset.
		/// </summary>
		private TNetPlayer _lastCollisionPlayer;			// 最后碰撞自己的角色
		private float _lastCollisionPlayerTimer;

		/// <summary>
		/// These start at the constants and are overwritten by the Power and Giant enter and exit
		/// methods. Input reads them, not the constants.
		/// </summary>
		private float _currentMaxSQRVelocity = MAX_SQR_VELOCITY;
		private float _currentForwardForce = FORWARD_FORCE;
		private float _currentBackwardForce = BACKWARD_FORCE;
		private float _currentSteeringForce = STEERING_FORCE;
		private float _tempForce, _tempSteering, _angleDifference, _angleIntensity;

		/// <summary>
		/// The car's controller, on the same object.
		/// </summary>
		public PlayerLocal.Controller controller {
			get {
				if (_controller == null) {
					_controller = GetComponent<PlayerLocal.Controller>();
				}
				return _controller;
			}
		}

		protected void Awake() {
			// The states and their transitions are wired as Player wires its own.
			_fsmSystem = new FSMSystem<StateBase, TransitionID, StateID>();

			// Each state accepts only the transitions added to it. Death has none, and Frozen
			// leaves only by Thaw to Idle or by going out of bounds.
			IdleState idleState = new IdleState(this);
			idleState.AddTransition(TransitionID.OutTheBoundary, StateID.Death);
			idleState.AddTransition(TransitionID.Frozen, StateID.Frozen);
			idleState.AddTransition(TransitionID.MovingInTheAir, StateID.Air);
			idleState.AddTransition(TransitionID.MovingOnTheGround, StateID.Movement);
			idleState.AddTransition(TransitionID.SleepingInTheAir, StateID.Overturn);

			MovementState movementState = new MovementState(this);
			movementState.AddTransition(TransitionID.OutTheBoundary, StateID.Death);
			movementState.AddTransition(TransitionID.Frozen, StateID.Frozen);
			movementState.AddTransition(TransitionID.MovingInTheAir, StateID.Air);
			movementState.AddTransition(TransitionID.SleepingInTheAir, StateID.Overturn);
			movementState.AddTransition(TransitionID.SleepingOnTheGround, StateID.Idle);

			OverturnState overturnState = new OverturnState(this);
			overturnState.AddTransition(TransitionID.OutTheBoundary, StateID.Death);
			overturnState.AddTransition(TransitionID.Frozen, StateID.Frozen);
			overturnState.AddTransition(TransitionID.MovingInTheAir, StateID.Air);
			overturnState.AddTransition(TransitionID.MovingOnTheGround, StateID.Movement);
			overturnState.AddTransition(TransitionID.SleepingOnTheGround, StateID.Idle);

			AirState airState = new AirState(this);
			airState.AddTransition(TransitionID.OutTheBoundary, StateID.Death);
			airState.AddTransition(TransitionID.Frozen, StateID.Frozen);
			airState.AddTransition(TransitionID.MovingOnTheGround, StateID.Movement);
			airState.AddTransition(TransitionID.SleepingInTheAir, StateID.Overturn);
			airState.AddTransition(TransitionID.SleepingOnTheGround, StateID.Idle);

			FrozenState frozenState = new FrozenState(this);
			frozenState.AddTransition(TransitionID.OutTheBoundary, StateID.Death);
			frozenState.AddTransition(TransitionID.Thaw, StateID.Idle);

			_fsmSystem.AddState(idleState);
			_fsmSystem.AddState(movementState);
			_fsmSystem.AddState(overturnState);
			_fsmSystem.AddState(airState);
			_fsmSystem.AddState(frozenState);
			_fsmSystem.AddState(new DeathState(this));

			_fsmSystem.globalState = new GlobalState(this);
			// A new car starts idle.
			_fsmSystem.currentState = idleState;

			controller.myRigidbody.mass = mass;
		}

		/// <summary>
		/// Inside FixedUpdate, Time.deltaTime is the fixed step. A pause freezes both state timing
		/// and buff timing.
		/// </summary>
		protected void FixedUpdate() {
			if (!TNetGameManager.IsPause()) {
				_fsmSystem.Update(Time.deltaTime);
				if (_buff != null) {
					_buff.Execute(Time.deltaTime);
				}
			}
		}

		protected void OnCollisionEnter(Collision col) {
			// 记录最后碰撞自己的角色（3秒内有效）
			TNetPlayer other = GetTNetPlayerFromCollider(col.collider);
			// A new hit replaces the stored player and restarts its 3-second window.
			if (other != null && IsMine()) {
				_lastCollisionPlayer = other;
				_lastCollisionPlayerTimer = 0;
			}
		}

		protected void OnTriggerEnter(Collider col) {
			// The car's trigger point reports to the body, as TriggerPoint does for Player.
			if (col.CompareTag("Boundary")) {
				// The boundary effect appears at the car's rigidbody position.
				TriggerCollision triggerCollision = col.GetComponent<TriggerCollision>();
				if (triggerCollision != null) {
					triggerCollision.CreateEffect(controller.myRigidbody.position);
				}
				isOutTheBoundary = true;
			} else if (isGround(col)) {
				isOnTheGround = true;
			}
		}

		/// <summary>
		/// OnTriggerExit from any ground collider clears the flag, even while another ground
		/// collider still touches. This callback sets it again on the next step.
		/// </summary>
		protected void OnTriggerStay(Collider col) {
			if (!isOnTheGround && isGround(col)) {
				isOnTheGround = true;
			}
		}

		protected void OnTriggerExit(Collider col) {
			if (isOnTheGround && isGround(col)) {
				isOnTheGround = false;
			}
		}

		public bool IsMine() {
			return tno.isMine;
		}

		public bool IsSleeping() {
			return controller.myRigidbody.IsSleeping();
		}

		public StateID GetCurrentStateID() {
			return _fsmSystem.currentState != null ? _fsmSystem.currentState.ID : StateID.NullState;
		}

		/// <summary>
		/// The owner performs the transition and the other clients follow its new state.
		/// </summary>
		public void PerformTransition(TransitionID tid) {
			StateID before = GetCurrentStateID();
			_fsmSystem.PerformTransition(tid);
			// A transition that leaves the state unchanged sends nothing. The sender has already
			// applied the change, so only the others are told.
			if (GetCurrentStateID() != before) {
				tno.Send("RFC_SetCurrentStateID", Target.Others, GetCurrentStateID());
			}
		}

		public BuffID GetCurrentBuffID() {
			return _buff != null ? _buff.ID : BuffID.None;
		}

		/// <summary>
		/// Changes the buff here and on the other clients.
		/// </summary>
		public void SetCurrentBuffID(BuffID bid) {
			// Applied here directly because Target.Others does not include the sender.
			RFC_SetCurrentBuffID(bid);
			tno.Send("RFC_SetCurrentBuffID", Target.Others, bid);
		}

		public void ProcessPlayerInput() {
			switch (TNetInput.CONTROL_MODE) {
				case ControlMode.Button:
					processButtonInput();
					break;
				case ControlMode.Joystick:
					processJoystickInput();
					break;
			}
		}

		public void UpdateLastCollisionPlayer(float deltaTime) {
			if (_lastCollisionPlayer != null) {
				// The window lasts from 3 seconds of accumulated deltaTime until the following
				// update. With 0.02 s steps, that is about 150 steps.
				if (_lastCollisionPlayerTimer >= 3F) {
					_lastCollisionPlayer = null;
				} else {
					_lastCollisionPlayerTimer += deltaTime;
				}
			}
		}

		/// <summary>
		/// Gives the score to the last player that hit this one, on every client.
		/// </summary>
		public void AddScoreToLastCollisionPlayer(int value) {
			if (_lastCollisionPlayer != null) {
				// Sent through the hitter's own TNObject, so that player's score rises by the same
				// amount on every client.
				_lastCollisionPlayer.RFC_AddScore(value);
				_lastCollisionPlayer.tno.Send("RFC_AddScore", Target.Others, value);
			}
		}

		/// <summary>
		/// Pushes this player; the same pusher can push again only after the interval.
		/// </summary>
		public void AddExternalForce(TNetPlayer from, Vector3 force, float interval) {
			// Entries of players that no longer exist are dropped before the lookup. Example: with
			// interval 0.5, a push at t=10 blocks the same pusher until 10.5, so its push at 10.3
			// is ignored.
			_rfcIntervalControl.ClearNullTNetPlayerIntervalEntity();
			if (_rfcIntervalControl.GetIntervalEntity(from).time <= Time.time) {
				_rfcIntervalControl.UpdateIntervalEntityTime(from, Time.time + interval);
				controller.myRigidbody.AddForce(force);
			}
		}

		/// <summary>
		/// index selects from GlobalRes.Sound_Screams. The caller chooses it, and every client
		/// plays the same clip, pitch and volume.
		/// </summary>
		public void SyncScream(int index, float pitch, float volume) {
			RFC_Scream(index, pitch, volume);
			tno.Send("RFC_Scream", Target.Others, index, pitch, volume);
		}

		/// <summary>
		/// Drops the player 6 units above a weighted random spawn point, with no buff, as
		/// Player.FlipPlayer does.
		/// </summary>
		public void ResetTNetPlayerToRandomPosition() {
			BrushPoint point = TNetGameManager.GetInstance().mapManager.RandomGetPlayerBrushPointByWeight();
			// Example: radius 2 and a unit-circle sample of (0.5, -0.25) give x+1 and z-0.5. The
			// car always starts 6 above the point.
			Vector2 offset = Random.insideUnitCircle * point.radius;
			Vector3 position = point.position;
			position.x += offset.x;
			position.y += 6F;
			position.z += offset.y;
			// Clearing these and the last hitter means no boundary hit or score credit carries
			// over into the new life.
			isFrozen = false;
			isOutTheBoundary = false;
			isOnTheGround = false;
			_lastCollisionPlayer = null;
			controller.myRigidbody.position = position;
			controller.myRigidbody.rotation = Quaternion.Euler(point.eulerAngles);
			controller.myRigidbody.velocity = Vector3.zero;
			controller.myRigidbody.angularVelocity = Vector3.zero;
			SetCurrentBuffID(BuffID.None);
			// ChangeCurrentState is used instead of a transition because Death has no transitions
			// out.
			RFC_SetCurrentStateID(StateID.Idle);
			tno.Send("RFC_SetCurrentStateID", Target.Others, StateID.Idle);
			PlayerLocal.Player.PlayBrushPlayerEffectAndSound(position);
		}

		public void PowerEnter() {
			// A squared limit of 200 means about 14.1 units per second. Forward force doubles,
			// while backward and steering force stay unchanged.
			_currentMaxSQRVelocity = 200F;
			_currentForwardForce = 120F;
		}

		public void PowerExit() {
			_currentMaxSQRVelocity = MAX_SQR_VELOCITY;
			_currentForwardForce = FORWARD_FORCE;
		}

		public void GiantEnter() {
			// Scale and mass double, forward and backward force double and steering force
			// quadruples. The "scale" animation crossfades in.
			controller.myTransform.localScale = new Vector3(2F, 2F, 2F);
			controller.myRigidbody.mass = mass * 2F;
			_currentForwardForce = 120F;
			_currentBackwardForce = -60F;
			_currentSteeringForce = 320F;
			controller.carAnimation.CrossFade("scale");
		}

		public void GiantExit() {
			controller.myTransform.localScale = Vector3.one;
			controller.myRigidbody.mass = mass;
			_currentForwardForce = FORWARD_FORCE;
			_currentBackwardForce = BACKWARD_FORCE;
			_currentSteeringForce = STEERING_FORCE;
		}

		public void FrozenEnter() {
			isFrozen = true;
			// Motion is stopped only once, on entry. After that, isFrozen is the only mark of the
			// frozen state.
			controller.myRigidbody.velocity = Vector3.zero;
			controller.myRigidbody.angularVelocity = Vector3.zero;
		}

		public void FrozenExit() {
			isFrozen = false;
		}

		[RFC]
		public void RFC_SetCurrentStateID(StateID sid) {
			// Switches state without checking the transition table, so a reset can also leave
			// Death.
			_fsmSystem.ChangeCurrentState(sid);
		}

		[RFC]
		public void RFC_SetCurrentBuffID(BuffID bid) {
			BuffBase buffBase = null;
			// An id with no case, such as None, leaves buffBase null. The old buff then exits and
			// no new buff starts, which is how a buff is cleared.
			switch (bid) {
				case BuffID.Power:
					buffBase = new PowerBuff(this);
					break;
				case BuffID.Fan:
					buffBase = new FanBuff(this);
					break;
				case BuffID.Reverse:
					buffBase = new ReverseBuff(this);
					break;
				case BuffID.Frozen:
					buffBase = new FrozenBuff(this);
					break;
				case BuffID.Giant:
					buffBase = new GiantBuff(this);
					break;
			}
			// The old buff exits before the new one enters.
			if (_buff != null) {
				_buff.Exit();
			}
			_buff = buffBase;
			if (_buff != null) {
				_buff.Enter();
			}
		}

		[RFC]
		public void RFC_AddScore(int value) {
			score += value;
		}

		[RFC]
		public void RFC_Scream(int index, float pitch, float volume) {
			gbb.GetSoundManager.PlayEF(GlobalRes.Instance.Sound_Screams[index], pitch, volume);
		}

		/// <summary>
		/// Finds the TNetPlayer of a car's collider through its rigidbody.
		/// </summary>
		public static TNetPlayer GetTNetPlayerFromCollider(Collider col) {
			// Colliders are resolved through their rigidbody, so a child collider of a car still
			// finds its TNetPlayer.
			if (!col.CompareTag("Player") || col.attachedRigidbody == null) {
				return null;
			}
			return col.attachedRigidbody.GetComponent<TNetPlayer>();
		}

		public static bool IsTheGroundBelow(Vector3 position) {
			return PlayerLocal.Player.IsTheGroundBelow(position);
		}

		private static bool isGround(Collider col) {
			// Other cars and map objects count as ground, so a car resting on them is on the
			// ground.
			return col.CompareTag("Ground") || col.CompareTag("Player") || col.CompareTag("MapObject");
		}

		private void processButtonInput() {
			// When opposite keys are held together, up beats down and left beats right.
			_tempForce = _tempSteering = 0F;
			if (TNetInput.KEY_UP) {
				_tempForce = _currentForwardForce;
			} else if (TNetInput.KEY_DOWN) {
				_tempForce = _currentBackwardForce;
			}
			if (TNetInput.KEY_LEFT) {
				_tempSteering = -_currentSteeringForce;
			} else if (TNetInput.KEY_RIGHT) {
				_tempSteering = _currentSteeringForce;
			}
			// 倒转：方向相反
			if (GetCurrentBuffID() == BuffID.Reverse) {
				_tempSteering = -_tempSteering;
			}
			// Example: at sqrMagnitude 99 forward force is added, and at 100 it is not.
			if (!Mathf.Approximately(_tempForce, 0F) && controller.myRigidbody.velocity.sqrMagnitude < _currentMaxSQRVelocity) {
				controller.myRigidbody.AddRelativeForce(Vector3.forward * _tempForce);
			}
			// Torque is added only while the absolute yaw rate is under 3.
			if (!Mathf.Approximately(_tempSteering, 0F) && Mathf.Abs(controller.myRigidbody.angularVelocity.y) < MAX_STEERING_VELOCITY) {
				controller.myRigidbody.AddRelativeTorque(Vector3.up * _tempSteering);
			}
		}

		private void processJoystickInput() {
			if (TNetInput.IS_JOYSTICK_CONTROL) {
				// Reverse mirrors the stick direction instead of the steering sign.
				Vector3 direction = GetCurrentBuffID() == BuffID.Reverse ? -TNetInput.JOYSTICK_DIRECTION : TNetInput.JOYSTICK_DIRECTION;
				// The same steering toward the stick's yaw as Player's joystick input.
				_angleDifference = (360F - controller.myRigidbody.rotation.eulerAngles.y + Quaternion.LookRotation(new Vector3(direction.x, 0, direction.y)).eulerAngles.y) % 360F;
				// Turn strength grows with the remaining angle and reaches full at 8 degrees. A
				// 4-degree difference gives 0.5.
				_angleIntensity = Mathf.Min((_angleDifference > 180F ? 360F - _angleDifference : _angleDifference) / 8F, 1F);
				if (_angleDifference <= 180) {
					if (controller.myRigidbody.angularVelocity.y < MAX_STEERING_VELOCITY) {
						controller.myRigidbody.AddRelativeTorque(Vector3.up * _currentSteeringForce * _angleIntensity);
					}
				} else if (controller.myRigidbody.angularVelocity.y > -MAX_STEERING_VELOCITY) {
					controller.myRigidbody.AddRelativeTorque(Vector3.up * -_currentSteeringForce * _angleIntensity);
				}
			}
			// In joystick mode the up key gives forward force only. There is no backward force.
			if (TNetInput.KEY_UP && controller.myRigidbody.velocity.sqrMagnitude < _currentMaxSQRVelocity) {
				controller.myRigidbody.AddRelativeForce(Vector3.forward * _currentForwardForce);
			}
		}
	}
}
