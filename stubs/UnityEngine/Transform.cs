// A stand-in for the Unity engine, not the engine itself (see README.md): the transform hierarchy,
// without scale.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// World position and rotation are computed from the parent chain on each read; writes convert
    /// back to local values.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Transform parent => _parent;
        public int childCount => children.Count;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        /// <summary>Euler angles in degrees, about the local axes.</summary>
        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        /// <summary>A direct child by name, or null.</summary>
        public Transform Find(string name) => children.Find(child => child.gameObject.name == name);

        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the world position and rotation.</summary>
        public void SetParent(Transform parent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }
    }

    /// <summary>
    /// Empty in this stub, unlike Unity's RectTransform, which adds anchors, pivot and size.
    /// </summary>
    public class RectTransform : Transform { }
}
