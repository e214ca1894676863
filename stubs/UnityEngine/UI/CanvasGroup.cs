// Stand-in for UnityEngine.CanvasGroup (Unity UI): blocksRaycasts is kept; a group whose serialized
// m_Interactable is false makes the Selectables under it not interactable.
namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;

        internal bool interactable
        {
            get { return m_Interactable; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }
    }
}
