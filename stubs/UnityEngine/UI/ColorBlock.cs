// Stand-in for UnityEngine.UI.ColorBlock (Unity UI): the transition colors a Selectable keeps.
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        [SerializeField] private Color m_NormalColor;

        public Color normalColor
        {
            get { return m_NormalColor; }
            set { m_NormalColor = value; }
        }
    }
}
