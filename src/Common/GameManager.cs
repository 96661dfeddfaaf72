/*
 * Singleton that owns the GameModeSM running the game modes. On Start it fills the machine with
 * the modes a subclass builds in ConstructGameMode, initializes it with GameModeIndex.Start and
 * enters that default mode. RequestGameMode later forwards mode changes to the machine by index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PELMEVEL.Common
{
    public abstract class GameManager : Singleton<GameManager>
        
    {
        #region Public Methods
        public AGameMode CurrentGameMode => _sm == null ? null : _sm.CurrentState as AGameMode;
        #endregion

        /// <summary>
        /// AState machine with all available game mode
        /// </summary>
        private GameModeSM _sm = new GameModeSM();

        #region Common Methods
        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();

            CheckDependencies();

            InitializeGameModes();

            //will call the default stated after all game mode as been added, after some basic checking.
            _sm.RequestDefaultState();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // After this, _sm is null, so CurrentGameMode returns null and TryGetGameModeAsState
            // returns false.
            _sm.Clear();
            _sm = null;
        }

        public void RequestGameMode(int requestedGameMode)
        {
            _sm.ChangeState(requestedGameMode);
        }

        public bool TryGetGameModeAsState(int gameMode, out AGameMode outGameMode)
        {
            AState tmp = null;
            // When there is no machine or no entry for gameMode, tmp stays null. An entry that is
            // not an AGameMode also gives false.
            _sm?.States.TryGetValue(gameMode, out tmp);
            outGameMode = tmp as AGameMode;

            return outGameMode != null;
        }
        #endregion

        #region Private Methods
        private void CheckDependencies()
        {
        }

        private void InitializeGameModes()
        {
            _sm.AddStates(ConstructGameMode());
            _sm.Initialize((int)GameModeIndex.Start, false);
        }

        protected abstract Dictionary<int, AState> ConstructGameMode();
        #endregion
    }
}
