namespace Zenrovan.Events
{
    using UnityEngine;

    public class OverlapEvent : MonoBehaviour
    {
        [Tooltip("If we should use 2D physics")]
        [SerializeField]
        private bool is2D;
        [Tooltip("The layers we want to send events to")]
        [SerializeField]
        private LayerMask layerMask;
        [Tooltip("The radius of the overlapping")]
        [SerializeField]
        private float radius = 1.0f;

        // Invokes the overlap physics trigger
        public void InvokeOverlap(Key sendEvent)
        {
            if (is2D)
            {
                OverlapCircle(sendEvent);
            }
            else
            {
                OverlapSphere(sendEvent);
            }
        }

        // Overlap a spherical 3D area around the object
        private void OverlapSphere(Key sendEvent)
        {
            Collider[] colliders = Physics.OverlapSphere(transform.position, radius, layerMask);
            // Send the event
            SendEvent(colliders, sendEvent);
        }

        // Overlap a spherical 2D area around the object
        private void OverlapCircle(Key sendEvent)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, radius, layerMask);
            // Send the event
            SendEvent(colliders, sendEvent);
        }

        // Send the event to all the following components
        private void SendEvent(Component[] components, Key sendEvent)
        {
            for (int i = 0; i < components.Length; i++)
            {
                EventAgent eventAgent = components[i].GetComponent<EventAgent>();
                if (eventAgent)
                {
                    eventAgent.InvokeEvent(sendEvent);
                }
            }
        }
    }

}
