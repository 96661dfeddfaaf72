// A stand-in for the Unity engine, not the engine itself (see README.md): scenes load and unload at
// the host's next Engine.Step, which then raises sceneLoaded or sceneUnloaded.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal readonly int handle;

        internal Scene(string name, int handle)
        {
            this.name = name;
            this.handle = handle;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static int sceneCount => Engine.loadedScenes.Count;

        public static Scene GetSceneAt(int index) => Engine.loadedScenes[index];

        /// <summary>Single unloads the other scenes first.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.pendingLoads.Add((sceneName, mode));

        public static void LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(sceneName, mode);

        public static void UnloadSceneAsync(string sceneName) => Engine.pendingUnloads.Add(sceneName);

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode) => sceneLoaded?.Invoke(scene, mode);

        internal static void RaiseUnloaded(Scene scene) => sceneUnloaded?.Invoke(scene);

        internal static void Clear()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
        }
    }
}
