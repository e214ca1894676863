/*
 * Creates copies of one prefab, or a random pick from a PrefabCollection, at a Target, either
 * through PoolManager or by plain instantiation, then calls OnSpawn on any ISpawnable on the new
 * object. Awake builds SpawnPoint from the inspector spawn point and passes the prefab through
 * SetSpawnObject, which decides whether pooling can be used. Every spawn path ends in the
 * parameterless Spawn, which takes position, rotation and scale from SpawnPoint or the prefab
 * according to the three use-spawn-point flags.
 */
using System.Collections;
using Zenrovan.Collections;
using Zenrovan.Generation;
using Zenrovan.Serialization;
using UnityEngine;

namespace Zenrovan {
	/// <summary>
	/// Object spawner provides functionality to spawn any kind of gameobject/prefab to the scene
	/// </summary>
	public class Spawner : MonoBehaviour, IPrefabReferencer, IContextListener {
		protected enum SpawnableType {
			GAME_OBJECT,
			COLLECTION
		}

		[Tooltip ("The type of object we are spawing")]
		[SerializeField]
		protected SpawnableType spawnableType;

		[SerializeField]
		[Tooltip ("The prefab to spawn.")]
		[DisplayIf ("spawnableType", SpawnableType.GAME_OBJECT)]
		protected GameObject prefabToSpawn;

		[DisplayIf ("spawnableType", SpawnableType.COLLECTION)]
		[Tooltip ("The prefab collection to select from")]
		[SerializeField]
		protected PrefabCollection prefabCollection;

		[SerializeField]
		[Tooltip ("The spawn point to create objects, uses this objects transform as default")]
		protected Transform spawnPoint;

		[Tooltip ("If we should spawn objects at the given spawn point or their default position")]
		[SerializeField]
		private bool useSpawnPointPosition = true;

		[Tooltip ("If the prefab is poolable then we will try pooling it")]
		[SerializeField]
		private bool shouldPool;

		[Tooltip ("The parent to the spawned objects")]
		[SerializeField]
		private Transform spawnParent;

		[SerializeField]
		[Tooltip ("If the new object should use its own rotation or the spawn points")]
		private bool useSpawnPointRotation;

		[Tooltip ("If we should scale objects")]
		[SerializeField]
		private bool useSpawnPointScale;

		private float spawnDelayOffset;
		/// <summary>
		/// Filled by SetSpawnObject and by each collection pick; while it is null, Spawn
		/// instantiates even with shouldPool on.
		/// </summary>
		private Poolable poolablePrefab;

		public GameObject Prefab {
			get {
				return prefabToSpawn;
			}
			set {
				prefabToSpawn = value;
			}
		}

		public Target SpawnPoint { get; set; }

		/// <summary>
		/// Basically a read-only property that returns the SpawnPoints rotation as a quaternion
		/// </summary>
		public Quaternion SpawnRotation {
			get {
				// Needs a transform-backed SpawnPoint, since a position-only Target has no
				// Transform.
				return SpawnPoint.Transform.rotation;
			}
		}

		public bool LoopSpawning { get; set; }

		public float SpawnRate { get; set; }

		private void Awake () {
			// Make sure we have a spawnpoint for error protection
			if (!spawnPoint) {
				spawnPoint = transform;
			}

			// SpawnPoint must exist before any Spawn call, and SetSpawnObject here fills
			// poolablePrefab for the inspector prefab when pooling is on.
			SpawnPoint = new Target (spawnPoint);
			SetSpawnObject (prefabToSpawn);
		}

		/// <summary>
		/// Sets the spawn point to spawn objects at
		/// </summary>
		public void SetSpawnPoint (Transform transform) {
			SpawnPoint = new Target (transform);
		}

		/// <summary>
		/// Sets the spawn point to spawn objects at
		/// </summary>
		public void SetSpawnPoint (Vector3 position) {
			SpawnPoint = new Target (position);
		}

		/// <summary>
		/// Sets the spawn point and spawns at that point
		/// </summary>
		public void SpawnAtPoint (Transform position) {
			SetSpawnPoint (position);
			Spawn ();
		}

		/// <summary>
		/// Sets the spawn point and spawns at that point
		/// </summary>
		public void SpawnAtPoint (Vector3 position) {
			SetSpawnPoint (position);
			Spawn ();
		}

		public void SpawnAtPositions (Vector3[] positions, float delay = 0.0f) {
			// Only an exact zero delay spawns everything in this frame; any other value goes
			// through the coroutine and waits that many seconds after each spawn.
			if (delay != 0.0f) {
				StartCoroutine (SpawnAtPostionsWithDelay (positions, delay));
			} else {
				for (int i = 0; i < positions.Length; i++) {
					SetSpawnPoint (positions[i]);
					Spawn ();
				}
			}
		}

		/// <summary>
		/// Spawns a new object after the given amount of seconds
		/// </summary>
		/// <param name="seconds">The delay before spawning</param>
		public void SpawnAfterSeconds (float seconds) {
			Invoke ("Spawn", seconds);
		}

		#region Spawning

