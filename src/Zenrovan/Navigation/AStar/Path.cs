/*
 * A walk along the points of an A* path on the ground plane (x, z). Each point has a turn
 * boundary, a line across the path turnDistance before the point: once the walker crosses it, it
 * heads for the next point. The last point's boundary, the finish line, lies stoppingDistance
 * before it instead.
 */
namespace Zenrovan.Navigation.AStar
{
    using UnityEngine;

    public class Path
    {
        public readonly Vector3[] points;
        public readonly Line[] turnBoundaries;
        public readonly int finishLineIndex;

        public Path(Vector3[] waypoints, Vector3 startPosition, float turnDistance, float stoppingDistance)
        {
            points = waypoints;
            turnBoundaries = new Line[points.Length];
            finishLineIndex = turnBoundaries.Length - 1;

            Vector2 previousPoint = ToPlane(startPosition);
            for (int i = 0; i < points.Length; i++)
            {
                Vector2 currentPoint = ToPlane(points[i]);
                Vector2 direction = (currentPoint - previousPoint).normalized;
                Vector2 boundaryPoint = currentPoint - direction * (i == finishLineIndex ? stoppingDistance : turnDistance);
                turnBoundaries[i] = new Line(boundaryPoint, direction);
                previousPoint = currentPoint;
            }
        }

        private static Vector2 ToPlane(Vector3 point)
        {
            return new Vector2(point.x, point.z);
        }

        public void DrawWithGizmos(Vector3 offset)
        {
            for (int i = 0; i < points.Length; i++)
            {
                Gizmos.DrawCube(points[i] + offset, Vector3.one);
                if (i > 0)
                {
                    Gizmos.DrawLine(points[i - 1] + offset, points[i] + offset);
                }
            }
        }
    }
}
