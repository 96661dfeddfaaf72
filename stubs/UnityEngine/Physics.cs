// A stand-in for the Unity engine, not the engine itself (see README.md): ray casts against boxes
// without a physics engine, and a perspective camera on a 1920x1080 screen that renders nothing.
using System;

namespace UnityEngine
{
    public class Collider : Component { }

    /// <summary>An axis-aligned box at the transform's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>Slab test; the distance along the ray to where it enters the box.</summary>
        internal bool Intersect(Ray ray, out float distance)
        {
            Vector3 min = transform.position + center - size / 2f;
            Vector3 max = transform.position + center + size / 2f;
            float near = 0f;
            float far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float t1 = (min[axis] - ray.origin[axis]) / ray.direction[axis];
                float t2 = (max[axis] - ray.origin[axis]) / ray.direction[axis];
                if (float.IsNaN(t1) || float.IsNaN(t2))
                {
                    continue;
                }
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest box on an active object whose layer is in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if ((layerMask & (1 << box.gameObject.layer)) != 0
                    && box.Intersect(ray, out float distance)
                    && distance <= maxDistance
                    && (hitInfo.collider == null || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * distance, collider = box, distance = distance };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Camera : Behaviour
    {
        private const float Width = 1920f;
        private const float Height = 1080f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Array.Find(FindObjectsOfType<Camera>(), camera => camera.enabled && camera.gameObject.tag == "MainCamera");

        /// <summary>Vertical, in degrees.</summary>
        public float fieldOfView { get; set; } = 60f;

        private float HalfHeight => MathF.Tan(fieldOfView * MathF.PI / 360f);

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 direction = new Vector3(
                (position.x / Width * 2f - 1f) * HalfHeight * Width / Height,
                (position.y / Height * 2f - 1f) * HalfHeight,
                1f);
            return new Ray(transform.position, transform.rotation * direction);
        }

        /// <summary>z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(
                (local.x / (local.z * HalfHeight * Width / Height) + 1f) * Width / 2f,
                (local.y / (local.z * HalfHeight) + 1f) * Height / 2f,
                local.z);
        }
    }
}
