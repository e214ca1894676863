using System;
using UnityEngine;

namespace Zenrovan.Recording 
{
	// Create a store and load a single snapshot of a component
	public class ComponentSnapshot : MonoBehaviour 
	{
		[SerializeField]
		[Tooltip("The components that we are going to record")]
		private SnapshotState[] snapshotStates;

		[Serializable]
		public class SnapshotState 
		{
			[SerializeField]
			[Tooltip("The component to record")]
			private Component component;
			private IRecord state;

			// Create a memento of state
			public void CreateSnapshot() 
			{
				if (component is Transform)
				{
					state = new TransformRecord((Transform)component, 0);
				}
				else if (component is Rigidbody)
				{
					state = new RigidbodyRecord((Rigidbody)component, 0);
				}
				else if (component is Rigidbody2D)
				{
					state = new Rigidbody2DRecord((Rigidbody2D)component, 0);
				}
				else
				{
					throw new Exception("Component " + component.GetType() + " is not supported for recording");
				}
			}

			// Load the snapshot back into the original comopnent
			public void LoadSnapshot() 
			{
				if (state != null) 
				{
					state.Load(component);
				}
			}
		}

		/// <summary>
		/// If a snapshot is held that has not been rewound to yet
		/// </summary>
		public bool Recording { get; private set; }

		// Save states
		public void Record() 
		{
			Recording = true;
			for (int i = 0; i < snapshotStates.Length; ++i) 
			{
				snapshotStates[i].CreateSnapshot();
			}
		}

		// Revert to states
		public void Rewind() 
		{
			Recording = false;
			for (int i = 0; i < snapshotStates.Length; ++i) 
			{
				snapshotStates[i].LoadSnapshot();
			}
		}
	}
}
