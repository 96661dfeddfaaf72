/*
 * One step of an ASequencer's flow, attached as a component. The sequencer hands itself over
 * through Initialize, then calls Enter, DoUpdate every frame, and Exit as it moves between
 * sequences. Subscribers to OnEnter and OnExit are notified once, at the next Enter or Exit, and
 * the list is then emptied.
 */
using System;
using UnityEngine;

namespace PELMEVEL.Common
{
    [Serializable]
    public class ASequence : MonoBehaviour, AState, IDisposable
    {
        private ASequencer _sequencer;
        private bool disposedValue;

        #region Callbacks
        public delegate void NotifyEnter();
        public event NotifyEnter OnEnter
        {
            // Removing the handler before adding it keeps it from being subscribed twice, so it
            // runs at most once per notification.
            add
            {
                _notifyEnter -= value;
                _notifyEnter += value;
            }
            remove { _notifyEnter -= value; }
        }
        private NotifyEnter _notifyEnter;

        public delegate void NotifyExit();
        public event NotifyExit OnExit
        {
            add
            {
                _notifyExit -= value;
                _notifyExit += value;
            }
            remove { _notifyExit -= value; }
        }
        private NotifyExit _notifyExit;
        #endregion

        #region Properties
        public ASequencer Sequencer => _sequencer;
        #endregion

        #region Unity Methods
        protected virtual void Awake() { }

        protected virtual void OnEnable() { }

        protected virtual void Start() { }

        protected virtual void Update() { }

        protected virtual void LateUpdate() { }

        protected virtual void OnDisable() { }

        protected virtual void OnDestroy() { }
        #endregion

        #region Methods
        public virtual void Initialize(ASequencer sequencer)
        {
            _sequencer = sequencer;
        }

        public virtual void Enter()
        {
            _notifyEnter?.Invoke();
            // Clearing after the call makes subscriptions one-shot, so a handler must subscribe
            // again to hear the next Enter.
            _notifyEnter = null;
        }

        public virtual void Exit()
        {
            _notifyExit?.Invoke();
            _notifyExit = null;
        }

        public virtual void DoUpdate(float deltaTime) { }
        #endregion

        #region IDisposable Interface
        /// <summary>
        /// This only sets disposedValue, so repeated calls do nothing further.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
