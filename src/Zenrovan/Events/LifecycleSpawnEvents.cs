/*
 * Adds a spawn hook to LifecycleEvents: OnSpawn, from ISpawnable, raises the designer-wired
 * onSpawned event.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan.Events
{
    public class LifecycleSpawnEvents : LifecycleEvents, ISpawnable
    {
        [SerializeField, Tooltip("Methods to invoke when spawned"), Header("Spawning")]
        public UnityEvent onSpawned;

        public void OnSpawn() => onSpawned.Invoke();
    }
}
