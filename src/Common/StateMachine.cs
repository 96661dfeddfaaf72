using System.Collections.Generic;

namespace PELMEVEL.Common
{
    /// <summary>
    /// States keyed by index; one is current at a time.
    /// </summary>
    public class StateMachine
    {
        protected AState currentState;

        private Dictionary<int, AState> _states = new Dictionary<int, AState>();

        #region Properties
        public AState CurrentState => currentState;
        public Dictionary<int, AState> States => _states;
        #endregion

        #region Public Methods
        public void AddStates(Dictionary<int, AState> states)
        {
            foreach (KeyValuePair<int, AState> state in states)
            {
                _states[state.Key] = state.Value;
            }
        }

        /// <summary>
        /// Makes the state current, and enters it only when asked.
        /// </summary>
        public void Initialize(int stateIndex, bool enterState)
        {
            currentState = GetStateFromIndex(stateIndex);

            if (enterState)
            {
                currentState?.Enter();
            }
        }

        /// <summary>
        /// Exits the current state and enters the new one; an unknown index leaves none current.
        /// </summary>
        public virtual void ChangeState(int stateIndex)
        {
            currentState?.Exit();
            currentState = GetStateFromIndex(stateIndex);
            currentState?.Enter();
        }

        public void UpdateState(float deltaTime)
        {
            currentState?.DoUpdate(deltaTime);
        }

        public void Clear()
        {
            _states.Clear();
            currentState = null;
        }
        #endregion

        #region Methods
        protected AState GetStateFromIndex(int stateIndex)
        {
            _states.TryGetValue(stateIndex, out AState state);
            return state;
        }
        #endregion
    }
}
