/*
 * Moves an object along an A* path on a map: on each interval it finds the map under itself if
 * none is set and plans a new path when its target moves or the map's version changes, and every
 * frame it advances to the next path point once the current turn boundary is crossed. Reaching the
 * final boundary ends the path, stops movement and raises onTargetReached once.
 */
namespace Zenrovan.Navigation.AStar
{
    using UnityEngine;

    [RequireComponent(typeof(Movement))]
    public class MapAgent : FastBehaviour, ITargeter
    {
        [Tooltip("If we should debug this object")] [SerializeField]
        private bool debug;
        [SerializeField]
        [Tooltip("The map that our agent will move around")]
        private Map map;
        [SerializeField]
        [Tooltip("The layer that the map resides on")]
        private LayerMask mapLayer;
        private Path path;
        private int pathIndex;
        private Vector3 destinationPosition;
        [SerializeField]
        [Tooltip("The distance from path points to turn at")]
        private float turnDistance = 5f;
        /// <summary>
        /// Starts at -1 so the first check never matches the map's version and a path gets planned.
        /// </summary>
        private int updatedVersion = -1;

        public Target OurTarget { get; set; }

        private Movement movement;

        public event StateChanged onTargetReached;

        private void Awake()
        {
            movement = GetComponent<Movement>();
        }

        protected override void NewUpdate()
        {
            if (path == null) { return; }

            Vector2 position2D = new Vector2(transform.position.x, transform.position.z);
            // A loop rather than a single test, so several boundaries crossed in one frame are all
            // passed before movement is retargeted.
            while (path.turnBoundaries[pathIndex].HasCrossedLine(position2D))
            {
                // The finish line ends the walk instead of advancing, which keeps pathIndex inside
                // the points array.
                if (pathIndex == path.finishLineIndex)
                {
                    ReachedTarget();
                    break;
                }
                pathIndex++;
                movement.Target = new Target(path.points[pathIndex]);
            }
        }

        protected override void IntervalUpdate()
        {
            if (!map)
            {
                map = Map.FindMap(transform, mapLayer);
            }
            if (map)
            {
                if (OurTarget.Position != destinationPosition || updatedVersion != map.Version)
                {
                    FindPath();
                }
            }
        }

        void OnDrawGizmos()
        {
            if (!debug)
            {
                return;
            }

            Gizmos.color = Color.blue;
            if (path != null && map != null)
            {
                path.DrawWithGizmos(map.transform.position + map.transform.up);
            }
        }

        void FindPath()
        {
            if (!OurTarget.IsEmpty)
            {
                // The destination is stored before searching, so a failed search is not retried
                // for the same target unless the map's version changes.
                pathIndex = 0;
                destinationPosition = OurTarget.Position;
                Vector3[] waypoints = map.FindPath(transform.position, OurTarget.Position);
                if (waypoints != null)
                {
                    path = new Path(waypoints, transform.position, turnDistance, movement.StoppingDistance);
                    movement.Move(new Target(path.points[0]));
                    // The version is recorded only after a path was found.
                    updatedVersion = map.Version;
                }
                else if (debug)
                {
                    Debug.Log(name + " could not find path to " + OurTarget.Position);
                }
            }
        }

        public void ClearTarget()
        {
            // An empty target makes FindPath skip planning.
            OurTarget = Target.Empty;
        }

        private void ReachedTarget()
        {
            path = null;
            movement.CanMove = false;
            if (onTargetReached != null) { onTargetReached(); }
        }
    }
}
