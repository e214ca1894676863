/*
 * Fires UnityEvents when the base class's ground raycast lands on a collider whose physics
 * material differs from the last one seen. The matching reaction is found in a lookup built once
 * in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Zenrovan.FauxPhysics{
	public class GroundSubstanceReactions : RaycastGroundedControl{
		[Serializable]
		private class SubstanceReaction{
			[Tooltip("The substance that we will be entering")]
			public PhysicMaterial substance;
			[Tooltip("Methods to invoke when we enter the selected substance")]
			public UnityEvent onEnterSubstance;
		}

		[Tooltip("All of the reactions that will occur")]
		[SerializeField]
		private SubstanceReaction[] substanceReactions;

		private Dictionary<PhysicMaterial, SubstanceReaction> reactions = new Dictionary<PhysicMaterial, SubstanceReaction>();

		///<summary>Returns the physics material of the most recent substance that we contacted.</summary>
		public PhysicMaterial CurrentSubstance{get;private set;}

		private void Awake(){
			for(int i = 0; i < substanceReactions.Length; i ++){
				// Dictionary.Add throws on a duplicate or null substance, so each entry needs its
				// own distinct material.
				reactions.Add(substanceReactions[i].substance, substanceReactions[i]);
			}
		}

		protected override void FixedUpdate(){
			base.FixedUpdate();
			// Only a change of material triggers a reaction. Nothing resets while airborne, so
			// landing again on the same material fires nothing.
			if(hit.collider && hit.collider.sharedMaterial != CurrentSubstance){
				CurrentSubstance = hit.collider.sharedMaterial;
				// A null material is stored but skipped, since ContainsKey rejects a null key.
				if(!ReferenceEquals(CurrentSubstance, null) && reactions.ContainsKey(CurrentSubstance)){
					reactions[CurrentSubstance].onEnterSubstance.Invoke();
				}
			}
		}
	}
}
