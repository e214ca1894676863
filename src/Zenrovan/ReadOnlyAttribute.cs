using UnityEngine;

namespace Zenrovan 
{
	// Represents a field that cannot be changed in the inspector
	public class ReadOnlyAttribute : PropertyAttribute 
	{
		
	}
}
