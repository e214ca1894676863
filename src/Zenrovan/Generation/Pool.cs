/*
 * Keeps a stack of reusable instances of one prefab and registers with PoolManager, so there is
 * only one pool per prefab. Spawn pops an idle instance, activates and places it, and lets it run
 * its spawn hook; KillPoolable hides the instance again and pushes it back. When the stack is
 * empty, a new instance is made as long as the total stays under maxSize. A periodic check adds or
 * destroys one idle instance at a time to move the total toward desiredSize. spawnedCount tracks
 * the instances currently handed out; KillPoolable and Poolable's destroy callback keep it in
 * step.
 */
namespace Zenrovan.Generation
{
    using UnityEngine;
    using System.Collections.Generic;
    using System;

    public class Pool : FastBehaviour
    {
        // If we should debug this pool
        [SerializeField]
        [Tooltip("If we should debug this pool")]
        private bool debug;
        // The prefab that is spawned from this pool
        [Tooltip("The prefab that is spawned from this pool")]
        public Poolable poolablePrefab;
        // Our poolables
        private Stack<Poolable> pool = new Stack<Poolable>();
        // The position that is used to hide the pooled entities
        readonly static Vector3 hidePostiion = new Vector3(0, 9000, 0);
        // The mode to use for hiding the objects
        [Tooltip("The mode to use for hiding the objects")]
        [SerializeField]
        private HideMode hideMode;
        // If we are a UI object and should ignore scale
        private bool isUIPool;
        // If we are initialized
        private bool initialized;
        // The size of the pool that we should maintain at all times
        [Tooltip("The desired size of the pool, we will always try to have this amount of objects available for spawning")]
        [SerializeField]
        private int desiredSize = 10;
        // The maximum amount of objects that can exist in the pool
        [Tooltip("The maximum size of the pool, we will not create any more objects than this")]
        [SerializeField]
        private int maxSize = 15;
        // The current amount of spawned entities
        private int spawnedCount;

        // The total amount of poolable we have active and inactive
        public int TotalPoolableCount
        {
            get
            {
                // Counts idle plus handed-out instances, the figure that maxSize and desiredSize
                // are compared against. Example: 4 in the stack and 6 spawned gives 10.
                return pool.Count + spawnedCount;
            }
        }

        // Gets the pool (used for testing)
        public Poolable[] Poolables
        {
            get
            {
                // ToArray copies the stack in pop order, so the first element is the next instance
                // Spawn would hand out.
                return pool.ToArray();
            }
        }

        #region Unity Methods

        /// <summary>
        /// Creates the object if it hasnt been
        /// </summary>
        private void Awake()
        {
            // A pool whose prefab is still unset at Awake stays uninitialized. Initialize needs
            // the prefab both as the registration key and to populate the stack.
            if(!initialized)
            {
                Initialize();
            }
        }

        /// <summary>
        /// Keeps the pool at its desired size
        /// </summary>
        protected override void IntervalUpdate()
        {
            // Each call changes the pool size by at most one instance.
            CheckPoolSize();
        }

        /// <summary>
        /// Removes this Pool from the PoolManager so we can get a GC call
        /// </summary>
        private void OnDestroy()
        {
            if(debug)
                print("Deregistering pool " + name);
            // Frees the prefab's entry in PoolManager so that a later pool for the same prefab can
            // register.
            PoolManager.DeRegister(this);
        }

        #endregion

        #region Spawning and destruction 

        /// <summary>
        /// Gets a poolable
        /// </summary>
        /// <returns></returns>
        public Poolable Spawn(Vector3? position = null, Quaternion? rotation = null, bool setActive = true)
        {
            // Outside play mode the stack is bypassed: a plain child instance is created each time
            // and nothing is counted. Position and rotation are used only when both are given.
            if(!Application.isPlaying)
            {
                var p = (position.HasValue && rotation.HasValue)
                    ? Instantiate<Poolable>(poolablePrefab, position.Value, rotation.Value, transform)
                    : Instantiate<Poolable>(poolablePrefab, transform);
                p.gameObject.SetActive(setActive);
                return p;
            }

            if (pool.Count > 0)
            {
                // An entry that Unity reports as destroyed is dropped and Spawn tries again. Stale
                // entries therefore drain from the stack without being counted.
                var poolable = pool.Pop();
                // There is a chance that a null poolable will find its way into the pool through
                // some weird destroy calls
                if (!poolable)
                    return Spawn(position, rotation, setActive);
                // Activation comes before Poolable.Spawn, so onSpawn handlers already see the
                // requested active state. Position and rotation are applied only when both are
                // supplied.
                poolable.gameObject.SetActive(setActive);
                if(position.HasValue && rotation.HasValue)
                    poolable.Spawn(this, position.Value, rotation.Value);
                else
                    poolable.Spawn(this);
                // The count rises only after a successful pop; KillPoolable and PoolableDestroyed
                // lower it again.
                spawnedCount += 1;
                return poolable;
            }
            else if (TotalPoolableCount < maxSize)
            {
                if(debug)
                    Debug.LogWarning("Had to create poolable object in pool " + gameObject.name + " as there was not enough in the pool to take");
                // The new instance is pushed active, and the recursive Spawn pops it straight back
                // out and sets the requested state. Example: with maxSize 15, 15 instances in existence and an empty stack,
                // this branch is skipped and null is returned.
                NewPoolable(true);
                return Spawn(position, rotation, setActive);
            }
            Debug.LogWarning("Pool attached to " + gameObject.name + " has reached its max size and is still trying to spawn");
            return null;
        }

