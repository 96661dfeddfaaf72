/*
 * Per-level singleton holding the player, the camera and an end-game overlay, plus the handlers
 * and locators that register with it when they wake. It keeps one locator per Locator.Type and
 * disables the trash bedroom and trash living interactions until other minigames are won.
 * FadeEndGameImage fades the overlay in and then quits on the next key press.
 */
using System.Collections;
using System.Collections.Generic;
using PELMEVEL.Common;
using UnityEngine;
using Memory;

namespace PELMEVEL.Game
{
    public class LevelBehaviour : Singleton<LevelBehaviour>
    {
        [SerializeField]
        private PlayerController _player;
        [SerializeField]
        private CameraController _camController;
        [SerializeField]
        private CanvasGroup _endGameImage;
        [SerializeField]
        private float _endGameFadeDuration = 5f;

        /// <summary>
        /// Keyed by locator type; only the first locator registered for a type is kept.
        /// </summary>
        private Dictionary<Locator.Type, Locator> _locators = new Dictionary<Locator.Type, Locator>();
        private MEM_Handler _memoryHandler;
        private ShadowMiniGame _shadowMiniGame;

        #region Properties
        public PlayerController Player
        {
            get { return _player; }
        }

        public CameraController CamController
        {
            get { return _camController; }
        }

        public MEM_Handler MemoryHandler
        {
            get { return _memoryHandler; }
        }

        public ShadowMiniGame ShadowMiniGame
        {
            get { return _shadowMiniGame; }
        }
        #endregion

        #region Public Methods
        public void SetMemoryHandler(MEM_Handler memHandler)
        {
            _memoryHandler = memHandler;
            // Handlers are deactivated as soon as they register, so their objects stay hidden
            // until something reactivates them.
            _memoryHandler.gameObject.SetActive(false);
        }

        public void SetShadowHandler(ShadowMiniGame shadowMiniGame)
        {
            _shadowMiniGame = shadowMiniGame;
            _shadowMiniGame.gameObject.SetActive(false);
        }

        public void SetLocator(Locator locator)
        {
            if(_locators.TryGetValue(locator.type, out Locator loc))
            {
                return;
            }

            _locators.Add(locator.type, locator);

            if(locator.type == Locator.Type.TrashBedroom || locator.type == Locator.Type.TrashLiving)
            {
                // Without the true argument only active children are searched, so the Interactable
                // must be on an active child or this line throws.
                locator.GetComponentInChildren<Interactable>().enabled = false;
            }
        }

        public Locator GetLocator(Locator.Type type)
        {
            // The null-conditional only guards a missing dictionary; an unregistered type makes
            // the indexer throw KeyNotFoundException.
            return _locators?[type];
        }

        public void UnlockNextMinigame(Locator.Type currentMiniGameFinished)
        {
            // Winning Bedroom unlocks the trash living interaction and winning Kitchen unlocks the
            // trash bedroom one; other types unlock nothing. Passing true finds the Interactable
            // even on an inactive child.
            switch(currentMiniGameFinished)
            {
                case Locator.Type.Bedroom:
                    GetLocator(Locator.Type.TrashLiving).GetComponentInChildren<Interactable>(true).enabled = true;
                    break;

                case Locator.Type.Kitchen:
                    GetLocator(Locator.Type.TrashBedroom).GetComponentInChildren<Interactable>(true).enabled = true;
                    break;
            }
        }

        public void FadeEndGameImage()
        {
            StartCoroutine(OnEndGameFade());
        }
        #endregion

        #region Private Methods
        private IEnumerator OnEndGameFade()
        {
            float elapsedTime = 0f;

            // Alpha climbs linearly from 0 to 1. With a 5 s duration and 0.02 s frames it reaches
            // 0.5 after 125 frames, and the last step is clamped to exactly 1. A duration of 0 or
            // less skips this loop.
            while(elapsedTime < _endGameFadeDuration)
            {
                elapsedTime += Time.deltaTime;

                if(elapsedTime > _endGameFadeDuration)
                {
                    elapsedTime = _endGameFadeDuration;
                }

                Debug.Log(" FEF WEFW" + elapsedTime / _endGameFadeDuration);

                _endGameImage.alpha = elapsedTime / _endGameFadeDuration;

                yield return null;
            }

            // Once the fade is done this waits forever for any key. Application.Quit has no effect
            // in the Editor.
            while(true)
            {
                if(Input.anyKeyDown)
                {
                    Application.Quit();
                }

                yield return null;
            }
        }
        #endregion
    }
}
