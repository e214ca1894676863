using UnityEngine;

namespace Zenrovan
{
	/// <summary>
	/// Represents a level of quality
	/// </summary>
  public enum Quality
	{
		/// <summary>
		/// Low quality
		/// </summary>
		LOW,
		/// <summary>
		/// Normal (average) quality
		/// </summary>
		MEDIUM,
		/// <summary>
		/// Highest quality
		/// </summary>
		HIGH
  }
}
