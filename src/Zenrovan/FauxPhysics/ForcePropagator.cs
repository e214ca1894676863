/*
 * Relays each applied force to every IForceReceiver found below it at Awake, so the hierarchy acts
 * as a single receiver.
 */
using UnityEngine;

namespace Zenrovan.FauxPhysics{
	public class ForcePropagator : MonoBehaviour, IForceReceiver, IInitializable{
		public bool Initialized{get{return false;}}
		private IForceReceiver[] receivers;

		private void Awake(){
			Initialize();
		}

		public void Initialize(){
			// GetComponentsInChildren includes this object, so filtering itself out stops
			// ApplyForce from calling itself forever.
			receivers = System.Array.FindAll(GetComponentsInChildren<IForceReceiver>(), receiver => receiver != (IForceReceiver)this);
		}

		public void ApplyForce(Vector3 position, Vector3 force){
			for(int i = 0; i < receivers.Length; i ++){
				receivers[i].ApplyForce(position, force);
			}
		}
	}
}
