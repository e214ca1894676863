/*
 * Tile geometry types. BuildTile and BuildVertex are the serialized templates produced when the
 * map is generated. MapMesh turns them into DynamicTile and DynamicVertex objects that are shared
 * between tiles. A DynamicVertex records whether it is already in the current output and at which
 * position, so each tile appends only new vertices and then points its triangles at those output
 * positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenrovan.Generation.MapBuilding
{
    [Serializable]
    public class DynamicTile
    {
        public DynamicVertex[] dynamicVerts;
        public DynamicVertex[] dynamicTriangles;

        public DynamicTile(MapMesh map, BuildTile tile, DynamicVertex[] dynamicVertices)
        {
            this.dynamicVerts = new DynamicVertex[tile.Vertices.Length];
            for (int i = 0; i < dynamicVerts.Length; i++)
            {
                // Vertices are looked up by their index in the shared array, so tiles with a
                // common corner index hold the same DynamicVertex.
                this.dynamicVerts[i] = dynamicVertices[tile.Vertices[i].index];
            }
            this.dynamicTriangles = new DynamicVertex[tile.triangles.Count];
            for (int i = 0; i < dynamicTriangles.Length; i++)
            {
                // Triangles keep vertex objects rather than numbers, so their output index can be
                // read after AddTile sets dynamicIndex.
                this.dynamicTriangles[i] = dynamicVertices[tile.triangles[i]];
            }
        }

        public void AddTile(MapMesh map)
        {
            for (int i = 0; i < dynamicVerts.Length; i++)
            {
                // Only the first tile to touch a vertex in a build appends it. For example, two
                // collider tiles sharing an edge add 4 + 2 vertices.
                if (!dynamicVerts[i].showing)
                {
                    dynamicVerts[i].showing = true;
                    dynamicVerts[i].dynamicIndex = map.vertices.Count;
                    map.vertices.Add(dynamicVerts[i].position);
                    map.uvs.Add(dynamicVerts[i].uv);
                    map.displayedVertices.Add(dynamicVerts[i]);
                }
            }
            for (int i = 0; i < dynamicTriangles.Length; i++)
            {
                // Every triangle corner has been given a dynamicIndex by this point, either in the
                // loop above or by an earlier tile.
                map.triangles.Add(dynamicTriangles[i].dynamicIndex);
            }
        }

        public void Reset()
        {
            for (int i = 0; i < dynamicVerts.Length; i++)
            {
                dynamicVerts[i].dynamicIndex = 0;
            }
        }
    }

    [Serializable]
    public class BuildTile
    {
        public BuildVertex topLeft;
        public BuildVertex topRight;
        public BuildVertex bottomRight;
        public BuildVertex bottomLeft;

        public List<int> triangles = new List<int>();
        public List<BuildVertex> vertices = new List<BuildVertex>();

        /// <summary>
        /// When no explicit vertices were added, the four corners are returned in the order
        /// top-left, top-right, bottom-right, bottom-left. A new array is built on each access.
        /// </summary>
        public BuildVertex[] Vertices => (vertices.Count == 0) ? new BuildVertex[]
            { topLeft, topRight, bottomRight, bottomLeft } : vertices.ToArray();

        public void AddTriangle(int a, int b, int c)
        {
            triangles.Add(a);
            triangles.Add(b);
            triangles.Add(c);
        }
        /// <summary>
        /// Uses the last four vertices added, say a, b, c and d, as triangles (a, b, c) and (a, c,
        /// d). Call it right after appending four vertices.
        /// </summary>
        public void AddQuad()
        {
            triangles.Add(vertices[vertices.Count - 4].index);
            triangles.Add(vertices[vertices.Count - 3].index);
            triangles.Add(vertices[vertices.Count - 2].index);
            triangles.Add(vertices[vertices.Count - 4].index);
            triangles.Add(vertices[vertices.Count - 2].index);
            triangles.Add(vertices[vertices.Count - 1].index);
        }
    }

    [Serializable]
    public class DynamicVertex : BuildVertex
    {
        public bool showing;
        /// <summary>
        /// Position of this vertex in MapMesh.vertices for the current build. It is meaningful only
        /// while showing is true.
        /// </summary>
        public int dynamicIndex;

        public DynamicVertex(int index, Vector3 position, Vector2 uv) : base(index, position, uv)
        {
        }

        void OnVertexRemoved(int dynamicIndex)
        {
            // Moves this vertex down one slot when a vertex before it is removed. For example,
            // with index 7, removing 3 gives 6, while removing 9 changes nothing.
            if(this.dynamicIndex > dynamicIndex)
            {
                this.dynamicIndex--;
            }
        }
    }

    [Serializable]
    public class BuildVertex
    {
        /// <summary>
        /// Slot of this vertex in the array it was built in. DynamicTile uses it to find the shared
        /// copy.
        /// </summary>
        public int index;
        public Vector3 position;
        public Vector2 uv;

        public BuildVertex(int index, Vector3 position, Vector2 uv)
        {
            this.index = index;
            this.position = position;
            this.uv = uv;
        }
    }
}
