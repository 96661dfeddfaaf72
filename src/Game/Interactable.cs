/*
 * Hands the camera to a scene object for a minigame and back again. StartInteraction disables the
 * camera controller and the player, saves the camera's world pose and starts a timer. During that
 * timer, Update eases the camera onto the Offset transform. When the timer stops, the minigame for
 * the configured Place is activated. CloseInteraction starts a second timer that eases the camera
 * back to the saved pose, then re-enables the controller and the player and calls
 * SwitchLocatorToClean with the place's trash and clean locators.
 */
using PELMEVEL.Common;
using Memory;
using UnityEngine;

namespace PELMEVEL.Game
{
    public class Interactable : MonoBehaviour
    {
        public enum Place
        {
            Kitchen = 0,
            Bedroom,
            Living,
        }

        private enum State
        {
            Begin,
            End
        }

        [SerializeField] private Transform _offset;
        [SerializeField] private float _cameraLerpDuration = 1f;

        [SerializeField] private CameraController _camController;

        [SerializeField] private Place _place;

        private Timer _timer = new Timer();

        private Vector3 _previousCameraPosition = Vector3.zero;
        private Quaternion _previousCameraRotation = Quaternion.identity;

        /// <summary>
        /// Begin means Update targets Offset; End means it targets the saved pose.
        /// </summary>
        private State _currentState;

        public Transform Offset => _offset;

        public void StartInteraction(CameraController camController)
        {
            // A disabled component ignores clicks, so disabling this script takes the object out
            // of play.
            if (!enabled)
            {
                return;
            }

            _currentState = State.Begin;

            // Disable the CamControlle
            camController.enabled = false;

            _camController = camController;
            // The same timer object is reused for the way in; BeginInteractionTimerStop detaches
            // its callback, so the callback fires once per interaction.
            _timer.Set(_cameraLerpDuration, true);
            _timer.Start();
            _timer.OnStopCallback += BeginInteractionTimerStop;

            // Disable player 
            LevelBehaviour.Instance.Player.Enable(false);

            // Captured in the same call that starts the timer, before any Update can move the
            // camera, so End returns to the pose the camera had at the click.
            _previousCameraPosition = _camController.transform.position;
            _previousCameraRotation = _camController.transform.rotation;
        }

        public void CloseInteraction()
        {
            _currentState = State.End;

            // A fresh timer is used for the way back, so only EndInteractionTimerStop is attached
            // to it.
            _timer = new Timer(_cameraLerpDuration, true);
            _timer.OnStopCallback += EndInteractionTimerStop;
            _timer.Start();
        }

        public void Update()
        {
            // Runs only while a timer is active, so the camera is left alone while the minigame is
            // shown.
            if (_timer.IsRunning)
            {
                _timer.Update();

                Vector3 l_targetPos = _offset.position;
                Quaternion l_targetRot = _offset.rotation;

                if (_currentState == State.End)
                {
                    l_targetPos = _previousCameraPosition;
                    l_targetRot = _previousCameraRotation;
                }

                // Lerp and Slerp start from the current pose with t = Progress, so the camera
                // closes in faster as t rises and sits exactly on the target once Progress reaches
                // 1.
                _camController.transform.position = Vector3.Lerp(
                    _camController.transform.position,
                    l_targetPos,
                    _timer.Progress);

                _camController.transform.rotation = Quaternion.Slerp(
                    _camController.transform.rotation,
                    l_targetRot,
                    _timer.Progress);
            }
        }

        private void BeginInteractionTimerStop()
        {
            _timer.OnStopCallback -= BeginInteractionTimerStop;

            // Active the minigame
            ActivateMinigame();
        }

        private void ActivateMinigame()
        {
            switch (_place)
            {
                case Place.Kitchen:

                    // The memory minigame receives this object so that its end button can call
                    // CloseInteraction; activating the minigame deals a new round through its
                    // OnEnable.
                    MEM_Handler l_memGame = LevelBehaviour.Instance.MemoryHandler;
                    l_memGame.Interactable = this;
                    l_memGame.gameObject.SetActive(true);
                    break;
                case Place.Bedroom:
                    ShadowMiniGame l_puzzzleGame = LevelBehaviour.Instance.ShadowMiniGame;
                    l_puzzzleGame.Interactable = this;
                    l_puzzzleGame.gameObject.SetActive(true);
                    break;
                case Place.Living:
                    // Living has no minigame: the room switches to clean and the win condition
                    // runs straight away.
                    SwitchLocator();
                    LevelHelper.DoMinigameWinCondition(Locator.Type.Living, this);
                    LevelBehaviour.Instance.FadeEndGameImage();
                    break;
            }
        }

        private void EndInteractionTimerStop()
        {
            _timer.OnStopCallback -= EndInteractionTimerStop;

            // Active the CamConroller
            _camController.enabled = true;

            // Active player 
            LevelBehaviour.Instance.Player.Enable(true);

            // The room switches to its clean locator only once the camera is back and control has
            // returned.
            SwitchLocator();
        }

        private void SwitchLocator()
        {
            switch (_place)
            {
                case Place.Kitchen:
                    LevelHelper.SwitchLocatorToClean(
                        LevelBehaviour.Instance.GetLocator(Locator.Type.TrashKitchen),
                        LevelBehaviour.Instance.GetLocator(Locator.Type.CleanKitchen));
                    break;
                case Place.Bedroom:
                    LevelHelper.SwitchLocatorToClean(
                        LevelBehaviour.Instance.GetLocator(Locator.Type.TrashBedroom),
                        LevelBehaviour.Instance.GetLocator(Locator.Type.CleanBedroom));
                    break;
                case Place.Living:
                    LevelHelper.SwitchLocatorToClean(
                        LevelBehaviour.Instance.GetLocator(Locator.Type.TrashLiving),
                        LevelBehaviour.Instance.GetLocator(Locator.Type.CleanLiving));
                    break;
            }
        }
    }
}
