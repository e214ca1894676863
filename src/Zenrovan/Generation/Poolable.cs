/*
 * Marks an instance handed out by a Pool and holds its Alive flag. Pool.Spawn calls Spawn, which
 * records the owning pool, optionally moves the object, sets Alive and fires onSpawn. Kill clears
 * Alive and returns the object to that pool. If the object is destroyed, OnDestroy lets the pool
 * adjust its spawned count.
 */
namespace Zenrovan.Generation
{
    using UnityEngine;

    public class Poolable : CacheBehaviour, ISpawnable
    {
        // If this object is currently used
        public bool Alive { get; private set; }
        // The pool that is managing us
        private Pool pool;

        // Action that is spawned when this object spawns
        public System.Action onSpawn;

        #region Unity Methods

        /// <summary>
        /// Checks if we should destroy this object 
        /// </summary>
        private void OnDestroy()
        {
            // Only an instance that has been spawned knows its pool. Alive decides whether the
            // pool's count drops.
            if(pool)
                pool.PoolableDestroyed(this);
        }

        #endregion

        #region Poolable Methods

        /// <summary>
        /// Destroys this object 
        /// </summary>
        public void Kill()
        {
            // Alive is cleared first, so a later destroy is not counted a second time. The pool
            // must have been set by an earlier Spawn.
            Alive = false;
            pool.KillPoolable(this);
        }

        #endregion

        #region External Methods

        /// <summary>
        /// Called after the object is spawned and the use has finished changing settings
        /// </summary>
        public void Spawn(Pool pool)
        {
            this.pool = pool;
            OnSpawn();
        }

        /// <summary>
        /// Spawns our object with position and rotation included
        /// </summary>
        /// <param name="pool"></param>
        /// <param name="position"></param>
        /// <param name="rotation"></param>
        public void Spawn(Pool pool, Vector3 position, Quaternion rotation)
        {
            // The transform is set before Spawn, so onSpawn handlers already see the new
            // placement.
            transform.position = position;
            transform.rotation = rotation;
            Spawn(pool);
        }

        /// <summary>
        /// Our action to execute when we spawn
        /// </summary>
        public void OnSpawn()
        {
            // Handlers run after Alive is set, every time the object is reused.
            Alive = true;
            if (onSpawn != null)
                onSpawn();
        }

        #endregion
    }
}
