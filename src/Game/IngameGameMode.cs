/*
 * In-game mode. The constructor registers the five gameplay scenes as dependencies under the enum
 * keys. Enter loads each of them additively by name, and Exit unloads the same five and then
 * disposes the mode. Every scene name is read from the settings asset held by DatabaseBehaviour,
 * so that instance must be reachable when the mode is constructed, entered or exited.
 */
using PELMEVEL.Common;
using UnityEngine;

namespace PELMEVEL.Game
{
    public class IngameGameMode : AGameMode
    {
        // Define here what scenes have to be loaded for this game mode
        private enum SceneDependencies
        {
            /// <summary>
            /// Enum values 0 to 4 are the dependency keys; adding a scene means adding an entry
            /// here plus a matching line in the constructor, Enter and Exit.
            /// </summary>
            DefaultGame,
            Graphics,
            MiniGameMemory,
            MiniGamePuzzle,
            MiniGameShadow
        }

        public IngameGameMode(MonoBehaviour monoObj) : base(monoObj)
        {
            AddSceneDepencencies((int) SceneDependencies.DefaultGame, DatabaseBehaviour.Instance.GameSettingsDB.Scenes.defaultGame);
            AddSceneDepencencies((int) SceneDependencies.Graphics, DatabaseBehaviour.Instance.GameSettingsDB.Scenes.graphics);
            AddSceneDepencencies((int) SceneDependencies.MiniGameMemory, DatabaseBehaviour.Instance.GameSettingsDB.Scenes.miniGameMemory);
            AddSceneDepencencies((int) SceneDependencies.MiniGamePuzzle, DatabaseBehaviour.Instance.GameSettingsDB.Scenes.miniGamePuzzle);
            AddSceneDepencencies((int) SceneDependencies.MiniGameShadow, DatabaseBehaviour.Instance.GameSettingsDB.Scenes.miniGameShadow);
        }

        public override void DoUpdate(float deltaTime)
        {

        }

        public override void Enter()
        {
            // Scenes are loaded by name rather than through the registered keys, and Additive
            // leaves already loaded scenes in place.
            SceneManagerHelper.LoadScene(DatabaseBehaviour.Instance.GameSettingsDB.Scenes.defaultGame, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            SceneManagerHelper.LoadScene(DatabaseBehaviour.Instance.GameSettingsDB.Scenes.graphics, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            SceneManagerHelper.LoadScene(DatabaseBehaviour.Instance.GameSettingsDB.Scenes.miniGameMemory, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            SceneManagerHelper.LoadScene(DatabaseBehaviour.Instance.GameSettingsDB.Scenes.miniGamePuzzle, UnityEngine.SceneManagement.LoadSceneMode.Additive);
            SceneManagerHelper.LoadScene(DatabaseBehaviour.Instance.GameSettingsDB.Scenes.miniGameShadow, UnityEngine.SceneManagement.LoadSceneMode.Additive);
        }

        public override void Exit()
        {
            SceneManagerHelper.UnloadScene(DatabaseBehaviour.Instance.GameSettingsDB.Scenes.defaultGame);
            SceneManagerHelper.UnloadScene(DatabaseBehaviour.Instance.GameSettingsDB.Scenes.graphics);
            SceneManagerHelper.UnloadScene(DatabaseBehaviour.Instance.GameSettingsDB.Scenes.miniGameMemory);
            SceneManagerHelper.UnloadScene(DatabaseBehaviour.Instance.GameSettingsDB.Scenes.miniGamePuzzle);
            SceneManagerHelper.UnloadScene(DatabaseBehaviour.Instance.GameSettingsDB.Scenes.miniGameShadow);

            // Dispose runs only after all five unloads have been requested.
            Dispose();
        }
    }
}
