// Stand-in for UnityEngine.SpriteRenderer (Unity engine): holds the sprite and how it is drawn; its
// bounds are the sprite's.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Vector2 drawSize;
        [SerializeField] private bool sizeSet;

        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public Color color { get; set; } = Color.white;
        [field: SerializeField] public bool flipX { get; set; }
        [field: SerializeField] public bool flipY { get; set; }

        /// <summary>The drawn size; the sprite's own size until one is set.</summary>
        public Vector2 size
        {
            get { return sizeSet || sprite == null ? drawSize : (Vector2)sprite.bounds.size; }
            set
            {
                drawSize = value;
                sizeSet = true;
            }
        }

        internal override Bounds LocalBounds()
        {
            return sprite != null ? sprite.bounds : new Bounds();
        }
    }
}
