// A stand-in for the Unity engine, not the engine itself (see README.md): the host's side (scenes
// that the build holds, the frame loop, the input device) and the engine's small static services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// What the Unity player does around the scripts: the host fills Scenes, sets the device and
    /// calls Step once a frame.
    /// </summary>
    public static class Engine
    {
        /// <summary>The build's scenes: each builds its objects, which wake once all are built.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly List<(string name, LoadSceneMode mode)> pendingLoads = new List<(string, LoadSceneMode)>();
        internal static readonly List<string> pendingUnloads = new List<string>();
        internal static readonly List<Scene> loadedScenes = new List<Scene>();
        internal static Scene building;

        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static int _lastSceneHandle;

        #region Host
        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                Input.device.Add(key);
            }
            else
            {
                Input.device.Remove(key);
            }
        }

        public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;

        public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;

        /// <summary>One frame, in Unity's order.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            LoadPendingScenes();
            foreach (string sceneName in Take(pendingUnloads))
            {
                Unload(loadedScenes.Find(scene => scene.name == sceneName));
            }
            Input.NextFrame();

            foreach (Behaviour behaviour in Object.FindObjectsOfType<Behaviour>(true))
            {
                if (!behaviour.started && IsLive(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            Broadcast("Update");
            foreach (Behaviour behaviour in Object.FindObjectsOfType<Behaviour>(true))
            {
                if (behaviour is NavMeshAgent agent && IsLive(agent))
                {
                    agent.Move(deltaTime);
                }
            }
            foreach ((MonoBehaviour owner, IEnumerator routine) coroutine in coroutines.ToArray())
            {
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy || !coroutine.routine.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }
            Broadcast("LateUpdate");

            foreach (Object obj in Take(destroyQueue))
            {
                DestroyNow(obj);
            }
        }

        /// <summary>Forgets every object, scene, listener and input, for a new start; no script runs.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(component => component.destroyed = true);
            }
            objects.Clear();
            Scenes.Clear();
            loadedScenes.Clear();
            pendingLoads.Clear();
            pendingUnloads.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            SceneManager.Clear();
            Application.Clear();
            Input.Clear();
        }
        #endregion

        #region Life cycle
        /// <summary>Wakes what became active and calls OnEnable or OnDisable where the state changed.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building.handle != 0)
            {
                return;
            }

            foreach (Component component in go.components.ToArray())
            {
                if (!component.awoken && go.activeInHierarchy)
                {
                    component.awoken = true;
                    Send(component, "Awake");
                }

                if (component is Behaviour behaviour && IsLive(behaviour) != behaviour.enableCalled)
                {
                    behaviour.enableCalled = !behaviour.enableCalled;
                    Send(behaviour, behaviour.enableCalled ? "OnEnable" : "OnDisable");
                }
            }

            foreach (Transform child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        private static bool IsLive(Behaviour behaviour) => behaviour && behaviour.awoken && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        private static void Broadcast(string message)
        {
            foreach (Behaviour behaviour in Object.FindObjectsOfType<Behaviour>(true))
            {
                if (behaviour.started && IsLive(behaviour))
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>Calls the most derived method of that name, of any access level, if there is one.</summary>
        private static void Send(Component component, string message)
        {
            Type type = component.GetType();
            if (!_messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                _messages[(type, message)] = method;
            }

            // An exception thrown by a message leaves Step at once, and the rest of the frame does
            // not run; Unity logs it and goes on with the other scripts.
            try
            {
                method?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (obj.destroyed)
            {
                return;
            }
            Component[] components = go is null ? new[] { (Component)obj } : go.components.ToArray();
            if (go is object)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
            }

            foreach (Component component in components)
            {
                if (component.enableCalled)
                {
                    component.enableCalled = false;
                    Send(component, "OnDisable");
                }
                if (component.awoken)
                {
                    Send(component, "OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }

            if (go is object)
            {
                go.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
        }
        #endregion

        #region Scenes
        private static void LoadPendingScenes()
        {
            foreach ((string name, LoadSceneMode mode) in Take(pendingLoads))
            {
                if (mode == LoadSceneMode.Single)
                {
                    foreach (Scene loaded in loadedScenes.ToArray())
                    {
                        Unload(loaded);
                    }
                }

                Scene scene = new Scene(name, ++_lastSceneHandle);
                building = scene;
                try
                {
                    Scenes[name]();
                }
                finally
                {
                    building = default;
                }
                loadedScenes.Add(scene);

                foreach (GameObject go in RootObjects(scene))
                {
                    Refresh(go);
                }
                SceneManager.RaiseLoaded(scene, mode);
            }
        }

        private static void Unload(Scene scene)
        {
            if (!loadedScenes.Remove(scene))
            {
                return;
            }
            foreach (GameObject go in RootObjects(scene))
            {
                DestroyNow(go);
            }
            SceneManager.RaiseUnloaded(scene);
        }

        private static List<GameObject> RootObjects(Scene scene) => objects.FindAll(go => go.scene.handle == scene.handle && go.transform.parent == null);

        private static T[] Take<T>(List<T> pending)
        {
            T[] taken = pending.ToArray();
            pending.Clear();
            return taken;
        }
        #endregion
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// This only raises quitting and returns, while the Unity player also closes after raising
        /// it.
        /// </summary>
        public static void Quit() => quitting?.Invoke();

        internal static void Clear() => quitting = null;
    }

    /// <summary>Writes to standard output.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// This goes to standard output with an Error: prefix, just like Log, whereas Unity records
        /// it as an error entry in its log.
        /// </summary>
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed) => _random = new System.Random(seed);

        /// <summary>max is excluded.</summary>
        public static int Range(int min, int max) => _random.Next(min, max);

        /// <summary>
        /// The result never reaches max, because NextDouble stays below 1; Unity's float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)_random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }
}
