using PELMEVEL.Common;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PELMEVEL.Game
{
    public class MainMenuGameMode : AGameMode
    {
        // Define here what scenes have to be loaded for this game mode
        private enum SceneDependencies
        {
            MainMenu
        }

        public MainMenuGameMode(MonoBehaviour monoObj) : base(monoObj)
        {
            AddSceneDepencencies((int) SceneDependencies.MainMenu, DatabaseBehaviour.Instance.GameSettingsDB.Scenes.mainMenu);
        }

        /// <summary>
        /// The listener is added before the load so that the load itself triggers it; the listener
        /// removes itself on the first loaded scene.
        /// </summary>
        public override void Enter()
        {
            SceneManagerHelper.AddListenerToSceneLoaded(OnSceneLoaded);

            LoadScene((int) SceneDependencies.MainMenu, LoadSceneMode.Additive);
        }

        public override void Exit()
        {
            // Dispose runs before UnloadScene here, the reverse of the in-game mode, so the unload
            // must not need what Dispose releases.
            Dispose();

            UnloadScene((int) SceneDependencies.MainMenu);
        }

        public override void DoUpdate(float deltaTime)
        {

        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
        {
            SceneManagerHelper.RemoveListenerToSceneLoaded(OnSceneLoaded);
        }
    }
}
