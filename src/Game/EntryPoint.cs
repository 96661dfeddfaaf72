/*
 * On Awake, loads the persistent managers scene named in its own settings asset, which must be
 * assigned in the inspector.
 */
using PELMEVEL.Common;
using PELMEVEL.Common.Database;
using UnityEngine;

namespace PELMEVEL.Game
{
    public class EntryPoint : MonoBehaviour
    {
        [SerializeField] private GameSettingsDatabase _gameSettingsDB;

        private void Awake()
        {
            SceneManagerHelper.LoadScene(_gameSettingsDB.Scenes.persistantManagers);
        }
    }
}
