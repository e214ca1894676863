// Stand-in for UnityEngine.Mesh, MeshFilter and CombineInstance (Unity engine): mesh data kept, bounds
// and normals computed for real, CombineMeshes merges the meshes through their matrices.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] verts = new Vector3[0];
        private Vector3[] norms = new Vector3[0];
        private Vector2[] uvs = new Vector2[0];
        private Color[] cols = new Color[0];
        private int[] tris = new int[0];

        public Bounds bounds { get; set; }
        public int vertexCount { get { return verts.Length; } }

        public Vector3[] vertices
        {
            get { return (Vector3[])verts.Clone(); }
            set { verts = (Vector3[])value.Clone(); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])norms.Clone(); }
            set { norms = (Vector3[])value.Clone(); }
        }

        /// <summary>Setting the triangles recalculates the bounds, as in Unity.</summary>
        public int[] triangles
        {
            get { return (int[])tris.Clone(); }
            set
            {
                tris = (int[])value.Clone();
                RecalculateBounds();
            }
        }

        public void SetVertices(List<Vector3> inVertices) { verts = inVertices.ToArray(); }
        public void SetTriangles(List<int> inTriangles, int submesh) { triangles = inTriangles.ToArray(); }
        public void SetUVs(int channel, List<Vector2> inUVs) { if (channel == 0) uvs = inUVs.ToArray(); }

        public void Clear()
        {
            verts = new Vector3[0];
            norms = new Vector3[0];
            uvs = new Vector2[0];
            cols = new Color[0];
            tris = new int[0];
            bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Bounds b = new Bounds(verts[0], Vector3.zero);
            foreach (Vector3 v in verts) b.Encapsulate(v);
            bounds = b;
        }

        /// <summary>Each vertex gets the normalized sum of the area-weighted normals of its triangles.</summary>
        public void RecalculateNormals()
        {
            Vector3[] sum = new Vector3[verts.Length];
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                Vector3 a = verts[tris[i]], b = verts[tris[i + 1]], c = verts[tris[i + 2]];
                Vector3 n = Vector3.Cross(b - a, c - a);
                sum[tris[i]] += n;
                sum[tris[i + 1]] += n;
                sum[tris[i + 2]] += n;
            }
            norms = sum.Select(n => n.normalized).ToArray();
        }

        public void CombineMeshes(CombineInstance[] combine)
        {
            List<CombineInstance> parts = combine.Where(c => c.mesh != null).ToList();
            bool hasNormals = parts.Any(c => c.mesh.norms.Length > 0);
            bool hasUVs = parts.Any(c => c.mesh.uvs.Length > 0);
            bool hasColors = parts.Any(c => c.mesh.cols.Length > 0);
            List<Vector3> v = new List<Vector3>(), n = new List<Vector3>();
            List<Vector2> uv0 = new List<Vector2>();
            List<Color> col = new List<Color>();
            List<int> t = new List<int>();
            foreach (CombineInstance part in parts)
            {
                Mesh m = part.mesh;
                Matrix4x4 normalMatrix = part.transform.inverse.transpose;
                int offset = v.Count;
                for (int i = 0; i < m.verts.Length; i++)
                {
                    v.Add(part.transform.MultiplyPoint3x4(m.verts[i]));
                    if (hasNormals) n.Add(i < m.norms.Length ? normalMatrix.MultiplyVector(m.norms[i]).normalized : Vector3.zero);
                    if (hasUVs) uv0.Add(i < m.uvs.Length ? m.uvs[i] : Vector2.zero);
                    if (hasColors) col.Add(i < m.cols.Length ? m.cols[i] : Color.white);
                }
                t.AddRange(m.tris.Select(index => index + offset));
            }
            verts = v.ToArray();
            norms = n.ToArray();
            uvs = uv0.ToArray();
            cols = col.ToArray();
            triangles = t.ToArray();
        }

        internal Mesh Copy()
        {
            return new Mesh { name = name, verts = verts, norms = norms, uvs = uvs, cols = cols, tris = tris, bounds = bounds };
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    /// <summary>Reading mesh gives the filter its own copy of a shared mesh, as in Unity.</summary>
    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh shared;
        private Mesh owned;

        public Mesh sharedMesh
        {
            get { return shared; }
            set { shared = value; }
        }

        public Mesh mesh
        {
            get
            {
                if (shared == null) shared = owned = new Mesh();
                else if (!ReferenceEquals(shared, owned))
                {
                    owned = shared.Copy();
                    owned.name = shared.name + " Instance";
                    shared = owned;
                }
                return shared;
            }
            set { shared = value; }
        }
    }
}
