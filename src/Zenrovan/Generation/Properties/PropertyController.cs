/*
 * Derives a numeric id for an object, normally from its position, and passes it to a list of
 * property setters that shape the object from it. On the chosen lifecycle call (Awake, Start or
 * OnEnable) it turns the assigned objects into setters and regenerates the id; SetID instead
 * applies an id given by the caller. The component also runs in edit mode, so the same position
 * gives the same id, and therefore the same applied properties, in the editor and in play.
 */
namespace Zenrovan.Generation.Properties
{
    using UnityEngine;
    using System;

    [ExecuteInEditMode]
    public class PropertyController : MonoBehaviour
    {
        // The position accuraccy
        const float POSITION_ACCURACY = 100; 
        // The unique id that defines us
        [Tooltip("The id for this object")]
        [SerializeField]
        private long id;
        // All of the property objects that we use to set our properties
        // This is extendable so we can add new properties easily
        [Tooltip("The method in which we create the object id")]
        [SerializeField]
        private InitializeMethod initializeMethod;
        // The properties that we are destined to use
        [Tooltip("The property objects that are used to defines this game object")]
        [SerializeField]
        private UnityEngine.Object[] propertyObjects;
        // The property setters from the objects
        IPropertySetter[] propertySetters;

        // Sets our objects on awake if we want to do so
        private void Awake()
        {
            // Each lifecycle method runs the same pair of calls, but only for its own
            // InitializeMethod. Validate must come before GenerateID, because applying the id uses
            // the setters Validate builds.
            if(initializeMethod == InitializeMethod.AWAKE)
            {
                // We cant have this done in the editor as it would cause instance of errors
                Validate();
                GenerateID();
            }
        }

        // Same as awake except with different call times
        private void Start()
        {
            if(initializeMethod == InitializeMethod.START)
            {
                Validate();
                GenerateID();
            }
        }

        // Same as awake and start but with different call times
        private void OnEnable()
        {
            if(initializeMethod == InitializeMethod.ENABLE)
            {
                Validate();
                GenerateID();
            }
        }

        /// <summary>
        /// Validates that we have all prpoerties
        /// </summary>
        private void Validate()
        {
            // Pprovide default for initial load
            if (propertyObjects != null)
            {
                // One setter is made per assigned object, in the same order, so the indexes line
                // up in UpdateObjects.
                propertySetters = new IPropertySetter[propertyObjects.Length];
                for (int i = 0; i < propertySetters.Length; i++)
                {
                    // Validate can rewrite the stored entry through ref as well as return it as a
                    // setter.
                    propertySetters[i] = propertyObjects[i].Validate<IPropertySetter>(ref propertyObjects[i]);
                }
            }
        }

        /// <summary>
        /// Sets the id manually
        /// </summary>
        /// <param name="id"></param>
        public void SetID(long id)
        {
            // The id is applied at once with the setters from the last Validate, or from a
            // Validate run now if none has run yet.
            this.id = id;
            UpdateObjects();
        }

        /// <summary>
        /// Generates the id from the current position of the object
        /// </summary>
        public void GenerateID()
        {
            // Make sure that our ids have some uniqueness to them
            // They could be off by a tiny bit if rounded by long but that probably
            // wont make any 
            var xPos = (int)(transform.position.x * POSITION_ACCURACY);
            // Each coordinate is scaled by 100 and truncated toward zero. Example: x 1.239 gives
            // 123, y -0.5 gives -50, z 2 gives 200.
            var yPos = (int)(transform.position.y * POSITION_ACCURACY);
            // The three sign flags become the leading bitmask, and the absolute values are
            // appended as decimal digits, so the example becomes the bitmask followed by 12350200.
            // Text past the long range, from coordinates in the tens of thousands, wraps into it.
            var zPos = (int)(transform.position.z * POSITION_ACCURACY);

            // Make sure every id is unique based on the value
            var bitmask = new bool[] { xPos >= 0, yPos >= 0, zPos >= 0 }.GetBitmask();

            // Get our id
            id = (long)(System.Numerics.BigInteger.Parse(bitmask + "" + Mathf.Abs(xPos) + "" + Mathf.Abs(yPos) + "" + Mathf.Abs(zPos)) % long.MaxValue);

            // Update our objects
            UpdateObjects();
        }

        // Updates the values of our objects
        private void UpdateObjects()
        {
            // This is for default creation
            if(propertyObjects != null)
            {
                if(propertySetters == null)
                    Validate();
                // Setters run in list order, and each receives the whole GameObject and the id. A
                // null propertyObjects array skips all of them.
                for (int i = 0; i < propertyObjects.Length; i++)
                {
                    // propertySetters is indexed using the length of propertyObjects, so Validate
                    // must have run after the last change to that array.
                    propertySetters[i].Apply(gameObject, id);
                }
            }
        }
    }
}
