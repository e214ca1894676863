/*
 * Keeps a static map from each prefab to the one Pool serving it and routes spawn requests through
 * that pool. GetPool checks the map first, then scans the scene for pools not yet registered, and
 * finally creates a new pool object for the prefab. Outside play mode every Spawn overload
 * instantiates the prefab directly and no pool is involved. Pools add and remove themselves
 * through Register and DeRegister.
 */
namespace Zenrovan.Generation
{
    using UnityEngine;
    using System.Collections.Generic;

    /// <summary>
    /// Manages all of the different pools
    /// </summary>
    public static class PoolManager
    {
        // The registered pools by their prefab
        private static Dictionary<Poolable, Pool> pools = new Dictionary<Poolable, Pool>();

        /// <summary>
        /// Registers a pool class to the dictionary
        /// </summary>
        /// <param name="pool"></param>
        public static bool Register(Pool pool)
        {
            // The first registration for a prefab wins. A second pool for the same prefab gets
            // false, and the caller decides how to reject it.
            if (!pools.ContainsKey(pool.poolablePrefab))
            {
                pools.Add(pool.poolablePrefab, pool);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the pool from the manager
        /// </summary>
        /// <param name="pool"></param>
        public static void DeRegister(Pool pool)
        {
            // Does nothing when the prefab has no entry, so a second call for the same pool
            // changes nothing.
            if (pools.ContainsKey(pool.poolablePrefab))
            {
                pools.Remove(pool.poolablePrefab);
            }
        }

        /// <summary>
        /// Gets a pool from the PoolManager, will try to find new pools if we dont find it the dictionary before
        /// creating a new one
        /// </summary>
        /// <param name="prefab"></param>
        /// <returns></returns>
        public static Pool GetPool(Poolable prefab)
        {
            // Lookup order is the map, then a scene-wide scan, then a new pool, so a pool is
            // always returned.
            if (pools.ContainsKey(prefab))
                return pools[prefab];
            else
                FindPools();
            if (pools.ContainsKey(prefab))
                return pools[prefab];
            else
                return NewPool(prefab);
        }

        /// <summary>
        /// Spawns a prefab from the pool, will create a new pool if required
        /// </summary>
        /// <param name="prefab"></param>
        /// <returns></returns>
        public static Poolable Spawn(Poolable prefab)
        {
            // Passing null for both position and rotation lets the pool leave the instance's
            // transform as it is.
            return SpawnPrefab(prefab, null, null);
        }

        /// <summary>
        /// Spawns a prefab from the pool, will create a new pool if required
        /// </summary>
        /// <typeparam name="Component"></typeparam>
        /// <param name="prefab"></param>
        /// <returns></returns>
        public static Component Spawn<Component>(Poolable prefab)
        {
            var p = SpawnPrefab(prefab, null, null);
            // Uses the same spawn path as Spawn(prefab) and then looks up the requested component
            // on the spawned instance.
            return p.GetComponent<Component>();
        }

        /// <summary>
        /// Spawns a prefab from the pool, will created a new pool if required
        /// </summary>
        /// <param name="prefab"></param>
        /// <returns></returns>
        public static Poolable Spawn(Poolable prefab, Vector3 position, Quaternion rotation)
        {
            return SpawnPrefab(prefab, position, rotation);
        }

        /// <summary>
        /// Spawns a prefab from the pool, will created a new pool if required
        /// </summary>
        /// <typeparam name="Component"></typeparam>
        /// <param name="prefab"></param>
        /// <returns></returns>
        public static Component Spawn<Component>(Poolable prefab, Vector3 position, Quaternion rotation)
        {
            var p = SpawnPrefab(prefab, position, rotation);
            return p.GetComponent<Component>();
        }

        /// <summary>
        /// Spawns the actual prefab
        /// </summary>
        /// <param name="prefab"></param>
        /// <param name="position"></param>
        /// <param name="rotation"></param>
        /// <returns></returns>
        private static Poolable SpawnPrefab(Poolable prefab, Vector3? position = null, Quaternion? rotation = null)
        {
            // In edit mode a free-standing instance is created, with no pool, no parent and no
            // counting.
            if(!Application.isPlaying)
            {
                if (position.HasValue && rotation.HasValue)
                    return Object.Instantiate(prefab, position.Value, rotation.Value);
                return Object.Instantiate(prefab);
            }

            // In play mode the pool may be created on demand here. Position and rotation are used
            // only when both are given.
            return GetPool(prefab).Spawn(position, rotation);
        }

        /// <summary>
        /// Creates a new pool for usage
        /// </summary>
        /// <param name="prefab"></param>
        /// <returns></returns>
        private static Pool NewPool(Poolable prefab)
        {
            // The pool lives on a new root GameObject named after the prefab; a prefab named Crate
            // gives "Crate Pool".
            Pool pool = new GameObject().AddComponent<Pool>();
            pool.poolablePrefab = prefab;
            pool.gameObject.name = prefab.name + " Pool";
            return pool;
        }

        /// <summary>
        /// Finds all pools in the scene
        /// </summary>
        private static void FindPools()
        {
            // FindObjectsOfType returns only active pools. Any pool whose prefab has no entry yet
            // is registered, so the first one found for each prefab wins.
            var p = Object.FindObjectsOfType<Pool>();
            for (int i = 0; i < p.Length; i++)
            {
                if (!pools.ContainsKey(p[i].poolablePrefab))
                    Register(p[i]);
            }
        }
    }
}
