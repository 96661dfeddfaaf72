/*
 * Settings asset holding the scene names that the entry point and the game modes pass to
 * SceneManagerHelper.
 */
using PELMEVEL.Common.Database;
using UnityEngine;

namespace PELMEVEL.Game
{
    [CreateAssetMenu(menuName = "Valnenix/Database/GameSettings")]
    public class GameSettingsDatabase : ADatabase
    {
        // --- Nested classes ---
        [System.Serializable]
        public class ScenesDB
        {
            /// <summary>
            /// Unity does not serialize readonly fields, so these names come only from the
            /// initializers and cannot be edited on the asset.
            /// </summary>
            public readonly string entryPoint = "EntryPoint";
            public readonly string persistantManagers = "PersistantManagers";
            public readonly string mainMenu = "MainMenu";

            public readonly string defaultGame = "DefaultGame";
            public readonly string graphics = "Graphics";
            public readonly string miniGameMemory = "MiniGameMemory";
            public readonly string miniGamePuzzle = "MiniGamePuzzle";
            public readonly string miniGameShadow = "MiniGameShadow";
        }

        // --- Attributes ---
        public ScenesDB Scenes => _scenes;

        /// <summary>
        /// This field is not serialized either, so every instance builds its own ScenesDB with the
        /// default names.
        /// </summary>
        private ScenesDB _scenes = new ScenesDB();
    }
}
