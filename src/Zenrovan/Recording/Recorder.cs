/*
 * While IsRecording is true, each Update asks every RecordingState for a snapshot and appends any
 * it returns to recordedStates in time order. Each state returns one only after its own interval
 * has passed, stamped with the time elapsed since startTime. Save serializes the list under
 * PREFS_PREFIX plus the key, which is the key RecordingPlayback.Load reads. Start is also Unity's
 * start message, so recording begins as soon as the component starts.
 */
using System;
using System.Collections.Generic;
using Zenrovan.Serialization;
using UnityEngine;

namespace Zenrovan.Recording 
{
	// Record components in scene for playback
	public class Recorder : MonoBehaviour
	{
		public const string PREFS_PREFIX = "Recording";

		[SerializeField]
		[Tooltip("The components that we are going to record")]
		private RecordingState[] recordingStates;
		
		public bool IsRecording 
		{ 
			get;
			set;
		}

		private List<IRecord> recordedStates = new List<IRecord>();
		private float startTime;

		private void Update() 
		{
			if (IsRecording) 
			{
				Record();
			}
			else 
			{
				// Moving startTime forward while paused leaves paused time out of the stamps. A
				// 2-second pause shifts startTime by 2 s, so the stamps carry on without a gap.
				startTime += Time.deltaTime;
			}
		}

		// Start recording
		public void Start() 
		{
			IsRecording = true;
		}

		// Pause recording
		public void Pause() 
		{
			IsRecording = false;
		}

		// Reset this instance
		public void Stop() 
		{
			IsRecording = false;
			recordedStates = new List<IRecord>();
			// After Stop, the stamps count from this moment, so the next record is near 0.
			startTime = Time.time;
			GC.Collect ();
		}

		// Save the state to player prefs
		public void Save(string prefsKey) 
		{
			Serialization.Serialize.Save(PREFS_PREFIX + prefsKey, recordedStates);
		}

		private void Record() 
		{
			for (int i = 0; i < recordingStates.Length; ++i) 
			{
				// Get recording
				IRecord s = recordingStates[i].GetRecording(startTime);

				// See if we save it
				if (s != null) 
				{
					recordedStates.Add(s);
				}
			}
		}


		[Serializable]
		public class RecordingState 
		{
			[SerializeField]
			[Tooltip("The interval to record object state at")]
			private float recordingInterval = 0.1f;

			[SerializeField]
			[Tooltip("The component to record")]
			private Component component;
			private float lastRecordingTime;
			private IRecord state;

			public IRecord GetRecording(float startTime) 
			{
				// Check if its time to record
				if (lastRecordingTime + recordingInterval < Time.time) 
				{
					lastRecordingTime = Time.time;
					return CreateState(startTime);
				}

				return null;
			}

			public IRecord CreateState(float startTime) 
			{
				if (component is Transform)
				{
					return new TransformRecord((Transform)component, Time.time - startTime);
				}

				if (component is Rigidbody)
				{
					return new RigidbodyRecord((Rigidbody)component, Time.time - startTime);
				}

				if (component is Rigidbody2D)
				{
					return new Rigidbody2DRecord((Rigidbody2D)component, Time.time - startTime);
				}

				// Any other component type throws each time its interval comes due.
				throw new Exception("Component " + component.GetType() + " is not supported for recording");
			}
		}
	}
}
