/*
 * Zooms the camera once per entry. Enter starts a timer of ZoomDuration. DoUpdate eases the
 * camera's local position toward the offset chosen by the scroll sign. The timer's stop callback
 * switches back to idle, and this state's Exit then resets the sign and detaches the callback.
 */
using PELMEVEL.Common;
using UnityEngine;

namespace PELMEVEL.Game
{
    public class CameraZoomingState : CameraState
    {
        private bool _isInitialized = false;

        private Timer _timer;

        private bool _hasPassedExit = false;

        public CameraZoomingState(CameraController camController) : base(camController)
        {

        }

        public override void Enter()
        {
            base.Enter();

            if (!_isInitialized)
            {
                _isInitialized = true;

                _timer = new Timer(camController.ZoomDuration, true);
            }

            // Each entry builds a new timer, so every zoom runs for the full ZoomDuration.
            _timer = new Timer(camController.ZoomDuration, true);
            _timer.Start();
            _timer.OnStopCallback += OnZoomEnded;

            _hasPassedExit = false;
        }

        public override void DoUpdate(float deltaTime)
        {
            base.DoUpdate(deltaTime);

            // The timer ticks before the flag check because its stop callback can change state and
            // run Exit within this call; the flag then keeps this frame from moving the camera
            // after the state has been left.
            _timer.Update();

            if (_hasPassedExit)
            {
                return;
            }

            Vector3 l_targetZoomPos = camController.PreviousScrollValue > 0f ? camController.MinOffset.localPosition : camController.MaxOffset.localPosition;
            if (!camController.transform.localPosition.Equality(l_targetZoomPos, camController.ZoomFidelityEquality))
            {
                // Lerp from the current position with t = Progress, so each frame's step grows as
                // the timer runs, and at Progress 1 the camera lands exactly on the target.
                camController.transform.localPosition = Vector3.Lerp(
                    camController.transform.localPosition,
                    l_targetZoomPos,
                    _timer.Progress);
            }
        }

        public override void Exit()
        {
            base.Exit();

            camController.ResetScrollValue();

            _timer.OnStopCallback -= OnZoomEnded;

            _hasPassedExit = true;
        }

        public override void Dispose()
        {
            base.Dispose();

            _timer = null;
        }

        private void OnZoomEnded()
        {
            // Idle state
            camController.ChangeState((int) CameraController.State.Idle);
        }
    }
}
