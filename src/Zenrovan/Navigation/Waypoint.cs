/*
 * Base of the waypoint triggers: the key of the agents it serves, and what it does when one of
 * them enters its trigger.
 */
using UnityEngine;

namespace Zenrovan.Navigation
{
    public abstract class Waypoint : MonoBehaviour
    {
        [SerializeField, Tooltip("The key of the agents that this waypoint directs")]
        protected Entity key;

        protected abstract void OnTriggerEnter(Collider collider);
    }
}
