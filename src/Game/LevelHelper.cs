/*
 * Static steps shared by the minigames: swapping a trash locator for its clean counterpart, and
 * applying everything that follows a minigame win.
 */
using PELMEVEL.Common;
using PELMEVEL.Common.Sound;
using PELMEVEL.Game.Utils;
using UnityEngine;

namespace PELMEVEL.Game
{
    public static class LevelHelper
    {
        #region Public Methods
        public static void SwitchLocatorToClean(Locator trashLocator, Locator cleanLocator)
        {
            trashLocator.gameObject.SetActive(false);
            cleanLocator.gameObject.SetActive(true);
        }

        public static void DoMinigameWinCondition(Locator.Type locatorType, Interactable interactable)
        {  
            // The locator for locatorType must carry a MaterialSwitcherController.
            MaterialSwitcherController mat = LevelBehaviour.Instance.GetLocator(locatorType).GetComponent<MaterialSwitcherController>();
            mat.Switch();

            LevelBehaviour.Instance.UnlockNextMinigame(locatorType);
                
            interactable.CloseInteraction();

            EventInstanceWrapper eventInstanceWrapper = SoundManager.Instance.GetEvent(SndEventType.Main_Music);

            // Pre-increment: the counter starts at 1, so the first win sends 2 to the music
            // parameter and the second sends 3.
            eventInstanceWrapper.SetParameter(SndParameterType.MusicProgressionLabel, ++_mainMusicStageProgressionIndex);
            eventInstanceWrapper.GetParameter(SndParameterType.MusicProgressionLabel);

            // Winning the Living minigame ends the game: the walk animation stops and the end
            // overlay fades in.
            if(locatorType == Locator.Type.Living)
            {
                LevelBehaviour.Instance.Player.CloseAnimation();
                LevelBehaviour.Instance.FadeEndGameImage();
            }
        }
        #endregion

        public static int _mainMusicStageProgressionIndex = 1;
        public static float _mainMusicMemoryBuiltProgressionIndex = 1f;
    }
}
