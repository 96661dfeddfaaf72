using UnityEngine;

namespace PELMEVEL.Common
{
    /// <summary>
    /// One instance of T reachable through Instance; it registers itself on Awake, or is found on
    /// first use.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        protected static T _instance;

        #region Properties
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = CheckForMultipleInstances();
                }

                return _instance;
            }
        }

        public static bool HasInstance => _instance != null;
        #endregion

        #region Unity Methods
        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;
            }
        }

        protected virtual void Start() { }

        protected virtual void Update() { }

        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }

        protected virtual void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The first instance in the loaded scenes, or null; more than one is an error.
        /// </summary>
        protected static T CheckForMultipleInstances()
        {
            T[] instances = FindObjectsOfType<T>();

            if (instances.Length > 1)
            {
                Debug.LogError($"{typeof(T).Name}: {instances.Length} instances, there should be one");
            }

            return instances.Length > 0 ? instances[0] : null;
        }
        #endregion
    }
}
