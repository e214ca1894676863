using UnityEngine;

namespace Zenrovan.FauxPhysics{
	public class RaycastGroundedControl : MonoBehaviour, IContactControl{
		///<summary>Determines if we are currently grounded.</summary>
		public bool Contacting{get;private set;}
		///<summary>Returns the transform of the object that we are contacting if any.</summary>
		public Transform Contact{get;private set;}
		///<summary>Returns the position of the contact (see Contact) in world space.</summary>
		public Vector3 ContactPoint{get;private set;}

		[Tooltip("Point to use for checking if grounded")]
		[SerializeField]
		private Transform checkPoint;
		[Tooltip("Mask for our checks")]
		[SerializeField]
		private LayerMask layerMask;
		[Tooltip("The distance to check for the ground")]
		[SerializeField]
		private float checkDistance = 0.1f;
		protected RaycastHit hit;

		protected virtual void FixedUpdate(){
			Ray ray = new Ray(checkPoint.position, -transform.up);
			bool grounded = Physics.Raycast(ray, out hit, checkDistance, (int)layerMask);
			Contacting = grounded;
			if(grounded){
				Contact = hit.transform;
				ContactPoint = hit.point;
			}else{
				Contact = null;
			}
		}
	}
}
