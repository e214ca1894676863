/*
 * Applies a constant local-space force to the root Rigidbody each physics step until its fuel runs
 * out. It can require that an IContactControl on this object reports contact, and it exposes the
 * remaining fuel as Mass.
 */
using UnityEngine;

namespace Zenrovan.FauxPhysics{
	public class Thruster : MonoBehaviour, IInitializable, IMassObject{
		public float Mass{get{return fuel;}}
		public bool Initialized{get{return rBody;}}
		[Tooltip("If we must be grounded to be enabled")]
		[SerializeField]
		private bool mustBeGrounded;

		[Tooltip("The point to apply the force")]
		[SerializeField]
		private Transform forcePoint;
		[Tooltip("The force that we will apply")]
		[SerializeField]
		private Vector3 force;

		private Rigidbody rBody;
		private IContactControl groundedControl;

		[Tooltip("The amount of fuel we have to burn")]
		[SerializeField]
		private float fuel = 1;
		[Tooltip("The rate at which we burn fuel in seconds")]
		[SerializeField]
		private float fuelRate = 0.1f;

		private void Awake(){
			Initialize();
		}

		private void FixedUpdate(){
			if(fuel <= 0){
				return;
			}
			if(rBody){
				// Without an IContactControl the grounded requirement is ignored.
				if(!mustBeGrounded || groundedControl == null || groundedControl.Contacting){
					rBody.AddForce(transform.TransformVector(force), ForceMode.Force);
				}
			}
			// Fuel burns every step even when no force is applied: fuel 1 at rate 0.1 lasts about
			// 10 seconds.
			fuel -= Time.deltaTime * fuelRate;
		}

		public void Initialize(){
			rBody = transform.root.GetComponent<Rigidbody>();
			groundedControl = GetComponent<IContactControl>();
		}
	}
}
