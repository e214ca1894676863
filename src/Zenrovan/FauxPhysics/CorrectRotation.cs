/*
 * Pushes the root Rigidbody back toward upright every physics step by adding torque that turns its
 * up axis toward a target. The target is world up, or the surface normal under this object, found
 * by a raycast straight down or along its own down axis. Initialize must run before FixedUpdate
 * uses the body, and Awake does this.
 */
using UnityEngine;

namespace Zenrovan.FauxPhysics{
	public class CorrectRotation : MonoBehaviour, IInitializable{
		public bool Initialized{get{return false;}}
		private enum UpDirection{WORLD_UP, GROUND_UP, LOCAL_GROUND_UP}

		[Tooltip("Mode to use for correcting the direction")]
		[SerializeField]
		private UpDirection correctionDirection;

		private Rigidbody rBody;
		[Tooltip("The amount of force to apply to rotation")]
		[SerializeField]
		private float force = 5;

		private void Awake(){
			Initialize();
		}

		private void FixedUpdate(){
			switch(correctionDirection){
				case UpDirection.WORLD_UP:
					ApplyWorldUpCorrection();
					break;
				case UpDirection.GROUND_UP:
					ApplyGroundUpCorrection();
					break;
				case UpDirection.LOCAL_GROUND_UP:
					ApplyLocalGroundUpCorrection();
					break;
			}
		}

		public void Initialize(){
			rBody = transform.root.GetComponent<Rigidbody>();
		}

		private void ApplyWorldUpCorrection(){
			// The quaternion's x, y, z part is the turn axis scaled by the sine of half the tilt,
			// so torque grows with tilt: a 90 degree tilt gives about 0.71 times force.
			Quaternion rot = Quaternion.FromToRotation(rBody.transform.up, Vector3.up);
			rBody.AddTorque(new Vector3(rot.x, rot.y, rot.z) * force);
		}

		private void ApplyGroundUpCorrection(){
			Ray ray = new Ray(transform.position, Vector3.down);
			CorrectWithRaycast(ray);
		}

		private void ApplyLocalGroundUpCorrection(){
			Ray ray = new Ray(transform.position, -transform.up);
			CorrectWithRaycast(ray);
		}

		private void CorrectWithRaycast(Ray ray){
			RaycastHit hitInfo;
			// A miss within 100 units, or no body, applies nothing; a mask of -1 hits every layer.
			if(rBody && Physics.Raycast(ray, out hitInfo, 100, -1)){
				Quaternion rot = Quaternion.FromToRotation(rBody.transform.up, hitInfo.normal);
				rBody.AddTorque(new Vector3(rot.x, rot.y, rot.z) * force);
			}
		}
	}
}
