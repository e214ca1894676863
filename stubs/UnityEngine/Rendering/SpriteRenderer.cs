// Stand-in for UnityEngine.SpriteRenderer (Unity engine): holds the sprite and how it is drawn; its
// color is kept; nothing is drawn.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }
}
