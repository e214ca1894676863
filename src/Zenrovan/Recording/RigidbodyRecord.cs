using System;
using Zenrovan.Serialization;
using UnityEngine;

namespace Zenrovan.Recording 
{
	// Save the state of a rigidbody
	public class RigidbodyRecord : RigidbodySerializer, IRecord 
	{
		public RigidbodyRecord(Rigidbody rBody, float time) : base(rBody)
		{
			Time = time;
		}

		public float Time 
		{
			get;
			set;
		}

		public Type ComponentType 
		{
			get 
			{
				return typeof(Rigidbody);
			}
		}

		// Load this state into rigidbody
		public void Load(Component component) 
		{
			Rigidbody rigidbodyComponent = (Rigidbody)component;
			Apply(rigidbodyComponent);
		}
	}
}
