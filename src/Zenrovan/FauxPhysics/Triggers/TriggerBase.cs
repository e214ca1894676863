/*
 * Base of the trigger zones: whether the zone works in 2D or 3D, its own collider, and the filter
 * that decides which objects can set it off (their layer must be in layerFilter).
 */
using UnityEngine;

namespace Zenrovan.FauxPhysics.Triggers
{
    /// <summary> A zone that reacts to the objects that pass its filters </summary>
    public class TriggerBase : BaseMonoBehaviour
    {
        [Tooltip("If the trigger uses 2D physics")]
        [SerializeField]
        public bool is2D;
        [Tooltip("The layers of the objects that can set off the trigger")]
        [SerializeField]
        protected LayerMask layerFilter = ~0;

        /// <summary> If the object passes the filters </summary>
        public bool CheckFilters(GameObject obj)
        {
            return layerFilter.ContainsLayer(obj.layer);
        }

        /// <summary> The zone's own collider, 2D or 3D by is2D </summary>
        protected Component GetTrigger()
        {
            return is2D ? (Component)GetComponent<Collider2D>() : GetComponent<Collider>();
        }
    }
}
