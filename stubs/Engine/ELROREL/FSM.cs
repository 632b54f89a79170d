// Replaces the maker's framework (ELROREL): finite state machine with a global state and per-state transition maps.
using System.Collections.Generic;

namespace ELROREL.Core.Tool
{
    /// <summary>
    /// A message a state machine can hand to its states.
    /// </summary>
    public class FSMMessage
    {
    }

    /// <summary>
    /// One state: its id, the transitions that leave it, and what it does on Enter, each Execute and Exit.
    /// </summary>
    public abstract class FSMState<TTransition, TStateID>
    {
        /// <summary>
        /// Set by the concrete state in its constructor.
        /// </summary>
        protected TStateID id;

        private readonly Dictionary<TTransition, TStateID> _transitions = new Dictionary<TTransition, TStateID>();

        /// <summary>
        /// The state's id.
        /// </summary>
        public TStateID ID
        {
            get { return id; }
        }

        /// <summary>
        /// Maps a transition to the state it leads to; a later call for the same transition replaces it.
        /// </summary>
        public void AddTransition(TTransition transition, TStateID stateID)
        {
            _transitions[transition] = stateID;
        }

        /// <summary>
        /// The state a transition leads to, if this state maps it.
        /// </summary>
        internal bool TryGetOutputState(TTransition transition, out TStateID stateID)
        {
            return _transitions.TryGetValue(transition, out stateID);
        }

        public abstract void Enter();

        public abstract void Execute(float deltaTime);

        public abstract void Exit();

        public abstract bool MessageHandler(FSMMessage message);
    }

    /// <summary>
    /// Runs a global state and a current state each Update; transitions follow the current state's map.
    /// </summary>
    public class FSMSystem<TState, TTransition, TStateID> where TState : FSMState<TTransition, TStateID>
    {
        /// <summary>
        /// The running state. Setting it directly does not run Enter.
        /// </summary>
        public TState currentState;

        /// <summary>
        /// Runs every Update before the current state; may be null.
        /// </summary>
        public TState globalState;

        private readonly Dictionary<TStateID, TState> _states = new Dictionary<TStateID, TState>();

        /// <summary>
        /// Adds a state, found later by its ID.
        /// </summary>
        public void AddState(TState state)
        {
            _states[state.ID] = state;
        }

        /// <summary>
        /// Runs the global state, then the current one.
        /// </summary>
        public void Update(float deltaTime)
        {
            if (globalState != null)
            {
                globalState.Execute(deltaTime);
            }
            if (currentState != null)
            {
                currentState.Execute(deltaTime);
            }
        }

        /// <summary>
        /// Follows the current state's transition; a transition it does not map is ignored.
        /// </summary>
        public void PerformTransition(TTransition transition)
        {
            TStateID stateID;
            if (currentState != null && currentState.TryGetOutputState(transition, out stateID))
            {
                ChangeCurrentState(stateID);
            }
        }

        /// <summary>
        /// Exits the current state and enters the state with the given ID (the same state runs Exit then Enter).
        /// An ID that was never added is ignored.
        /// </summary>
        public void ChangeCurrentState(TStateID stateID)
        {
            TState state;
            if (!_states.TryGetValue(stateID, out state))
            {
                return;
            }
            if (currentState != null)
            {
                currentState.Exit();
            }
            currentState = state;
            currentState.Enter();
        }
    }
}
