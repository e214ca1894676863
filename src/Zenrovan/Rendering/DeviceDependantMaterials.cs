/*
 * In Awake, picks one of three materials for the renderer from SystemInfo.systemMemorySize, which
 * is given in megabytes.
 */
using UnityEngine;

namespace Zenrovan.Rendering 
{
	[RequireComponent(typeof(Renderer))]
	// We allow for devices to use assigned materials depending on the performance of the device
	public class DeviceDependantMaterials : MonoBehaviour
	{
		[Tooltip("The material to use for low performance devices")]
		[SerializeField]
		private Material highQualityMaterial;

		[Tooltip("The material to use for low performance devices")]
		[SerializeField]
		private Material mediumQualityMaterial;

		[Tooltip("The material to use for low performance devices")]
		[SerializeField]
		private Material lowQualityMaterial;

		private const int LOW_MEMORY_DEVICE = 400;
		private const int MEDIUM_MEMORY_DEVICE = 800;
		private const int HIGH_MEMORY_DEVICE = 1600;
	
		// Assign materials
		private void Awake() 
		{
			Renderer renderer = GetComponent<Renderer>();

			// The thresholds are checked from the top down. For example, 1024 MB fails 1600 but
			// passes 800, so the device gets the medium material, and anything below 800 gets the
			// low one.
			if (SystemInfo.systemMemorySize >= HIGH_MEMORY_DEVICE) 
			{
				renderer.material = highQualityMaterial;
			}
			else if (SystemInfo.systemMemorySize >= MEDIUM_MEMORY_DEVICE) 
			{
				renderer.material = mediumQualityMaterial;
			}
			else 
			{
				renderer.material = lowQualityMaterial;
			}
		}
	}
}
