/*
 * Teleports a group of objects when a chosen object enters this portal's trigger. Activation
 * raises OnTeleportMove with the destination point and this portal's position, and each listening
 * WorldPortalObject keeps its offset to the portal. It then raises OnTeleport, which every portal
 * handles through DisablePortal. All portals share one static flag. A linked portal that its
 * trigger object enters while the flag is off ignores that entry and switches the flag back on, so
 * arriving at the linked portal does not immediately send the group back.
 */
namespace Zenrovan.Generation
{
    using UnityEngine;

    /// <summary>
    /// This class deactivates old objects and moves new object to the portal
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class WorldPortal : MonoBehaviour
    {
        // The position that all transported objects are offset to
        [SerializeField]
        [Tooltip("The position that all transported objects are offset to")]
        private Transform portalTeleportPoint;
        // The object that triggers the portal to activate
        [Tooltip("The object that triggers the portal to activate")]
        [SerializeField]
        private GameObject triggerObject;
        // If the trigger object should be the player
        [SerializeField]
        [Tooltip("If the trigger object should be the player")]
        private bool autoTargetPlayer;
        // We need to disable our portal when its linked
        [Tooltip("If the portal is linked to another one, we need to disable the other one when we teleport")]
        [SerializeField]
        private bool linkedPortal;

        // Static so all reference it
        static bool portalEnabled = true;

        #region Events

        // Our delegates
        public delegate void Teleport(Transform point, Vector3 portalPosition);
        /// <summary>
        /// The event is static, so its listeners are shared by every portal in the scene.
        /// </summary>
        public static event Teleport OnTeleportMove;

        // An event for when we start teleporting
        public static event StateChanged OnTeleport;

        #endregion

        #region Unity Methods

        private void Awake()
        {
            // With autoTargetPlayer, the object tagged Player replaces any assigned trigger
            // object.
            if (autoTargetPlayer)
                triggerObject = GameObject.FindWithTag("Player");
            // Every portal adds its handler to this static event, so one teleport fires all of
            // them, and they all clear the same static flag.
            OnTeleport += DisablePortal;
        } 

        /// <summary>
        /// If we should do something when the collider is triggerd
        /// </summary>
        /// <param name="collider"></param>
        private void OnTriggerEnter(Collider collider)
        {
            // Unlinked portals ignore the flag. Trace: the player enters linked portal A, the
            // group moves to B and the flag turns off. The entry into B is ignored and turns the
            // flag back on, so the next entry works. Other colliders entering a disabled linked
            // portal leave the flag off.
            if (portalEnabled || !linkedPortal)
            {
                if (collider.gameObject == triggerObject)
                {
                    ActivatePortal();
                }
            }
            else if (collider.gameObject == triggerObject)
                portalEnabled = true;
        }

        #endregion

        /// <summary>
        /// Allows us to disable ourselves from the linked portal
        /// </summary>
        public void DisablePortal()
        {
            // The flag is static, so this turns off every linked portal, not just this one.
            portalEnabled = false;
        }

        #region Portal Methods

        /// <summary>
        /// Activates the portal network to transport all linked game objects to a new position
        /// </summary>
        public void ActivatePortal()
        {
            // Send the new position that items should move to
            if(OnTeleportMove != null)
                OnTeleportMove(portalTeleportPoint, transform.position);
            // Notify any linked objects of the change
            if (OnTeleport != null)
                OnTeleport();
        }

        #endregion
    }
}
