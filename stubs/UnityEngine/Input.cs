// A stand-in for the Unity engine, not the engine itself (see README.md): input read from a device
// that the host sets through Engine; down and up edges last one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Members count up from 0 here, whereas Unity's KeyCode values follow character codes (Space
    /// is 32), so casts between KeyCode and int differ.
    /// </summary>
    public enum KeyCode
    {
        Space,
        Return,
        Escape,
        Alpha0,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6,
        Alpha7,
        Alpha8,
        Alpha9,
        Mouse0,
        Mouse1,
        Mouse2
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> device = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();

        static Input() => Clear();

        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKeyDown => _down.Count > 0;

        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);
        public static bool GetKey(KeyCode key) => _held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => _up.Contains(key);

        /// <summary>Only the axes of the project's input settings; another name throws.</summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value)
            ? value
            : throw new ArgumentException($"Input Axis {axisName} is not setup.");

        internal static void NextFrame()
        {
            _down.Clear();
            _up.Clear();
            _down.UnionWith(device);
            _down.ExceptWith(_held);
            _up.UnionWith(_held);
            _up.ExceptWith(device);
            _held.Clear();
            _held.UnionWith(device);
        }

        internal static void Clear()
        {
            device.Clear();
            _held.Clear();
            _down.Clear();
            _up.Clear();
            axes["Mouse X"] = 0f;
            axes["Mouse Y"] = 0f;
            axes["Mouse ScrollWheel"] = 0f;
            mousePosition = Vector3.zero;
        }
    }
}
