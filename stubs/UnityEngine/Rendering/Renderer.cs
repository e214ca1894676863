// Stand-in for UnityEngine.Renderer and MeshRenderer (Unity engine): plain holders of their
// values; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingLayerID { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }
}
