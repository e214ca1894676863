/*
 * Helpers that UnityEvents can call to move, rotate, scale, reparent and deactivate this object.
 * Start records the world position so ReturnToOriginalPosition can restore it, and AttachToObject
 * invokes the new parent's onHeirarchyChanged when that parent has this component too.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan
{
    public class TransformExtension : ComponentExtension
    {
        [Tooltip("Methods to invoke when this objects heirarchy changes")]
        [SerializeField]
        public UnityEvent onHeirarchyChanged;

        private Vector3 originalPosition;

        void Start()
        {
            originalPosition = transform.position;
        }

        public void DeactivateAfterSeconds(float seconds)
        {
            // Invoke finds Deactivate by its name, so renaming that private method stops the
            // delayed deactivation.
            Invoke("Deactivate", seconds);
        }

        public void ApplyRandomRotation(Vector3 axis)
        {
            // The rotation is the cross product of random Euler angles with axis, so it is
            // perpendicular to axis: for axis (0,1,0) and angles (a,b,c) it rotates by (-c,0,a).
            transform.Rotate(Vector3.Cross(Random.rotation.eulerAngles, axis));
        }

        public void RotateXLocal(float rotation)
        {
            transform.Rotate(Vector3.right, rotation, Space.Self);
        }

        public void Grow(float amount)
        {
            transform.localScale *= amount;
        }

        public void MoveToRandomPointOnMeshCollider(MeshCollider meshCollider)
        {
            // Takes a point up to 100 units away and clamps it onto the collider's bounding box,
            // not its mesh; a point already inside the box is kept.
            transform.position = meshCollider.ClosestPointOnBounds((Random.insideUnitSphere * 100f) + transform.position);
        }

        public void SetPosition(Transform position)
        {
            transform.position = position.position;
        }

        public void SetPositionAndParent(Transform position)
        {
            transform.SetParent(position);
            transform.position = position.position;
        }

        public void ResetPosition()
        {
            transform.position = Vector3.zero;
        }

        public void ReturnToOriginalPosition()
        {
            // Called before Start, this moves the object to the origin, because originalPosition
            // is still zero.
            transform.position = originalPosition;
        }

        public void SetChildrenScales(float scale)
        {
            Vector3 newScale = new Vector3(scale, scale, scale);
            // The result includes this object's own transform and skips inactive children.
            Transform[] childTransforms = GetComponentsInChildren<Transform>();
            for (int i = 0; i < childTransforms.Length; i++)
            {
                childTransforms[i].localScale = newScale;
            }
        }

        public void AttachToObject(string tag)
        {
            GameObject obj = GameObject.FindGameObjectWithTag(tag);
            if (obj)
            {
                // Assigning parent keeps the world position.
                this.transform.parent = obj.transform;

                // If the new parent has TransformExtension attached, invoke its callback functions
                var parentExtension = obj.GetComponent<TransformExtension>();
                if (parentExtension)
                {
                    parentExtension.onHeirarchyChanged.Invoke();
                }
            }
        }

        public void RemoveParent()
        {
            transform.SetParent(null);
        }

        private void Deactivate()
        {
            gameObject.SetActive(false);
        }
    }
}
