using System;
using Zenrovan.Serialization;
using UnityEngine;

namespace Zenrovan.Recording 
{
	// Save the state of a rigidbody
	public class Rigidbody2DRecord : Rigidbody2DSerializer, IRecord 
	{
		public Rigidbody2DRecord(Rigidbody2D rBody, float time) : base(rBody)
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
				return typeof(Rigidbody2D);
			}
		}

		// Load this state into rigidbody
		public void Load(Component component) 
		{
			Rigidbody2D rigidbodyComponent = (Rigidbody2D)component;
			Apply(rigidbodyComponent);
		}
	}
}
