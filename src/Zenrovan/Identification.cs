/*
 * Ties a GameObject to an Entity asset and keeps it registered with that entity only while the
 * component is enabled. Through IIdentity it exposes the entity, the entity's runtime type and the
 * GameObject.
 */
namespace Zenrovan
{
    using UnityEngine;
    using System;

    public class Identification : MonoBehaviour, IIdentity
    {
        // The entity that identifies us
        [Tooltip("The entity that is used to define what this object is")]
        [SerializeField]
        protected Entity entity;

        public Entity Key
        {
            get
            {
                return entity;
            }
        }

        public Type Type
        {
            get
            {
                // Returns the runtime type of the assigned entity, so a subclass reports its own
                // type. An unassigned entity throws here.
                return entity.GetType();
            }
        }

        public GameObject RepresentedObject
        {
            get
            {
                return gameObject;
            }
        }

        #region Unity Methods

        private void OnEnable()
        {
            // Enable and disable are paired, and destroying an object also runs OnDisable, so a
            // disabled or destroyed object is deregistered.
            Register();
        }

        private void OnDisable()
        {
            Deregister();
        }

        #endregion

        /// <summary>
        /// Registers this entity to the system
        /// </summary>
        public void Register()
        {
            entity.RegisterEntity(this);
        }

        /// <summary>
        /// Unregisters ourselves from the system
        /// </summary>
        public void Deregister()
        {
            entity.DeregisterEntity(this);
        }
    }
}
