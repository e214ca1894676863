// Stand-in for UnityEngine.UI.Text (Unity UI): keeps its string (null becomes empty, as in Unity).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
