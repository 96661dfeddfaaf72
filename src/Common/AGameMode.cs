/*
 * Base class for game modes that GameModeSM runs as states. Each subclass supplies Enter, Exit and
 * DoUpdate, records the scenes it depends on by collection index, and loads or unloads them by
 * that index through SceneManagerHelper. GameModeSM uses the number of recorded dependencies after
 * Exit: it waits for that many scene unloads before it enters the next mode. An ASequencer
 * registers itself through SetSequencer when it wakes. Two modes compare equal exactly when their
 * runtime types match.
 */
using PELMEVEL.Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PELMEVEL.Common
{
    public abstract class AGameMode : AState, IDisposable, IComparable<AGameMode>, IEquatable<AGameMode>
    {
        /// <summary>
        /// Called when entering mode
        /// </summary>
        public abstract void Enter();
        /// <summary>
        /// Called when exiting mode
        /// </summary>
        public abstract void Exit();
        /// <summary>
        /// Called when doing update
        /// </summary>
        /// <param name="deltaTime">The delta time</param>
        public abstract void DoUpdate(float deltaTime);

        #region Private Members
        private ASequencer _sequencer;
        #endregion

        /// <summary>
        /// Scenes necessary for this game mode
        /// </summary>
        private Dictionary<int, string> _scenesDependencies = new Dictionary<int, string>();

        #region Properties
        public Dictionary<int, string> ScenesDependencies { get { return _scenesDependencies; } }
        protected ASequencer Sequencer { get => _sequencer; }
        #endregion

        #region Constructors
        public AGameMode(MonoBehaviour monoObj) { }
        #endregion

        #region Methods
        public void SetSequencer(ASequencer sequencer)
        {
            _sequencer = sequencer;
        }

        protected void AddSceneDepencencies(int collectionIndex, string sceneName)
        {
            // The indexer assignment replaces the earlier scene name when a collection index is
            // repeated, instead of throwing.
            _scenesDependencies[collectionIndex] = sceneName;
        }

        protected void AddSceneDepencencies(List<int> collectionIndex, List<string> sceneNames)
        {
            // The two lists are paired by position up to sceneNames.Count, so collectionIndex
            // needs at least that many entries or indexing it throws.
            for(int i = 0, count = sceneNames.Count; i < count; i++)
            {
                AddSceneDepencencies(collectionIndex[i], sceneNames[i]);
            }
        }

        protected void LoadScene(int sceneCollectionIndex, LoadSceneMode loadSceneMode = LoadSceneMode.Additive)
        {
            // An index that was never added through AddSceneDepencencies makes the dictionary
            // lookup throw KeyNotFoundException.
            SceneManagerHelper.LoadScene(_scenesDependencies[sceneCollectionIndex], loadSceneMode);
        }

        protected void UnloadScene(int sceneCollectionIndex)
        {
            SceneManagerHelper.UnloadScene(_scenesDependencies[sceneCollectionIndex]);
        }
        #endregion

        #region IDisposable Interface Methods
        /// <summary>
        /// Cleanup when finished with the mode.
        /// </summary>
        public virtual void Dispose()
        {
        }
        #endregion

        #region IComparable Interface Methods
        /// <summary>
        /// Returns 0 only for a non-null mode of the same runtime type and 1 otherwise, so any two
        /// instances of one subclass count as the same mode.
        /// </summary>
        public int CompareTo(AGameMode other)
        {
            if(other == null || GetType() != other.GetType())
            {
                return 1;
            }

            return 0;
        }
        #endregion

        #region IEquatable Interface Methods
        public bool Equals(AGameMode other)
        {
            return CompareTo(other) == 0;
        }
        #endregion
    }
}
