/*
 * Draws an arrow with gizmos: a ray and its head's two barbs.
 */
using UnityEngine;

namespace Zenrovan
{
    public static class DrawArrow
    {
        /// <summary> An arrow from the position along the direction </summary>
        public static void ForGizmo(Vector3 position, Vector3 direction, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20f)
        {
            Vector3 tip = position + direction;
            Gizmos.DrawLine(position, tip);
            Vector3 right = Quaternion.LookRotation(direction) * Quaternion.Euler(0, 180 + arrowHeadAngle, 0) * Vector3.forward;
            Vector3 left = Quaternion.LookRotation(direction) * Quaternion.Euler(0, 180 - arrowHeadAngle, 0) * Vector3.forward;
            Gizmos.DrawLine(tip, tip + right * arrowHeadLength);
            Gizmos.DrawLine(tip, tip + left * arrowHeadLength);
        }
    }
}
