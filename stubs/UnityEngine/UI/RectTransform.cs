// Stand-in for UnityEngine.RectTransform (Unity UI): anchors, offsets and a rect worked out from the
// parent's rect (a root screen-space canvas spans the screen); the values are serialized so Instantiate copies them.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] private Vector2 m_AnchoredPosition = Vector2.zero;
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { m_AnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { m_AnchorMax = value; }
        }

        public Vector2 offsetMin
        {
            get { return m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
        }

        public Vector2 offsetMax
        {
            get { return m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
        }

        public Rect rect
        {
            get
            {
                RectTransform parentRect = parent as RectTransform;
                Canvas canvas = GetComponent<Canvas>();
                Vector2 size;
                if (canvas != null && canvas.renderMode != RenderMode.WorldSpace && parentRect == null)
                {
                    size = new Vector2(Screen.width, Screen.height);
                }
                else
                {
                    Vector2 parentSize = parentRect == null ? Vector2.zero : parentRect.rect.size;
                    size = Vector2.Scale(parentSize, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                }
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }
    }
}
