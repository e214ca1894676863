/*
 * Marks grid nodes of a map as blocked while this obstacle is enabled, and frees them again when
 * it is disabled. Each point in the list is a local offset that the object's transform turns into
 * a world position, and GetNode finds the node for that position, so the points move with the
 * object. If no map is assigned, OnEnable looks one up with Map.FindMap. If none is found, nothing
 * is marked and, with debug on, an error is logged. The component runs in edit mode too, so
 * marking also happens in the editor. Disabling frees the nodes marked last, where the object
 * stood then.
 */
using UnityEngine;
using Zenrovan.Collections;
using System.Collections.Generic;

namespace Zenrovan.Navigation.AStar
{
    [ExecuteInEditMode]
    public class MapObstacle : BaseMonoBehaviour
    {
        [SerializeField, Tooltip("The map this obstacle belongs to")]
        private Map map;
        [SerializeField, Tooltip("The layer that the map resides on")]
        private LayerMask mapLayer;
        [SerializeField, Tooltip("All of the points in the object that will render a node unavailable")]
        private List<Vector3> points = new List<Vector3>();
        private Matrix4x4 markedAt;

        private void OnEnable()
        {
            if (!map)
            {
                map = Map.FindMap(transform, mapLayer);
            }

            if (map)
            {
                MarkNodes(false);
            }
            else if (debug)
            {
                Debug.LogError("Could not find map for " + name);
            }
        }

        private void OnDisable()
        {
            if (map)
            {
                MarkNodes(true);
            }
        }

        private void OnDrawGizmos()
        {
            if (!debug || !map)
            {
                return;
            }
            Gizmos.color = Color.red;

            for (int i = 0; i < points.Count; i++)
            {
                Gizmos.DrawCube(transform.TransformPoint(points[i]), Vector3.one);
            }
        }

        /// <summary>
        /// The flag is written directly and no count is kept of other obstacles that share a node,
        /// so whichever call runs last decides that node's state.
        /// </summary>
        private void MarkNodes(bool available)
        {
            if (!available)
                markedAt = transform.localToWorldMatrix;
            for (int i = 0; i < points.Count; i++)
            {
                Node node = map.GetNode(markedAt.MultiplyPoint3x4(points[i]));
                node.available = available;
            }
        }

        private void CheckMap()
        {
            if (!map)
            {
                map = Map.FindMap(transform, mapLayer);

                if (map)
                {
                    MarkNodes(false);
                }
            }
        }
    }
}
