/*
 * State machine for game modes that waits for the current mode's scenes to unload before entering
 * the next mode. ChangeState records the target and calls Exit. If the mode has scene
 * dependencies, it counts sceneUnloaded events down to zero before entering the target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PELMEVEL.Common
{
    public sealed class GameModeSM : StateMachine
    {
        private int _nextStateIndex = -1;
        private int _sceneUnloadedCount = 0;

        #region Public Methods
        /// <summary>
        /// Enters currentState directly, so it must already be set; GameManager calls this right
        /// after Initialize.
        /// </summary>
        public void RequestDefaultState()
        {
            currentState.Enter();
        }

        public override void ChangeState(int stateIndex)
        {
            if(currentState != null)
            {
                _nextStateIndex = stateIndex;

                // A mode still waiting for its scenes to unload is not exited again; the newest
                // request is entered once they are gone.
                if(_sceneUnloadedCount > 0)
                {
                    return;
                }

                // The cast requires the current state to be an AGameMode.
                _sceneUnloadedCount = (currentState as AGameMode).ScenesDependencies.Count;
                currentState.Exit();

                if(_sceneUnloadedCount != 0)
                { 
                    // WAIT FOR MODE TO UNLOAD ALL SCENES
                    SceneManager.sceneUnloaded += OnSceneUnloaded;
                }
                else
                {
                    currentState = null;
                    EnterNextState();
                }
            }
        }
        #endregion
        
        #region Methods
        private void OnSceneUnloaded(Scene scene)
        {
            // Each unload lowers the count, whichever scene it is. With two dependencies, the
            // second unload reaches 0, unhooks this handler and enters the stored target.
            if(--_sceneUnloadedCount <= 0)
            {
                SceneManager.sceneUnloaded -= OnSceneUnloaded;
                currentState = null;
                EnterNextState();
            }
        }

        private void EnterNextState()
        {
            AState targetState = GetStateFromIndex(_nextStateIndex);
            
            // An unknown index leaves currentState null and keeps _nextStateIndex. A later
            // ChangeState then does nothing, since it needs a current state.
            if(targetState != null)
            {
                currentState = targetState;
                _nextStateIndex = -1;
                targetState.Enter();
            }
        }
        #endregion
    }
}
