// Stand-in for UnityEngine.Collider2D (Unity's 2D physics): a collider keeps its shape and gives
// its world bounds; the 2D queries and trigger messages work on those bounds.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }
}
