using UnityEngine;

namespace PELMEVEL.Common
{
    /// <summary>
    /// A key's state this frame, as InputManager polls it.
    /// </summary>
    public struct KeyData
    {
        public KeyCode keyCode;
        public bool pressed;
        public bool held;
        public bool released;
    }
}
