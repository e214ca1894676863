using UnityEngine;
using System.Collections.Generic;

namespace Zenrovan.Particles 
{
	// Marks that this system can serve other objects
	// Other object can get the reference to the system when they need to play an effect
	[RequireComponent(typeof(ParticleSystem))]
	public class GlobalParticleSystem : MonoBehaviour 
	{
		[SerializeField]
		[Tooltip("The key used to access this particles system")]
		private Key key;
		private ParticleSystem system;
		private static Dictionary<Key, ParticleSystem> systems = new Dictionary<Key, ParticleSystem>();

		private void Awake() 
		{
			system = GetComponent<ParticleSystem>();

			if(!systems.ContainsKey(key))
			{
				systems.Add(key, system);
			}
			else 
			{
				Debug.LogError(GetType().Name + " already registered a system with key " + key.name);
			}
		}

		private void OnDestroy() 
		{
			systems.Remove(key);
		}

		// Get a system
		public static ParticleSystem GetSystem(Key key) 
		{
			// Check if we have it
			if (systems.ContainsKey(key))
			{
				return systems[key];
			}

			//return null and log
			Debug.LogError("Can't find particle system with key " + key.name);
			return null;
		}
	}
}
