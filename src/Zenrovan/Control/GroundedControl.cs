/*
 * Combines several IContactControl sources assigned in the inspector into one IContactControl.
 * Contacting is true if any source is in contact and ContactedAll only if every source is, while
 * Contact and ContactPoint come from the first source alone. The sources are resolved in Awake and
 * again whenever the inspector changes.
 */
using UnityEngine;

namespace Zenrovan.Control
{
    public class GroundedControl : MonoBehaviour, IContactControl
    {
        [SerializeField]
        [Tooltip("Point to use for checking if grounded")]
        private Object[] contactObjects;
        private IContactControl[] checkPoints;

        public bool Contacting
        {
            get
            {
                for (int i = 0; i < checkPoints.Length; i++)
                {
                    if (checkPoints[i].Contacting)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool ContactedAll
        {
            get
            {
                for (int i = 0; i < checkPoints.Length; i++)
                {
                    if (!checkPoints[i].Contacting)
                    {
                        return false;
                    }
                }

                // With no sources this returns true, while Contacting returns false.
                return true;
            }
        }

        public Transform Contact
        {
            get { return checkPoints[0].Contact; }
        }

        public Vector3 ContactPoint
        {
            get { return checkPoints[0].ContactPoint; }
        }

        private void Awake()
        {
            OnValidate();
        }

        private void OnValidate()
        {
            checkPoints = contactObjects.Validate<IContactControl>();
        }
    }
}
