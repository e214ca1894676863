using UnityEngine;

namespace Zenrovan.FauxPhysics{
	public class RigidbodySeperator : MonoBehaviour{
		[Tooltip("The objects to seperate")]
		[SerializeField]
		private GameObject[] seperationObjects;

		///<summary>Seperates all of the seperation objects.</summary>
		public void Seperate(){
			for(int i = 0; i < seperationObjects.Length; i ++){
				SeperateObject(seperationObjects[i]);
			}
		}

		///<summary>Given an object, seperate it.</summary>
		public void SeperateObject(GameObject obj){
			obj.AddComponent<BoxCollider>();
			obj.AddComponent<Rigidbody>();
		}
	}
}
