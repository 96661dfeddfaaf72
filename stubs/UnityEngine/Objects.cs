// A stand-in for the Unity engine, not the engine itself (see README.md): objects, components and
// their life cycle, with only the members that the game's scripts, the player and the tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static implicit operator bool(Object obj) => !IsNull(obj);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        private static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.destroyed;

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        /// <summary>
        /// Only components are collected, so asking for GameObject gives an empty array, unlike
        /// Unity, which returns the game objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.objects)
            {
                if (includeInactive || go.activeInHierarchy)
                {
                    found.AddRange(go.GetComponents<T>());
                }
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _activeSelf = true;

        /// <summary>Joins the scene being built, if any; a RectTransform in the list replaces the Transform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Outside scene building this is the default Scene with handle 0, which no load or
            // unload matches, so the object outlives every scene change; in Unity a new object
            // joins the active scene and is destroyed with it.
            scene = Engine.building;
            transform = (Transform)Activator.CreateInstance(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform { get; }
        public Scene scene { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            _activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Exists(required.type.IsInstanceOfType))
                {
                    AddComponent(required.type);
                }
            }

            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.Refresh(this);
            return component;
        }

        public T GetComponent<T>()
        {
            T[] found = GetComponents<T>();
            return found.Length > 0 ? found[0] : default;
        }

        internal T[] GetComponents<T>() => components.FindAll(component => component is T && !component.destroyed).ConvertAll(component => (T)(object)component).ToArray();

        /// <summary>Depth first, this object first; inactive objects only when asked.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                found.AddRange(GetComponents<T>());
                foreach (Transform child in transform.children)
                {
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
                }
            }
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        /// <summary>Calls OnEnable or OnDisable when the change makes a difference.</summary>
        public bool enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                Engine.Refresh(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield now, then one step a frame while the object is active.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // This returns nothing and ignores what the routine yields, so each yield waits
            // exactly one frame; Unity returns a Coroutine and honours yield instructions such as
            // waiting for seconds.
            if (routine.MoveNext())
            {
                Engine.coroutines.Add((this, routine));
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    /// <summary>AddComponent adds the required type first when the object lacks it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }
}
