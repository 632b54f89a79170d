using Assets.Game.Scripts.GameLogicSystem.MissileState;
using Assets.Game.Scripts.GameMode;
using Assets.Game.Scripts.PlayerLocal;
using UnityEngine;
using ELROREL.Core.Tool;

namespace Assets.Game.Scripts.GameLogicSystem
{
    /// <summary>
    /// A missile of the MissileSystem's pool: Appear shows it at its start point facing its target
    /// and shows the attack route for a while (ReadyState); then it flies forward (FlyState) until
    /// it reaches the ground, a player or the boundary, where it explodes, and goes back to the
    /// pool. It runs only while the game isn't paused.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    [AddComponentMenu("Game/GameLogicSystem/Missile")]
    public class Missile : ExtensionMonoBehaviour
    {
        /// <summary>
        /// The system that owns the pool; set when the system creates the missile.
        /// </summary>
        [HideInInspector]
        public MissileSystem missileSystem;

        public float readyMinTime;
        public float readyMaxTime;
        public GameObject gam_AttackRoute;

        public float flySpeed;
        public float flyMaxTime;

        /// <summary>
        /// The explosion left where the missile hits; it pushes nearby bodies (a BombEffect).
        /// </summary>
        public GameObject prefab_Explosion;

        private FSMSystem<MissileStateBase, TransitionID, StateID> _fsmSystem;

        protected void Awake()
        {
            _fsmSystem = new FSMSystem<MissileStateBase, TransitionID, StateID>();

            ReadyState readyState = new ReadyState(this);
            readyState.AddTransition(TransitionID.ReadyComplete, StateID.Fly);

            _fsmSystem.AddState(readyState);
            _fsmSystem.AddState(new FlyState(this));
        }

        protected void Update()
        {
            if (BaseGameMode.IsPause())
            {
                return;
            }
            _fsmSystem.Update(Time.deltaTime);
        }

        protected void OnTriggerEnter(Collider col)
        {
            checkHit(col);
        }

        protected void OnTriggerStay(Collider col)
        {
            // A missile that starts flying while already touching something explodes on the
            // next step too.
            checkHit(col);
        }

        public StateID GetCurrentStateID()
        {
            return _fsmSystem.currentState != null ? _fsmSystem.currentState.ID : StateID.NullState;
        }

        public void PerformTransition(TransitionID tid)
        {
            _fsmSystem.PerformTransition(tid);
        }

        /// <summary>
        /// Shows the missile at position facing along rotation and starts its ready wait.
        /// </summary>
        public void Appear(Vector3 position, Quaternion rotation)
        {
            myTransform.position = position;
            myTransform.rotation = rotation;
            myGameObject.SetActive(true);
            _fsmSystem.ChangeCurrentState(StateID.Ready);
        }

        /// <summary>
        /// Leaves the current state, hides the missile and hands it back to the pool.
        /// </summary>
        public void Disappear()
        {
            if (_fsmSystem.currentState != null)
            {
                _fsmSystem.currentState.Exit();
                _fsmSystem.currentState = null;
            }
            myGameObject.SetActive(false);
            missileSystem.ReturnMissile(this);
        }

        /// <summary>
        /// Leaves the explosion where the missile is and puts the missile away.
        /// </summary>
        public void Explode()
        {
            Instantiate(prefab_Explosion, myTransform.position, Quaternion.identity);
            Disappear();
        }

        private void checkHit(Collider col)
        {
            // Only a flying missile explodes; while it waits at the start point it touches nothing.
            if (GetCurrentStateID() != StateID.Fly || BaseGameMode.IsPause())
            {
                return;
            }
            if (col.CompareTag("Ground") || col.CompareTag("Boundary") || Player.GetPlayerFromCollider(col) != null)
            {
                Explode();
            }
        }
    }
}
