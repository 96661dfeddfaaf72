/*
 * Static wrappers over Unity's SceneManager for loading and unloading scenes by name and for
 * adding or removing sceneLoaded and sceneUnloaded listeners. Loads default to additive, so scenes
 * already open stay open.
 */
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace PELMEVEL.Common
{
    public static class SceneManagerHelper
    {
        static UnityAction<Scene, LoadSceneMode> _sceneLoaded;

        public static void Initialize()
        {
            SceneManager.sceneLoaded += _sceneLoaded; 
        }

        public static void LoadScene(string name, LoadSceneMode loadSceneMode = LoadSceneMode.Additive)
        {
            // SceneManager.LoadScene finishes on the next frame, not during this call.
            SceneManager.LoadScene(name, loadSceneMode);
        }

        public static void LoadSceneAsync(string name, LoadSceneMode loadSceneMode = LoadSceneMode.Additive)
        {
            // The returned AsyncOperation is dropped, so callers cannot track progress.
            SceneManager.LoadSceneAsync(name, loadSceneMode);
        }

        public static void UnloadScene(string name)
        {
            // Unloading is asynchronous, and its end is signalled through sceneUnloaded, which
            // GameModeSM counts.
            SceneManager.UnloadSceneAsync(name);
        }

        public static void AddListenerToSceneLoaded(UnityAction<Scene, LoadSceneMode> listener)
        {
            SceneManager.sceneLoaded += listener;
        }

        public static void RemoveListenerToSceneLoaded(UnityAction<Scene, LoadSceneMode> listener)
        {
            SceneManager.sceneLoaded -= listener;
        }

        public static void AddListenerToSceneUnloaded(UnityAction<Scene> listener)
        {
            SceneManager.sceneUnloaded += listener;
        }

        public static void RemoveListenerToSceneUnloaded(UnityAction<Scene> listener)
        {
            SceneManager.sceneUnloaded -= listener;
        }
    }
}
