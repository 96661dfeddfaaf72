/*
 * Main menu that starts the main music event when it wakes and turns its buttons into game mode
 * requests.
 */
using PELMEVEL.Common.UI;
using UnityEngine;
using PELMEVEL.Common;
using PELMEVEL.Common.Sound;

namespace PELMEVEL.Game
{
    public class MainMenuMenu : Menu
    {
        #region Unity Methods
        protected override void Awake()
        {
            base.Awake();
            SoundManager.Instance.GetEvent(SndEventType.Main_Music).StartEvent(false);
        }
        #endregion

        #region Public Methods
        public void StartPlay()
        {
            // The request goes through GameModeSM.ChangeState, which enters the new mode only
            // after the current mode's scenes have unloaded.
            GameManager.Instance.RequestGameMode((int)GameModeIndex.SpaceAshtray);
            SoundManager.Instance.GetEvent(SndEventType.Main_Music).SetParameter(SndParameterType.MusicProgressionLabel, 1f);
        }

        public void QuitGame()
        {
            GameManager.Instance.RequestGameMode((int)GameModeIndex.Quit);
        }
        #endregion
    }
}
