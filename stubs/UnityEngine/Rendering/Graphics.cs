// Stand-in for UnityEngine.Graphics (Unity engine): DrawMesh calls are recorded for the frame they are
// made in (the list starts over on the first call of a new frame); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Graphics
    {
        internal struct MeshDraw
        {
            public Mesh mesh;
            public Matrix4x4 matrix;
            public Material material;
            public int layer;
        }

        internal static readonly List<MeshDraw> drawn = new List<MeshDraw>();
        private static int drawnFrame = -1;

        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer)
        {
            if (drawnFrame != Time.frameCount) drawn.Clear();
            drawnFrame = Time.frameCount;
            drawn.Add(new MeshDraw { mesh = mesh, matrix = matrix, material = material, layer = layer });
        }

        internal static void Reset()
        {
            drawn.Clear();
            drawnFrame = -1;
        }
    }
}
