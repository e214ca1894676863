using System.Collections;
using UnityEngine;

namespace Zenrovan.FauxPhysics{
	public class RaycastSpring : MonoBehaviour{
		///<summary>Determines if the suspension is currently grounded.</summary>
		public bool Grounded{get;private set;}
		[Tooltip("The compression graph that the spring follows")]
		[SerializeField]
		private AnimationCurve compressionGraph;

		[Tooltip("The rebound force of the spring (or K)")]
		[SerializeField]
		[Header("Spring")]
		protected float rebound = 5000;
		[Tooltip("The length of the spring")]
		[SerializeField]
		protected float length = 0.5f;
		[Tooltip("The max force that the spring can exert")]
		[SerializeField]
		private float maxForce = 4000;
		[Tooltip("The damping force that slows the spring movement (shock absorber)")]
		[SerializeField]
		protected float damping = 200;
		[Tooltip("The direction that the spring faces")]
		[SerializeField]
		protected Vector3 direction = -Vector3.up;

		[Tooltip("The rigid body that this spring is attached to")]
		[SerializeField]
		[Header("Rigidbody")]
		private Rigidbody rBody;
		[Tooltip("The point to apply the force on the rigidbody")]
		[SerializeField]
		private Transform forcePoint;

		[SerializeField]
		[Tooltip("If we should draw spring information")]
		private bool debug;

		[SerializeField]
		[Tooltip("The connected object that should move with this spring (ie. wheel) this is optional")]
		[Header("Connected Body (Wheel Mesh)")]
		private Transform connectedBody;
		[SerializeField]
		[Tooltip("The distance we are from the connected body")]
		private float connectedBodyOffset;

		[SerializeField]
		[Tooltip("Which layers that the spring can interact with")]
		protected LayerMask layerMask;

		protected Ray springRay;
		protected RaycastHit springHit;
		private Vector3 connectedBodyDefaultPosition;
		private Vector3 worldDirection;

		private Vector3 appliedForce;
		private float force;
		private float dampingForce;
		private float springSpeed;
		private float lastDistance;
		private float easeInMultiplier;
		private float predictedSpeed;

		private float lastRaycastTime;

		protected virtual void Awake(){
			if(connectedBody){
				connectedBodyDefaultPosition = connectedBody.localPosition;
			}
			rBody.Sleep();
		}

		private void Update(){
			if(!rBody){
				return;
			}
			SpringRayCheck();
			if(Grounded && connectedBody){
				connectedBody.localPosition = (connectedBodyDefaultPosition + direction * springHit.distance) - (direction * connectedBodyOffset);
			}else if(connectedBody){
				connectedBody.localPosition = (connectedBodyDefaultPosition + direction * length) - (direction * connectedBodyOffset);
			}
		}

		protected virtual void FixedUpdate(){
			if(!rBody){
				return;
			}
			SpringRayCheck();
			if(length == 0){
				return;
			}
			if(Grounded){
				float compression = (length - springHit.distance) / length;
				compression *= compressionGraph.Evaluate(compression);
				force = -rebound * compression;
				springSpeed = (springHit.distance - lastDistance) / Time.fixedDeltaTime;
				springSpeed -= force * Time.fixedDeltaTime / rBody.mass / 8;
				dampingForce = damping * springSpeed;
				appliedForce = Mathf.Clamp(force + dampingForce, -maxForce, maxForce) * worldDirection * Time.fixedDeltaTime;
				rBody.AddForceAtPosition(appliedForce, forcePoint.position, ForceMode.Force);
			}
			lastDistance = springHit.distance;
		}

		private void OnDrawGizmos(){
			if(debug){
				Gizmos.color = Color.yellow;
				Gizmos.DrawLine(transform.position, transform.position + transform.TransformDirection(direction) * springHit.distance);
			}
		}

		///<summary>Set the spring.</summary>
		///<param name="rBody">The rigidbody to reference.</param>
		///<param name="rebound">New rebound value.</param>
		///<param name="length">New length value.</param>
		///<param name="damping">New damping value.</param>
		///<param name="direction">The spring direction.</param>
		///<param name="layerMask">The layers to check within.</param>
		///<param name="compressionGraph">The supsension to use.</param>
		public void Set(Rigidbody rBody, float rebound, float length, float damping, Vector3 direction, LayerMask layerMask, AnimationCurve compressionGraph){
			this.rBody = rBody;
			this.rebound = rebound;
			this.length = length;
			this.damping = damping;
			this.direction = direction;
			this.layerMask = layerMask;
			this.compressionGraph = compressionGraph;
		}

		///<summary>Sets all other springs on the parents similar group.</summary>
		public void ApplyToSiblingSprings(){
			foreach(RaycastSpring spring in transform.parent.GetComponentsInChildren<RaycastSpring>()){
				spring.Set(rBody, rebound, length, damping, direction, layerMask, compressionGraph);
			}
		}

		///<summary>Sets all other springs on the rigidbodies similar group.</summary>
		public void ApplyToAllRigidbodySprings(){
			foreach(RaycastSpring spring in transform.root.GetComponentsInChildren<RaycastSpring>()){
				spring.Set(rBody, rebound, length, damping, direction, layerMask, compressionGraph);
			}
		}

		///<summary>Adds enough force to the rigidBody to no longer feel the springs effects.</summary>
		public void PopSpring(){
			rBody.AddForceAtPosition(-direction * rBody.mass * 100, transform.position);
		}

		///<summary>Adds enough force to the rigidBody to no longer feel the springs effects.</summary>
		public void PopRigidbody(){
			rBody.AddForce(-direction * rBody.mass * 100);
		}

		///<summary>Adds enough force to the rigidBody to feel the springs effects.</summary>
		public void CompressSpring(){
			rBody.AddForceAtPosition(direction * rBody.mass * 100, transform.position);
		}

		///<summary>Adds enough force to the rigidBody to feel the springs effects.</summary>
		public void CompressRigidBody(){
			rBody.AddForce(direction * rBody.mass * 100);
		}

		///<summary>Attempts to find the rigid body on the root of this object.</summary>
		public void AttachToRootRigidbody(){
			rBody = transform.root.GetComponent<Rigidbody>();
		}

		///<summary>Removes our refernce to the rigidbody.</summary>
		public void RemoveRigidbodyConnection(){
			rBody = null;
		}

		///<summary>Sets the spring length.</summary>
		///<param name="length">The spring length.</param>
		public void SetLength(float length){
			this.length = length;
		}

		private void SpringRayCheck(){
			if(Time.fixedTime != lastRaycastTime){
				worldDirection = transform.TransformDirection(direction);
				springRay.origin = transform.position;
				springRay.direction = worldDirection;
				Grounded = Physics.Raycast(springRay, out springHit, length, (int)layerMask);
				lastRaycastTime = Time.fixedTime;
			}
		}

		private IEnumerator EaseSuspensionForceIn(){
			float waitTime = 0.1f;
			float multiplierIncrease = 0.1f;
			while(easeInMultiplier < 1){
				easeInMultiplier += multiplierIncrease;
				yield return new WaitForSeconds(waitTime);
			}
		}
	}
}
