using UnityEngine;

namespace Zenrovan 
{
	// Represents a range of values on a vector
	public class RangedVectorAttribute : PropertyAttribute
	{
		// Minimum value
		public float min;
		
		// Max value
		public float max;

		public RangedVectorAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}
}
