/*
 * A TransformSerializer that also carries a playback time and reports Transform as its component
 * type. Recorder and RecordingPlayback use it to find the target and apply the saved state.
 */
using System;
using Zenrovan.Serialization;
using UnityEngine;

namespace Zenrovan.Recording 
{
	// Save the state of a transform
	public class TransformRecord : TransformSerializer, IRecord 
	{
		public TransformRecord(Transform transform, float time) : base(transform)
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
				return typeof(Transform);
			}
		}

		/// <summary>
		/// The cast throws InvalidCastException if the component is not a Transform.
		/// </summary>
		public void Load(Component component) 
		{
			Transform transfrom = (Transform)component;
			this.Apply(transfrom);
		}
	}
}
