/*
 * MonoBehaviour that keeps a render mesh and a collider mesh showing only the map cells in a
 * window around a target. On each interval update it turns the target position into cell
 * coordinates. When that cell changes and lies on the map, it recomputes the inclusive window
 * bounds, collects the window's cell indexes and hands them to two MapMesh builders, which work on
 * thread-pool threads. Finished builds come back through onMeshUpdated, and UpdateMesh or
 * UpdateCollider copy the lists into Unity Meshes when the version has advanced. Refresh must have
 * run first, because it creates the list, the builders and the meshes.
 */
using Zenrovan.Generation.MapBuilding;
using System.Collections.Generic;
using UnityEngine;

namespace Zenrovan.Generation.MapBuilding
{
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshCollider))]
    [RequireComponent(typeof(MeshRenderer))]
    [ExecuteInEditMode]
    public class GridMapGenerator : FastBehaviour
    {
        [SerializeField, Tooltip("The map that we are going to generate")]
        private GridMap map;

        [SerializeField, Tooltip("The target from which we are generating the map")]
        private Transform target;

        [SerializeField, Tooltip("Size of the map to generate at once")]
        private Int2 generationSize;

        /// <summary>
        /// Last cell the target was seen in. A rebuild happens only when this changes.
        /// </summary>
        private Int2 currentCoordinates;
        private Int2 minBounds;
        private Int2 maxBounds;

        private MapMesh mapCollider;
        private MapMesh mapMesh;
        private Mesh colliderMesh;
        private Mesh renderMesh;

        private MeshCollider meshCollider;
        private MeshFilter meshFilter;

        private List<int> displayedCells;
        /// <summary>
        /// Last MapMesh.Version copied into renderMesh. It starts at 0, and MapMesh increments
        /// before notifying, so the first build, version 1, passes the check.
        /// </summary>
        private int mapVersion;
        private int colliderVersion;

        public GridMap Map => map;
        public Int2 GenerationSize => generationSize;
        /// <summary>
        /// Each half-size is rounded down, doubled and increased by one, so each axis is odd. For
        /// example, generationSize (10, 7) gives 11 * 7 = 77 cells, which matches the inclusive
        /// bounds from SetBounds.
        /// </summary>
        public int Size => (generationSize.x / 2 * 2 + 1) * (generationSize.y / 2 * 2 + 1);
        /// <summary>
        /// When the target is missing or is this object, the object's own position is used.
        /// Otherwise the target's offset from this object is used.
        /// </summary>
        private Vector3 TargetPosition => (target == transform || target == null) ? transform.position : target.position - transform.position;

        void Start()
        {
            // Subscribing means a regenerated map rebuilds the MapMesh builders through Refresh.
            if (map)
                map.onMapUpdated += Refresh;

            // In edit mode nothing here calls Refresh at start. It then runs only when the map
            // raises onMapUpdated.
            if (Application.isPlaying)
                Refresh();
        }

        protected override void IntervalUpdate()
        {
            // The target is polled on the base class's update interval rather than every frame.
            UpdateMap();
        }

        void OnDestroy()
        {
            // Unsubscribing stops the map from calling Refresh on a destroyed component.
            if (map)
                map.onMapUpdated -= Refresh;
        }

        public void UpdateMap()
        {
            if (Map == null)
                return;

            var coordinates = map.GetCoordinates(TargetPosition);

            // A target outside the map does nothing, so the last displayed window stays.
            if (currentCoordinates != coordinates && map.GetIndex(coordinates.x, coordinates.y) != -1)
            {
                currentCoordinates = coordinates;
                SetBounds();
                GenerateMap();
            }
        }

        private void SetBounds()
        {
            // Bounds are inclusive. With current cell (50, 50) and generationSize (10, 10), x runs
            // from 45 to 55, which is 11 cells.
            minBounds.x = currentCoordinates.x - (generationSize.x / 2);
            maxBounds.x = currentCoordinates.x + (generationSize.x / 2);
            minBounds.y = currentCoordinates.y - (generationSize.y / 2);
            maxBounds.y = currentCoordinates.y + (generationSize.y / 2);
        }

        private void GenerateMap()
        {
            int index = 0;
            // The workers read these cells under the same lock
            lock (displayedCells)
            {
                // The same list object is reused on every call and passed to both builders.
                displayedCells.Clear();

                for (int x = minBounds.x; x <= maxBounds.x; x++)
                {
                    for (int y = minBounds.y; y <= maxBounds.y; y++)
                    {
                        index = map.GetIndex(x, y);
                        // Cells off the map are skipped, so near the edges the list is shorter
                        // than Size.
                        if (index != -1)
                        {
                            displayedCells.Add(index);
                        }
                    }
                }
            }

            // Both calls only queue work. The meshes are updated later through the onMeshUpdated
            // callbacks.
            mapCollider.Generate(displayedCells);
            mapMesh.Generate(displayedCells);
        }

        void UpdateMesh()
        {
            // Holding the builder's lock stops its worker from rewriting the lists while they are
            // copied.
            lock (mapMesh.threadLock)
            {
                // Callbacks are posted through the dispatcher, so one that arrives for an
                // already-copied version is skipped.
                if (mapVersion < mapMesh.Version)
                {
                    // Clearing first drops the old triangles, so a new vertex list of a different
                    // length can be set without old indexes referring past its end.
                    renderMesh.Clear();
                    mapVersion = mapMesh.Version;
                    renderMesh.SetVertices(mapMesh.vertices);
                    renderMesh.SetTriangles(mapMesh.triangles, 0);
                    renderMesh.SetUVs(0, mapMesh.uvs);
                    renderMesh.RecalculateBounds();
                    renderMesh.RecalculateNormals();
                    meshFilter.sharedMesh = renderMesh;
                }
            }
        }

        void UpdateCollider()
        {
            lock (mapCollider.threadLock)
            {
                if (colliderVersion < mapCollider.Version)
                {
                    colliderMesh.Clear();
                    colliderVersion = mapCollider.Version;
                    colliderMesh.SetVertices(mapCollider.vertices);
                    colliderMesh.SetTriangles(mapCollider.triangles, 0);
                    colliderMesh.RecalculateBounds();
                    colliderMesh.RecalculateNormals();
                    // Reassigning sharedMesh makes the MeshCollider use the newly filled collider
                    // mesh.
                    meshCollider.sharedMesh = colliderMesh;
                }
            }
        }

        public void Refresh()
        {
            // Presized to the largest window, so collecting indexes does not grow the list.
            displayedCells = new List<int>(Size);

            if (!meshCollider)
                meshCollider = GetComponent<MeshCollider>();

            if (!meshFilter)
                meshFilter = GetComponent<MeshFilter>();

            // Building starts on a worker, and Generate waits inside MapMesh until it finishes.
            mapCollider = new MapMesh(map.ColliderTiles, map.ColliderVertices, Size);
            mapCollider.onMeshUpdated += UpdateCollider;
            colliderMesh = new Mesh();
            // The new builder starts at Version 0, so resetting the counter lets its first build
            // through.
            colliderVersion = 0;

            mapMesh = new MapMesh(map.BuildTiles, map.BuildVertices, Size);
            mapMesh.onMeshUpdated += UpdateMesh;
            renderMesh = new Mesh();
            mapVersion = 0;

            // Resetting the current cell lets the next UpdateMap treat the target's cell as a
            // change and fill the new meshes.
            currentCoordinates = new Int2();
        }
    }
}
