// Stand-in for UnityEngine.AI.NavMeshAgent, NavMesh and NavMeshHit (Unity's navigation): the whole
// world counts as walkable; an agent keeps its destination and, each frame it is enabled, moves its
// transform straight toward it at its speed until within stoppingDistance.
using System.Linq;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public static class NavMesh
    {
        /// <summary>Every point is on the mesh: the nearest point is the point itself.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        [field: SerializeField] public float speed { get; set; } = 3.5f;
        [field: SerializeField] public float stoppingDistance { get; set; }
        public bool updateRotation { get; set; } = true;
        public Vector3 velocity { get; set; }
        public bool hasPath { get; private set; }
        private Vector3 target;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }

        /// <summary>The straight distance to the destination; 0 without one.</summary>
        public float remainingDistance
        {
            get { return hasPath ? Vector3.Distance(transform.position, target) : 0f; }
        }

        /// <summary>Full speed toward the destination while farther than stoppingDistance, else zero.</summary>
        public Vector3 desiredVelocity
        {
            get { return hasPath && remainingDistance > stoppingDistance ? (target - transform.position).normalized * speed : Vector3.zero; }
        }

        /// <summary>Moves every enabled agent for this frame: Engine.Frame calls it after Update.</summary>
        internal static void UpdateAll()
        {
            foreach (NavMeshAgent agent in Engine.SceneObjects().SelectMany(g => g.components.OfType<NavMeshAgent>()).ToList())
            {
                if (!agent.destroyed && agent.isActiveAndEnabled) agent.Move(Time.deltaTime);
            }
        }

        private void Move(float deltaTime)
        {
            Vector3 step = Vector3.ClampMagnitude(desiredVelocity * deltaTime, Mathf.Max(0f, remainingDistance - stoppingDistance));
            transform.position += step;
            velocity = deltaTime > 0f ? step / deltaTime : Vector3.zero;
            if (updateRotation && new Vector3(step.x, 0f, step.z).sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(new Vector3(step.x, 0f, step.z));
        }
    }
}
