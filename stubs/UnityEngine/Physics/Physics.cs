// Stand-in for UnityEngine.Physics (Unity's 3D physics queries): rays, sphere casts and overlaps
// tested against the world bounds of the live colliders in the scene, with layer masks and
// trigger rules (UseGlobal hits triggers, Unity's default); also runs the trigger step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public static class Physics
    {
        internal const int DefaultRaycastLayers = ~4;
        private const int AllLayers = ~0;
        private static readonly TriggerPairs<Collider> triggers = new TriggerPairs<Collider>("");

        /// <summary>The trigger pass of a fixed step, 3D and 2D: Engine.Frame calls it after each FixedUpdate pass.</summary>
        internal static void Step()
        {
            triggers.Step(Colliders(AllLayers, QueryTriggerInteraction.Collide), c => c.isTrigger, c => c.attachedBody, (a, b) => a.bounds.Intersects(b.bounds));
            Physics2D.Step();
        }

        internal static void Reset()
        {
            triggers.Clear();
            Physics2D.Reset();
        }

        internal static List<Collider> Colliders(int layerMask, QueryTriggerInteraction query)
        {
            return Engine.SceneObjects().SelectMany(g => g.components.OfType<Collider>())
                .Where(c => c.Live && (layerMask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && query == QueryTriggerInteraction.Ignore)).ToList();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray, 0f, out hitInfo, maxDistance, layerMask, queryTriggerInteraction, null);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(new Ray(origin, direction), 0f, out hitInfo, maxDistance, layerMask, queryTriggerInteraction, null);
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray, radius, out hitInfo, maxDistance, layerMask, queryTriggerInteraction, null);
        }

        /// <summary>The nearest collider whose bounds the ray (swept by a sphere of radius) meets within maxDistance; as in Unity, colliders around the start are not hit.</summary>
        internal static bool Cast(Ray ray, float radius, out RaycastHit hit, float maxDistance, int layerMask, QueryTriggerInteraction query, Rigidbody ignore)
        {
            hit = new RaycastHit();
            float best = maxDistance;
            foreach (Collider c in Colliders(layerMask, query))
            {
                Bounds b = c.bounds, grown = b;
                grown.Expand(2f * radius);
                float d;
                if (ignore != null && c.attachedBody == ignore || (b.ClosestPoint(ray.origin) - ray.origin).sqrMagnitude <= radius * radius || !grown.IntersectRay(ray, out d)) continue;
                d = Mathf.Max(d, 0f);
                for (int i = 0; i < 64 && grown.Contains(ray.GetPoint(d)) && radius > 0f; i++)
                {
                    float gap = Vector3.Distance(ray.GetPoint(d), b.ClosestPoint(ray.GetPoint(d))) - radius;
                    if (gap < 1e-5f) break;
                    d += gap;
                }
                Vector3 center = ray.GetPoint(d), point = b.ClosestPoint(center);
                if (!grown.Contains(center) || d > best || hit.collider != null && d == best) continue;
                best = d;
                hit = new RaycastHit { collider = c, distance = d, point = point, normal = point != center ? (center - point).normalized : FaceNormal(b, point, ray.direction) };
            }
            return hit.collider != null;
        }

        private static Vector3 FaceNormal(Bounds b, Vector3 p, Vector3 direction)
        {
            Vector3 d = p - b.center, e = b.extents, n = Vector3.zero;
            int axis = 0;
            float most = -1f;
            for (int i = 0; i < 3; i++)
            {
                float f = e[i] > 0f ? Mathf.Abs(d[i]) / e[i] : 1f;
                if (f > most)
                {
                    most = f;
                    axis = i;
                }
            }
            n[axis] = d[axis] != 0f ? Mathf.Sign(d[axis]) : -Mathf.Sign(direction[axis]);
            return n;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Colliders(layerMask, queryTriggerInteraction).Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(OverlapSphere(position, radius, layerMask, queryTriggerInteraction), results);
        }

        /// <summary>The oriented box is tested against each collider's bounds on the six face axes.</summary>
        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation, int mask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3[] axes = { Vector3.right, Vector3.up, Vector3.forward, orientation * Vector3.right, orientation * Vector3.up, orientation * Vector3.forward };
            return Fill(Colliders(mask, queryTriggerInteraction).Where(c => !axes.Any(l =>
            {
                Bounds b = c.bounds;
                float boundsReach = b.extents.x * Mathf.Abs(l.x) + b.extents.y * Mathf.Abs(l.y) + b.extents.z * Mathf.Abs(l.z);
                float boxReach = halfExtents.x * Mathf.Abs(Vector3.Dot(axes[3], l)) + halfExtents.y * Mathf.Abs(Vector3.Dot(axes[4], l)) + halfExtents.z * Mathf.Abs(Vector3.Dot(axes[5], l));
                return Mathf.Abs(Vector3.Dot(center - b.center, l)) > boundsReach + boxReach;
            })).ToArray(), results);
        }

        private static int Fill(Collider[] found, Collider[] results)
        {
            int n = Math.Min(found.Length, results.Length);
            Array.Copy(found, results, n);
            return n;
        }
    }
}
