// Stand-in for UnityEngine.GUI (Unity's immediate-mode GUI): nothing is drawn and the host has no
// pointer for it, so a button is never clicked.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }
}
