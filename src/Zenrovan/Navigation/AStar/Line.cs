/*
 * A line across the ground plane (x, z), facing the direction the walker comes from.
 */
namespace Zenrovan.Navigation.AStar
{
    using UnityEngine;

    public struct Line
    {
        private Vector2 point;
        private Vector2 direction;

        /// <param name="point">A point on the line</param>
        /// <param name="direction">The direction of travel that crosses it</param>
        public Line(Vector2 point, Vector2 direction)
        {
            this.point = point;
            this.direction = direction;
        }

        /// <summary> If the position lies on the line or past it </summary>
        public bool HasCrossedLine(Vector2 position)
        {
            return Vector2.Dot(position - point, direction) >= 0;
        }
    }
}
