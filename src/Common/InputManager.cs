/*
 * Singleton that polls the mouse buttons, the number keys and three mouse axes once per frame. It
 * exposes the results as read-only KeyData and AxisData snapshots. Awake creates each snapshot
 * with its key code or axis name, and Update overwrites the flags or value through ref calls so
 * the stored structs change. PlayerController and ShadowMiniGame read these properties in their
 * own Update instead of querying Input themselves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace PELMEVEL.Common
{
    /// <summary>
    /// Unity adds a StandaloneInputModule to the GameObject if one is missing, and will not let it
    /// be removed while this component is present.
    /// </summary>
    [RequireComponent(typeof(StandaloneInputModule))]
    public class InputManager : Singleton<InputManager>
    {
        #region Members
        private KeyData _mouseLeftClick;
        private KeyData _mouseMiddleClick;
        private KeyData _mouseRightClick;

        private KeyData _shortcut1;
        private KeyData _shortcut2;
        private KeyData _shortcut3;
        private KeyData _shortcut4;
        private KeyData _shortcut5;
        private KeyData _shortcut6;
        private KeyData _shortcut7;
        private KeyData _shortcut8;
        private KeyData _shortcut9;
        private KeyData _shortcut0;

        private AxisData _mouseScrollWheel;
        private AxisData _mouseX;
        private AxisData _mouseY;
        #endregion

        #region Properties
		/// <summary>
		/// The getters return copies of the structs, so a reader sees the state from the last
		/// Update and cannot change the stored values.
		/// </summary>
		public KeyData MouseLeftClick { get { return _mouseLeftClick; } }
		public KeyData MouseMiddleClick { get { return _mouseMiddleClick; } }
		public KeyData MouseRightClick { get { return _mouseRightClick; } }

		public KeyData Shortcut1 { get { return _shortcut1; } }
		public KeyData Shortcut2 { get { return _shortcut2; } }
        public KeyData Shortcut3 { get { return _shortcut3; } }
        public KeyData Shortcut4 { get { return _shortcut4; } }
        public KeyData Shortcut5 { get { return _shortcut5; } }
        public KeyData Shortcut6 { get { return _shortcut6; } }
        public KeyData Shortcut7 { get { return _shortcut7; } }
        public KeyData Shortcut8 { get { return _shortcut8; } }
        public KeyData Shortcut9 { get { return _shortcut9; } }
        public KeyData Shortcut0 { get { return _shortcut0; } }

        public AxisData MouseScrollWheel { get { return _mouseScrollWheel; } }
        public AxisData MouseX { get { return _mouseX; } }
        public AxisData MouseY { get { return _mouseY; } }
        #endregion
        
        #region Common Methods
        protected override void Awake()
        {
            base.Awake();
            InitializeMouseData();
            InitializeKeyData();
        }

        /// <summary>
        /// Readers in other scripts' Update see this frame's values only if this Update runs first,
        /// which Unity's script execution order decides.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            UpdateKeyDataState(ref _mouseLeftClick);
            UpdateKeyDataState(ref _mouseMiddleClick);
            UpdateKeyDataState(ref _mouseRightClick);
            UpdateKeyDataState(ref _shortcut0);
            UpdateKeyDataState(ref _shortcut1);
            UpdateKeyDataState(ref _shortcut2);
            UpdateKeyDataState(ref _shortcut3);
            UpdateKeyDataState(ref _shortcut4);
            UpdateKeyDataState(ref _shortcut5);
            UpdateKeyDataState(ref _shortcut6);
            UpdateKeyDataState(ref _shortcut7);
            UpdateKeyDataState(ref _shortcut8);
            UpdateKeyDataState(ref _shortcut9);

            UpdateAxisDataState(ref _mouseScrollWheel);
            UpdateAxisDataState(ref _mouseX);
            UpdateAxisDataState(ref _mouseY);
        }

        /// <summary>
        /// Disabling stops Update, so every snapshot keeps its last values. A released flag set on
        /// that frame stays true until polling resumes.
        /// </summary>
        public void SetActive(bool isActive)
        {
            enabled = isActive;
        }
        #endregion

        #region Methods
        private void InitializeMouseData()
        {
            // In Unity, Mouse0 is the left button, Mouse1 the right button and Mouse2 the middle
            // button.
            _mouseLeftClick = new KeyData() { keyCode = KeyCode.Mouse0 };
            _mouseMiddleClick = new KeyData() { keyCode = KeyCode.Mouse2 };
            _mouseRightClick = new KeyData() { keyCode = KeyCode.Mouse1 };
        }

        private void InitializeKeyData()
        {
            _shortcut1 = new KeyData() { keyCode = KeyCode.Alpha1 };
            _shortcut2 = new KeyData() { keyCode = KeyCode.Alpha2 };
            _shortcut3 = new KeyData() { keyCode = KeyCode.Alpha3 };
            _shortcut4 = new KeyData() { keyCode = KeyCode.Alpha4 };
            _shortcut5 = new KeyData() { keyCode = KeyCode.Alpha5 };
            _shortcut6 = new KeyData() { keyCode = KeyCode.Alpha6 };
            _shortcut7 = new KeyData() { keyCode = KeyCode.Alpha7 };
            _shortcut8 = new KeyData() { keyCode = KeyCode.Alpha8 };
            _shortcut9 = new KeyData() { keyCode = KeyCode.Alpha9 };
            _shortcut0 = new KeyData() { keyCode = KeyCode.Alpha0 };

            // These names must match axes defined in Unity's Input Manager settings, or
            // Input.GetAxis throws an ArgumentException when they are polled.
            _mouseScrollWheel = new AxisData() { axisName = "Mouse ScrollWheel" };
            _mouseX = new AxisData() { axisName = "Mouse X" };
            _mouseY = new AxisData() { axisName = "Mouse Y" };
        }

        /// <summary>
        /// ref is needed for the writes to reach the field, as KeyData is a struct.
        /// </summary>
        private void UpdateKeyDataState(ref KeyData keyData)
        {
            // GetKeyDown and GetKeyUp are true only on the frame the key goes down or up, while
            // GetKey stays true on every frame the key is held.
            keyData.pressed = Input.GetKeyDown(keyData.keyCode);
            keyData.held = Input.GetKey(keyData.keyCode);
            keyData.released = Input.GetKeyUp(keyData.keyCode);
        }

        private void UpdateAxisDataState(ref AxisData key)
        {
            // For the mouse axes, Input.GetAxis gives the movement since the last frame rather
            // than a position.
            key.value = Input.GetAxis(key.axisName);
        }
        #endregion
    }
}
