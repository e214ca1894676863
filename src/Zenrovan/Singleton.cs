/*
 * Base for managers that exist once. Instance finds the one in the scene, or creates it on a new
 * GameObject, and keeps it across scene loads; a second one destroys itself in Awake. Once the
 * application quits, Instance returns null instead of creating a manager during shutdown, until
 * the application starts again.
 */
using UnityEngine;

namespace Zenrovan
{
    /// <summary> A manager that there is only ever one of </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        /// <summary> The one instance, null while the application shuts down </summary>
        public static T Instance
        {
            get
            {
                if (Singleton.applicationIsQuitting)
                {
                    return null;
                }
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            if (instance == null)
            {
                instance = this as T;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
                return;
            }
            if (transform.parent == null)
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        protected virtual void OnApplicationQuit()
        {
            Singleton.applicationIsQuitting = true;
        }
    }

    /// <summary> What every singleton shares </summary>
    internal static class Singleton
    {
        internal static bool applicationIsQuitting;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Initialize()
        {
            applicationIsQuitting = false;
        }
    }
}
