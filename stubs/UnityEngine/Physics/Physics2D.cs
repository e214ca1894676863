// Stand-in for UnityEngine.Physics2D (Unity's 2D physics queries): rays and circle overlaps tested
// in the XY plane against the shapes of the live 2D colliders in the scene, with layer masks;
// triggers are hit and rays starting inside a collider hit it at distance 0 (Unity's defaults).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        internal const int DefaultRaycastLayers = ~4;
        private static readonly TriggerPairs<Collider2D> triggers = new TriggerPairs<Collider2D>("2D");

        internal static void Step()
        {
            triggers.Step(Colliders(~0), c => c.isTrigger, c =>
            {
                Rigidbody2D body = c.attachedBody;
                return body != null && body.bodyType != RigidbodyType2D.Static ? body : null;
            }, (a, b) => a.Overlaps(b));
        }

        internal static void Reset()
        {
            triggers.Clear();
        }

        internal static List<Collider2D> Colliders(int layerMask)
        {
            return Engine.SceneObjects().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0).ToList();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D hit = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            float best = distance;
            foreach (Collider2D c in Colliders(layerMask))
            {
                float d;
                if (!c.Cast(origin, dir, out d) || d > best || hit && d == best) continue;
                best = d;
                hit = new RaycastHit2D { collider = c };
            }
            return hit;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Colliders(layerMask).Where(c => c.Distance(point) <= radius).ToArray();
        }
    }
}
