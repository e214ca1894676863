using System;
using System.Collections.Generic;
using Zenrovan.Serialization;
using UnityEngine;

namespace Zenrovan.Recording 
{
	// Playback recording from recorder
	public class RecordingPlayback : MonoBehaviour 
	{
		private float startTime;
		private List<IRecord> recording = new List<IRecord>();
		private Dictionary<Type, Component> components = new Dictionary<Type, Component>();
		private float pauseTimer;


		public bool Playing 
		{ 
			get;
			private set;
		}

		// Setup parser
		private void Awake() 
		{
			for (int i = 0; i < recording.Count; ++i) 
			{
				if (!components.ContainsKey(recording[i].ComponentType)) 
				{
					components.Add(recording[i].ComponentType, GetComponent(recording[i].ComponentType));
				}
			}
		}

		private void Update() 
		{
			if (Playing) 
			{
				PlayNextFrame();
			}
			else 
			{
				startTime += Time.deltaTime;
			}
		}
			
		public void Play() 
		{
			Playing = true;
		}

		// Play recording
		public void Play(List<IRecord> recording) 
		{
			this.recording = recording;
			Playing = true;
		}

		// Pause Playback
		public void Pause() 
		{
			Playing = false;
		}

		// Load a recording
		public void Load(List<IRecord> recording) 
		{
			this.recording = recording;
		}

		public void Load(string key) 
		{
			if (PlayerPrefs.HasKey(Recorder.PREFS_PREFIX + key))
			{
				recording = (List<IRecord>)Serialize.Load(Recorder.PREFS_PREFIX + key, null);
			}
			else
			{
				Debug.LogError("Key " + Recorder.PREFS_PREFIX + key + " does not exist in Player Prefs");
			}
		}

		// Play and remove the earliest state if neccessary
		private void PlayNextFrame() 
		{
			if (recording.Count > 0) 
			{
				// Store time at the moment
				float currentTime = Time.time - startTime;

				// Get state at the start of the list
				int id = 0;

				if (recording[id].Time <= currentTime) 
				{
					// Update state
					LoadState(recording[id]);

					// Remove recording
					recording.RemoveAt(id);

					// Play next recording
					PlayNextFrame();
				}
			}
		}


		// Set component state
		private void LoadState(IRecord state) 
		{
			Component component;
			if (!components.TryGetValue(state.ComponentType, out component))
			{
				component = GetComponent(state.ComponentType);
				components.Add(state.ComponentType, component);
			}

			state.Load(component);
		}
	}
}
