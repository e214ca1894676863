/*
 * Keeps the components of its object that it is asked for, so repeated lookups skip GetComponent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenrovan
{
    /// <summary> Behaviour that caches component lookups on its object </summary>
    public class CacheBehaviour : MonoBehaviour
    {
        private Dictionary<Type, object> cachedComponents = new Dictionary<Type, object>();

        /// <summary> Looks up and stores the component of type T </summary>
        public void Cache<T>()
        {
            cachedComponents[typeof(T)] = GetComponent<T>();
        }

        /// <summary> The stored component of type T, looked up on first use </summary>
        public T GetCachedComponent<T>()
        {
            if (!cachedComponents.ContainsKey(typeof(T)))
            {
                Cache<T>();
            }
            return (T)cachedComponents[typeof(T)];
        }
    }
}
