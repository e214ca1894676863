// Stand-in for the UnityEngine.Serialization namespace (Unity engine): BlockButtonController imports it and uses none of
// its types; one of Unity's, bare, makes the namespace exist.
namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : System.Attribute
    {
    }
}
