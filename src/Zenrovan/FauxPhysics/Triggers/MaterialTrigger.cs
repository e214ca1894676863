/*
 * Fires a per-material event when a collider that passes the base filters enters the zone. The
 * event is chosen by the entering collider's shared physic material. Awake copies the inspector
 * array into a dictionary keyed by material. The 3D and 2D enter callbacks both route into
 * OnEnter, each only when is2D matches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan.FauxPhysics.Triggers
{
    public class MaterialTrigger : TriggerBase
    {
        /// <summary>
        /// Inspector pairing of one physic material with the event raised when a collider using it
        /// enters.
        /// </summary>
        [System.Serializable]
        private class MaterialEvent
        {
            [Tooltip("Material to react to")]
            public PhysicMaterial material;

            [Tooltip("When we collide with the given material")]
            public UnityEvent onMaterialEntered;
        }

        [Tooltip("All of the triggers for each material")]
        [SerializeField]
        private MaterialEvent[] materialTriggers;

        private Dictionary<PhysicMaterial, MaterialEvent> materialEvents = new Dictionary<PhysicMaterial, MaterialEvent>();

        private void Awake()
        {
            for (int i = 0; i < materialTriggers.Length; i++)
            {
                // Dictionary.Add throws on a duplicate key, so two entries with the same material
                // stop Awake there and later entries are never registered.
                materialEvents.Add(materialTriggers[i].material, materialTriggers[i]);
            }
        }

        private void OnTriggerEnter(Collider collider)
        {
            if (!is2D)
            {
                OnEnter(collider);
            }
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (is2D)
            {
                OnEnter(collider);
            }
        }

        protected virtual bool OnEnter(Component collider)
        {
            if (debug)
            {
                print("Trigger entered on " + name + " by " + collider.name + " and filtering = " + CheckFilters(collider.gameObject));
            }

            // A collider rejected by the filters fires nothing and reports false.
            if (!CheckFilters(collider.gameObject))
            {
                return false;
            }

            // The null check below comes first because a dictionary lookup with a null key would
            // throw.
            Collider c = collider as Collider;
            // Hit a material that has something set for it
            if (c != null && c.sharedMaterial != null && materialEvents.ContainsKey(c.sharedMaterial))
            {
                materialEvents[c.sharedMaterial].onMaterialEntered.Invoke();
            }

            return true;
        }
    }
}
