// Stand-in for UnityEngine.UI.Selectable (Unity UI): interactable (with parent CanvasGroups), navigation
// (explicit neighbours, or the nearest Selectable in the direction for Automatic/Horizontal/Vertical),
// selection through the EventSystem on a left pointer press. Colors are kept, not shown.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler
    {
        internal static readonly List<Selectable> live = new List<Selectable>();

        [SerializeField] private Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };
        [SerializeField] private ColorBlock m_Colors = new ColorBlock { normalColor = Color.white };
        [SerializeField] private bool m_Interactable = true;

        public Navigation navigation
        {
            get { return m_Navigation; }
            set { m_Navigation = value; }
        }

        public ColorBlock colors
        {
            get { return m_Colors; }
            set { m_Colors = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                EventSystem system = EventSystem.current;
                if (!value && system != null && system.currentSelectedGameObject == gameObject) system.SetSelectedGameObject(null);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            live.Add(this);
        }

        protected override void OnDisable()
        {
            live.Remove(this);
            base.OnDisable();
        }

        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.interactable) return false;
                }
            }
            return true;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsInteractable() && navigation.mode != Navigation.Mode.None && EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            }
        }

        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable next = FindSelectableOn(eventData.moveDir);
            if (next != null && next.IsActive()) eventData.selectedObject = next.gameObject;
        }

        private Selectable FindSelectableOn(MoveDirection dir)
        {
            bool horizontal = dir == MoveDirection.Left || dir == MoveDirection.Right;
            if (m_Navigation.mode == Navigation.Mode.Explicit)
            {
                switch (dir)
                {
                    case MoveDirection.Left: return m_Navigation.selectOnLeft;
                    case MoveDirection.Right: return m_Navigation.selectOnRight;
                    case MoveDirection.Up: return m_Navigation.selectOnUp;
                    case MoveDirection.Down: return m_Navigation.selectOnDown;
                    default: return null;
                }
            }
            Navigation.Mode needed = horizontal ? Navigation.Mode.Horizontal : Navigation.Mode.Vertical;
            if (dir == MoveDirection.None || (m_Navigation.mode & needed) == 0) return null;
            Vector3 local = dir == MoveDirection.Left ? Vector3.left : dir == MoveDirection.Right ? Vector3.right : dir == MoveDirection.Up ? Vector3.up : Vector3.down;
            Vector3 direction = transform.rotation * local;
            Selectable best = null;
            float bestScore = 0f;
            foreach (Selectable s in live)
            {
                if (s == null || s == this || !s.IsInteractable() || s.navigation.mode == Navigation.Mode.None) continue;
                Vector3 offset = s.transform.position - transform.position;
                float along = Vector3.Dot(direction, offset);
                if (along <= 0f) continue;
                float score = along / offset.sqrMagnitude;
                if (score > bestScore)
                {
                    bestScore = score;
                    best = s;
                }
            }
            return best;
        }
    }
}
