/*
 * Exposes the game settings asset through a typed singleton accessor layered over the shared
 * database behaviour base.
 */
using PELMEVEL.Common;

namespace PELMEVEL.Game
{
    public class DatabaseBehaviour : BaseDatabaseBehaviour
    {
        [UnityEngine.SerializeField] private GameSettingsDatabase _gameSettingsDB;

        public static new DatabaseBehaviour Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = CheckForMultipleInstances();
                }

                // The 'as' cast yields null if the stored instance is some other
                // BaseDatabaseBehaviour subtype.
                return _instance as DatabaseBehaviour;
            }
        }

        public GameSettingsDatabase GameSettingsDB
        {
            get => _gameSettingsDB;
            set => _gameSettingsDB = value;
        }
    }
}
