/*
 * A ScriptableObject Entity that ties a prefab to a key. GetPrefab finds the key by index in
 * Key.keys.
 */
using UnityEngine;

namespace Zenrovan 
{
	// Connects Key to prefab that can be dynamically spawned
	[CreateAssetMenu(menuName="Scriptable Object/Prefab Connection")]
	public class PrefabConnection : Entity 
	{
		[Header("Prefab")]
		[SerializeField]
		[Tooltip("The prefab that represents this object")]
		private GameObject prefab;

		public GameObject Prefab 
		{ 
			get 
			{
				return prefab;
			}
			set 
			{
				prefab = value;
			}
		}

		public static GameObject GetPrefab(int key) 
		{
			// The explicit cast throws InvalidCastException when that entry is not a
			// PrefabConnection.
			return ((PrefabConnection)Key.keys[key]).Prefab;
		}
	}
}