		/// <summary>
		/// Spawns a new object
		/// </summary>
		public virtual void Spawn () {
			// A collection spawner picks a new random prefab on every call and re-reads its
			// Poolable, so pooling is decided per pick.
			if (spawnableType == SpawnableType.COLLECTION) {
				prefabToSpawn = prefabCollection.RandomPrefab;
				poolablePrefab = prefabToSpawn.GetComponent<Poolable> ();
			}

			// Calculate our rotation based on our spawning options
			Quaternion rotation = useSpawnPointRotation ? SpawnRotation : prefabToSpawn.transform.rotation;
			Vector3 position = useSpawnPointPosition ? SpawnPoint.Position : prefabToSpawn.transform.position;
			Vector3 scale = useSpawnPointScale ? SpawnPoint.Transform.localScale : prefabToSpawn.transform.localScale;

			// We have to do this little trick in-order for ScreenSpaceOverlay to work with particle effects
			if (useSpawnPointPosition && transform is RectTransform && !(prefabToSpawn.transform is RectTransform) && !IsRenderMode (RenderMode.ScreenSpaceCamera)) {
				Camera cam = CameraManager.Current;
				// ScreenToWorldPoint reads z as distance from the camera; subtracting the camera's
				// z turns a z of 0 with the camera at -10 into a distance of 10.
				position = cam.ScreenToWorldPoint (position - new Vector3 (0.0f, 0.0f, cam.transform.position.z));
			}

			// Pooling needs shouldPool and a Poolable on the current prefab, otherwise a fresh
			// instance is made; both branches parent to spawnParent before setting localScale, so
			// the chosen scale is relative to that parent.
			if (shouldPool && poolablePrefab) {
				Poolable spawnedObject = PoolManager.Spawn (poolablePrefab, position, rotation);
				spawnedObject.transform.SetParent (spawnParent);
				spawnedObject.transform.localScale = scale;

				InvokeSpawnEvents (spawnedObject.gameObject);

			} else {
				GameObject spawnedObject = Object.Instantiate (prefabToSpawn, position, rotation);
				spawnedObject.transform.SetParent (spawnParent);
				spawnedObject.transform.localScale = scale;

				InvokeSpawnEvents (spawnedObject);
			}

			// If we should be continually spawning then spawn again
			if (LoopSpawning) {
				// Each call schedules its own repeat, so Spawn(3) with looping on starts three
				// chains; clearing LoopSpawning ends a chain after its pending spawn fires.
				Invoke ("Spawn", SpawnRate);
			}
		}

		public void Spawn (GameObject obj) {
			// With pooling on, a prefab lacking Poolable is rejected by SetSpawnObject and the
			// previous prefab is instantiated instead.
			SetSpawnObject (obj);
			Spawn ();
		}

		/// <summary>
		/// Spawns multiple instances of the prefab
		/// </summary>
		/// <param name="amount">The amount to spawn</param>
		public void Spawn (int amount) {
			for (int i = 0; i < amount; i++) {
				Spawn ();
			}
		}

		/// <summary>
		/// Randomly spawns an object based on the spawn chance
		/// </summary>
		/// <param name="spawnChance">Chance to spawn an object</param>
		public void RandomSpawn (int spawnChance) {
			// Integer Random.Range excludes the upper bound, so a chance of 4 draws 0 to 3 and
			// spawns one time in four; a chance of 1 always spawns.
			if (Random.Range (0, spawnChance) == 0) {
				Spawn ();
			}
		}

		/// <summary>
		/// Randomly spawn an object based on a seeded spawn chance
		/// </summary>
		/// <param name="spawnChance">The spawn chance to spawn an object</param>
		/// <param name="random">A seeded random object</param>
		public void RandomSpawn (int spawnChance, System.Random random) {
			// Same one-in-spawnChance rule using the given System.Random, so a fixed seed repeats
			// the same spawn pattern.
			if (random.Next (0, spawnChance) == 0) {
				Spawn ();
			}
		}
		#endregion

		private void SetSpawnObject (GameObject prefab) {
			// With pooling on, a prefab without Poolable logs a warning, leaves prefabToSpawn
			// unchanged and sets poolablePrefab to null; without pooling, any value, null
			// included, is taken as is.
			if (shouldPool) {
				poolablePrefab = prefab ? prefab.GetComponent<Poolable> () : null;

				if (poolablePrefab) {
					prefabToSpawn = prefab;
				} else {
					Debug.LogWarning ("Should Pool is set to true on " + name + " but the prefab does not contain a poolable component");
				}

			} else {
				prefabToSpawn = prefab;
			}
		}

		#region Interface Functions
		public void ContextChanged (object obj) {
			// Bypasses SetSpawnObject, so poolablePrefab still belongs to the previous prefab.
			if (obj is GameObject) {
				prefabToSpawn = (GameObject)obj;
			}
		}
		#endregion

		/// <summary>
		/// Invokes the spawnable event on spawn
		/// </summary>
		private void InvokeSpawnEvents (GameObject obj) {
			ISpawnable spawnable = obj.GetComponent<ISpawnable> ();

			if (spawnable != null) {
				spawnable.OnSpawn ();
			}
		}

		private IEnumerator SpawnAtPostionsWithDelay (Vector3[] positions, float delay) {
			for (int i = 0; i < positions.Length; i++) {
				SetSpawnPoint (positions[i]);
				Spawn ();
				// The wait follows each spawn, so the first position spawns at once and the final
				// wait ends with no further spawn.
				yield return new WaitForSeconds (delay);
			}
		}

		private bool IsRenderMode (RenderMode renderMode) {
			Canvas canvas = GetComponentInParent<Canvas> ();
			return transform is RectTransform && canvas.renderMode == renderMode;
		}
	}
}
