// A stand-in for the Unity engine, not the engine itself (see README.md): the components that the
// scripts use, as plain data. Nothing is drawn, animated or navigated on a mesh; an agent walks
// straight to its destination.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public bool GetBool(string name) => _bools.TryGetValue(name, out bool value) && value;

        public void SetBool(string name, bool value) => _bools[name] = value;
    }

    public class MeshRenderer : Component
    {
        public Material[] sharedMaterials { get; set; } = Array.Empty<Material>();

        /// <summary>This renderer's own copies.</summary>
        public Material[] materials => (Material[])sharedMaterials.Clone();
    }

    /// <summary>A placeholder that carries only its name.</summary>
    public class Material : Object { }

    /// <summary>A placeholder that carries only its name.</summary>
    public class Sprite : Object { }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }

    /// <summary>Draws nothing: there is no editor.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshPath { }

    /// <summary>There is no navigation mesh: every path exists and the agent walks straight.</summary>
    public class NavMeshAgent : Behaviour
    {
        private Vector3? _destination;

        public float speed { get; set; } = 3.5f;
        public Vector3 velocity { get; private set; }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) => true;

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            return true;
        }

        /// <summary>Called by Engine.Step once a frame.</summary>
        internal void Move(float deltaTime)
        {
            if (_destination == null)
            {
                return;
            }

            Vector3 toDestination = _destination.Value - transform.position;
            if (toDestination.magnitude <= speed * deltaTime)
            {
                transform.position = _destination.Value;
                _destination = null;
                velocity = Vector3.zero;
            }
            else
            {
                velocity = toDestination.normalized * speed;
                transform.position += velocity * deltaTime;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; }
    }

    public class Image : Component
    {
        public Sprite sprite { get; set; }
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        private UnityAction _calls;

        public void AddListener(UnityAction call) => _calls += call;

        public void Invoke() => _calls?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : Behaviour { }
}
