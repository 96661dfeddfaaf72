/*
 * Shadow-alignment minigame. While active it swaps the level camera for its own camera, gives the
 * object a random facing, and lets the player rotate it by dragging with the left mouse button.
 * Once the object's forward matches the Z axis closely enough, Adjust eases it onto +Z or -Z over
 * a timer. End waits for a released right click to report the Bedroom win, and Last does nothing
 * further.
 */
using UnityEngine;
using PELMEVEL.Common;

namespace PELMEVEL.Game
{
    public class ShadowMiniGame : MonoBehaviour
    {
        private enum State
        {
            Interact,
            Adjust,
            End,
            Last
        }

        [SerializeField]
        private float _rotationSpeed = 1;
        [SerializeField]
        private float _finalInterpolationDuration = 1;
        [SerializeField]
        private Transform _offset;
        [SerializeField]
        private Camera _shadowCamera;
        [SerializeField]
        private Transform _rotatingObject;
        [SerializeField]
        private Vector3 _equalityFidelity;

        private Vector3 _previousMousePosition = Vector3.zero;
        private Vector3 _initialForward;
        private Quaternion _initialRotation;
        private bool _isValid;
        private State _currentState = State.Interact;
        private Timer _timer;
        private Interactable _interactable;

        public Interactable Interactable
        {
            get { return _interactable; }
            set { _interactable = value; }
        }

        #region Unity Methods
        private void Awake()
        {
            // Registering makes LevelBehaviour deactivate this object, so the enable logic runs
            // when the object is reactivated later.
            LevelBehaviour.Instance.SetShadowHandler(this);
            _timer = new Timer(_finalInterpolationDuration, true);
        }

        private void OnEnable()
        {
            LevelBehaviour.Instance.CamController.enabled = false;
            _shadowCamera.enabled = true;
            _initialForward = _rotatingObject.localRotation.eulerAngles;
            _initialRotation = _rotatingObject.localRotation;
            // Random.Range with ints excludes the upper bound, so each component is a whole number
            // from -5 to 4.
            _rotatingObject.transform.forward = new Vector3(Random.Range(-5,5), Random.Range(-5,5), Random.Range(-5,5));
        }
        
        private void OnDisable()
        {
            _shadowCamera.enabled = false;
            LevelBehaviour.Instance.CamController.enabled = true;
        }

        private void Update()
        {
            switch(_currentState)
            {
                case State.Interact:
                    if (InputManager.Instance.MouseLeftClick.held)
                    {
                        // Vertical mouse movement turns the object around the local X axis and
                        // horizontal movement turns it around Y, both negated and scaled by
                        // deltaTime and _rotationSpeed.
                        Vector3 rotationValue = new Vector3(-InputManager.Instance.MouseY.value, -InputManager.Instance.MouseX.value);
                        rotationValue *= Time.deltaTime * _rotationSpeed;
                        _rotatingObject.transform.Rotate(rotationValue);
                        CheckOrientation();
                    }
                    break;

                case State.Adjust:
                    _timer.Update();

                    Vector3 forward;
                    // The target is whichever Z direction the object already leans toward, so a
                    // back-facing match is also accepted.
                    if(_rotatingObject.transform.forward.z > 0)
                    {
                        forward = Vector3.forward;
                    }
                    else
                    {
                        forward = -Vector3.forward;
                    }

                    // The timer's Progress is the blend factor, so the forward equals the target
                    // exactly when Progress is 1.
                    _rotatingObject.transform.forward = Vector3.Lerp(_rotatingObject.transform.forward, forward, _timer.Progress);
                    if(_timer.Progress == 1)
                    {
                        _currentState = State.End;
                    }
                    break;

                case State.End:
                    // finalize the game
                    if(InputManager.Instance.MouseRightClick.released)
                    {
                        _shadowCamera.enabled = false;
                        LevelHelper.DoMinigameWinCondition(Locator.Type.Bedroom, this.Interactable);
                        // State.Last has no case in Update, so the minigame stays idle from here
                        // on, even after re-enabling, because _currentState is not reset.
                        _currentState = State.Last;
                    }
                    break;
            }
        }
        #endregion

        #region Methods
        private void CheckOrientation()
        {
            Debug.Log(_rotatingObject.forward.Abs().Equality(Vector3.forward, _equalityFidelity));
            // Abs makes negative components count, so facing -Z passes the same test as +Z.
            if(_rotatingObject.forward.Abs().Equality(Vector3.forward, _equalityFidelity))
            {
                _currentState = State.Adjust;
                _isValid = true;
                _timer.Start();
            }
        }
        #endregion
    }
}