        /// <summary>
        /// Spawns and caches a poolable object and its components
        /// </summary>
        /// <typeparam name="Component"></typeparam>
        /// <returns></returns>
        public Component Spawn<Component>(Vector3? position = null, Quaternion? rotation = null, bool setActive = true)
        {
            var p = Spawn(position, rotation, setActive);
            // When the pool is full the component lookup is skipped and the type's default is
            // returned, which is null for reference types.
            if (p)
                return p.GetComponent<Component>();
            return default(Component);
        }

        /// <summary>
        /// Destroys a poolable object
        /// </summary>
        /// <param name="poolable"></param>
        public void KillPoolable(Poolable poolable)
        {
            if(poolable == null)
            {
                Debug.LogWarning("Tried to destroy null poolable object in pool " + name);
                return;
            }

            // DISABLE deactivates the object. POSITION leaves it active but parked at
            // hidePostiion. In both cases Spawn sets the active state again when the instance is
            // reused.
            if(hideMode == HideMode.DISABLE)
                poolable.gameObject.SetActive(false);
            else
                poolable.transform.position = hidePostiion;
            pool.Push(poolable);
            // A null argument returns early above, so the count only drops for real instances.
            // Killing the same instance twice pushes it twice and decrements twice.
            spawnedCount -= 1;
        }

        #endregion

        #region Pool Methods

        /// <summary>
        /// Gets the pool array
        /// </summary>
        /// <returns></returns>
        public Poolable[] GetPool()
        {
            // Returns a copy, so changing the array does not alter the pool.
            return pool.ToArray();
        }

        #endregion

        #region Event Receivers

        /// <summary>
        /// Should be called when a poolable object is destroyed to update the spawn count
        /// </summary>
        public void PoolableDestroyed(Poolable poolable)
        {
            // Only instances still marked Alive were counted as spawned; an idle instance
            // destroyed while in the stack leaves the count alone.
            if (poolable.Alive)
                spawnedCount -= 1;
        }

        #endregion

        /// <summary>
        /// Pre caches all components for our pool and all poolables within it
        /// </summary>
        public void WarmUpPool<T>()
        {
            // Works on a copy, so the real stack keeps its order and contents. Only idle instances
            // are visited, not spawned ones.
            Stack<Poolable> p = new Stack<Poolable>(pool);
            while (p.Count > 0)
            {
                p.Pop().Cache<T>();
            }
        }

        /// <summary>
        /// Initializes things
        /// </summary>
        private void Initialize()
        {
            if (!initialized && poolablePrefab != null)
            {
                // The flag is set before registration, so a second call cannot register or
                // populate the pool twice.
                initialized = true;
                // Error if we have two pools managed with the same type in the hierarchy
                // We dont want to overwrite PoolManager calls
                RectTransform rectTransform = GetComponent<RectTransform>();
                // A RectTransform marks a UI pool. Such a pool is neither registered with
                // PoolManager nor pre-populated, and it only fills up through Spawn and
                // CheckPoolSize.
                if (rectTransform)
                    isUIPool = true;
                else if (PoolManager.Register(this))
                {
                    if(debug)
                        print("Registered pool " + name);
                    // Register returns false when another pool already owns this prefab. The
                    // exception's constructor then logs and destroys this GameObject before the
                    // exception is thrown.
                    Populate();
                }
                else
                    throw new DuplicatePoolException(gameObject);
            }
        }

        /// <summary>
        /// Populates the pool up to the desired size
        /// </summary>
        private void Populate()
        {
            // Counting starts from the current stack size, so with desiredSize 10 and 3 already
            // pooled it adds 7.
            for (int i = pool.Count; i < desiredSize; i++)
            {
                NewPoolable();
            }
        }

        /// <summary>
        /// Spawns a new poolable object and adds it to the pool
        /// </summary>
        /// <returns></returns>
        private Poolable NewPoolable(bool active = false)
        {
            // The instance is created without a parent and then reparented; SetParent keeps its
            // world position.
            var newPoolable = Instantiate(poolablePrefab);
            newPoolable.transform.SetParent(transform);
            pool.Push(newPoolable);
            if(!active)
            {
                // Instances made for an immediate Spawn are not hidden, because Spawn sets their
                // state next.
                if (hideMode == HideMode.DISABLE)
                    newPoolable.gameObject.SetActive(false);
                else
                    newPoolable.transform.position = hidePostiion;
            }
            // SetParent keeps world scale by changing localScale, so UI instances are given the
            // prefab's localScale back.
            if (isUIPool)
                newPoolable.transform.localScale = poolablePrefab.transform.localScale;
            return newPoolable;
        }

        private void CheckPoolSize()
        {
            // Example with desiredSize 10: 8 idle plus 4 spawned is 12, so one idle instance is
            // destroyed. 2 idle plus 5 spawned is 7, so one hidden instance is added. Spawned
            // instances are never destroyed here, so the total can stay above desiredSize.
            if(TotalPoolableCount > desiredSize && pool.Count > 0)
            {
                // DestroyImmediate is used outside play mode, where the deferred Destroy cannot be
                // used.
                if(!Application.isPlaying)
                    DestroyImmediate(pool.Pop().gameObject);
                else
                    Destroy(pool.Pop().gameObject);
            }
            else if(TotalPoolableCount < desiredSize)
            {
                NewPoolable();
            }
        }

        public class DuplicatePoolException : UnityException
        {
            /// <summary>
            /// All the work happens in the constructor: constructing the exception logs and
            /// immediately destroys the given GameObject.
            /// </summary>
            public DuplicatePoolException(GameObject gameObject)
            {
                Debug.LogError("Only one instance of pool type " + gameObject.name + " can exist in the application, destroying the new pool now");
                DestroyImmediate(gameObject);
            }
        }

        /// <summary>
        /// Selects how idle instances are hidden, both in NewPoolable and in KillPoolable.
        /// </summary>
        private enum HideMode
        {
            DISABLE,
            POSITION
        }
    }
}
