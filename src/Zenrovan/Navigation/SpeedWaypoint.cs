/*
 * A waypoint trigger. When an agent with the matching key enters, it gives the agent this
 * waypoint's transform as the next target and sets the speed the agent should have on arrival.
 */
using UnityEngine;

namespace Zenrovan.Navigation
{
    public class SpeedWaypoint : Waypoint
    {
        [SerializeField, Tooltip("The desired speed to be upon reaching this waypoint")]
        private float desiredSpeed = 0f;

        protected override void OnTriggerEnter(Collider collider)
        {
            // The agent is searched for anywhere under the entering collider's root, so a child
            // collider of the vehicle still finds it. An agent with a different key is ignored.
            var speedAgent = collider.transform.root.GetComponentInChildren<IWaypointAgent>();

            if (speedAgent != null && speedAgent.Key == key)
            {
                speedAgent.Target = transform;
                speedAgent.DesiredSpeed = desiredSpeed;
            }
        }
    }
}
