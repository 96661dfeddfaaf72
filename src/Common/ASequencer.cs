/*
 * Runs a list of ASequence components one at a time. Awake initializes each sequence with this
 * sequencer, makes the first one current and registers with the current game mode. Update passes
 * deltaTime to the current sequence while enabled. GoToSequence exits the current sequence and
 * enters the first one of the requested type.
 */
using System;
using System.Collections.Generic;
using PELMEVEL.Common.UI;
using UnityEngine;

namespace PELMEVEL.Common
{
    public class ASequencer : MonoBehaviour, IDisposable
    {
        [SerializeField]
        protected GameUIManager gameUIManager;
        [SerializeField]
        private List<ASequence> _sequences;
        
        private ASequence _currentSequence;
        private bool _enabled;
        private bool disposedValue;

        #region Properties
        public bool Enabled { 
            get { return _enabled; }
            set { _enabled = value; }
        }

        public GameUIManager GameUIManager { get { return gameUIManager; } }
        #endregion

        #region Unity Methods
        protected virtual void Awake()
        {
            // _sequences must be assigned and hold at least one entry, because _sequences[0]
            // throws on an empty list. The first sequence becomes current without its Enter being
            // called.
            _sequences.ForEach((sequence) => sequence.Initialize(this));
            _currentSequence = _sequences[0];
            RegisterToGameMode();
        }

        protected virtual void Start() { }

        protected virtual void OnEnable() 
        {
            // _enabled follows the component's enabled state, but the Enabled setter can override
            // it until the next enable or disable.
            _enabled = true;
        }

        protected virtual void OnDisable() 
        {
            _enabled = false;
        }

        protected virtual void Update()
        {
            if(_currentSequence != null && Enabled)
            {
                _currentSequence.DoUpdate(Time.deltaTime);
            }
        }
        #endregion

        #region Public Methods
        public void GoToSequence<T>() where T : ASequence
        {
            if(_currentSequence != null)
            {
                _currentSequence.Exit();
            }

            // Find returns the first entry assignable to T, so a subclass of T also matches. If
            // there is none, seq is null and the Enter call throws after the previous sequence has
            // already exited.
            ASequence seq = _sequences.Find((sequence) => sequence is T);

            _currentSequence = seq;

            seq.Enter();
        }
        #endregion

        #region Private Methods
        private void RegisterToGameMode()
        {
            // GameManager.Instance must exist and have a current game mode when this Awake runs.
            GameManager.Instance.CurrentGameMode.SetSequencer(this);
        }
        #endregion

        #region IDisposable Interface

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// Release Unmanaged Resource and managed resource.
        /// </summary>
        public void Dispose()
        {
            // Do not modify this code. Put cleanup code in 'Dispose(bool disposing)' method.
            Dispose(true);
        }
        #endregion
    }
}
