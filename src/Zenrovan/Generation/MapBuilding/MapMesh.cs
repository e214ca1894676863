/*
 * Turns a set of map tiles into vertex, uv and triangle lists on thread-pool threads. The
 * constructor queues Initialize, which wraps the serialized vertices and tiles into shared
 * DynamicVertex and DynamicTile objects and then pulses waiters. Generate queues GenerateTiles,
 * which waits for that setup, rebuilds the lists for the given tile indexes, bumps Version and
 * posts onMeshUpdated through the Dispatcher. Readers must hold threadLock while they read the
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Zenrovan.Generation.MapBuilding
{
    [Serializable]
    public class MapMesh
    {
        public DynamicTile[] tiles;
        public List<Vector3> vertices;
        public List<Vector2> uvs;
        public List<int> triangles;
        public List<DynamicVertex> displayedVertices;

        /// <summary>
        /// Guards tiles and every output list. GridMapGenerator locks it too while copying results.
        /// </summary>
        internal object threadLock = new object();

        public event StateChanged onMeshUpdated;

        public int Version { get; private set; }

        public MapMesh(BuildTile[] tiles, BuildVertex[] vertices, int size)
        {
            ThreadPool.QueueUserWorkItem((state) => Initialize(tiles, vertices, size));
        }

        private void Initialize(BuildTile[] tiles, BuildVertex[] vertices, int size)
        {
            Thread.CurrentThread.IsBackground = false;
            lock (threadLock)
            {
                // The capacities allow 12 vertices and 18 indexes per tile. For example, a size of
                // 121 reserves 1452 vertex slots.
                this.vertices = new List<Vector3>(size * 12);
                displayedVertices = new List<DynamicVertex>(size * 12);
                uvs = new List<Vector2>(size * 12);
                triangles = new List<int>(size * 18);

                // Each serialized vertex becomes one DynamicVertex, and every tile that refers to
                // that index shares the same object, so a shared corner is emitted once per build.
                var dynamicVertices = vertices.Select((item) => new DynamicVertex(item.index, item.position, item.uv))
                    .ToArray();
                this.tiles = tiles.Select((item) => new DynamicTile(this, item, dynamicVertices)).ToArray();
                // Wakes any GenerateTiles call that was queued before setup finished.
                Monitor.PulseAll(threadLock);
            }
        }

        public void Generate(List<int> indexes)
        {
            ThreadPool.QueueUserWorkItem((state) => GenerateTiles(indexes));
        }

        private void GenerateTiles(List<int> indexes)
        {
            Thread.CurrentThread.IsBackground = false;
            // Monitor.Wait inside this lock releases it until Initialize pulses, so Generate may
            // be called straight after construction.
            lock (threadLock)
            {
                while (tiles == null) Monitor.Wait(threadLock);
                vertices.Clear();
                triangles.Clear();
                uvs.Clear();
                // Clearing the showing flags makes AddTile emit each vertex again. Without this,
                // vertices left over from the last build would be skipped and their stale indexes
                // reused.
                for (int i = 0; i < displayedVertices.Count; i++)
                {
                    displayedVertices[i].showing = false;
                }
                displayedVertices.Clear();
                // This is the same lock GridMapGenerator takes while filling the index list.
                lock (indexes)
                {
                    for (int i = 0; i < indexes.Count; i++)
                    {
                        tiles[indexes[i]].AddTile(this);
                    }
                }

                // Incremented only after the lists are complete, so a reader that sees the new
                // Version under the lock also sees the whole mesh.
                ++Version;

                if (onMeshUpdated != null)
                    Dispatcher.Instance.InvokeAsync(() => onMeshUpdated());
            }
        }
    }
}
