/*
 * Serializable pairing of an Entity to watch for with an integer score of how interesting it is;
 * the score defaults to zero.
 */
using System;
using UnityEngine;

namespace Zenrovan
{
	/// <summary>
	/// Metadata about an object that we are concerned with detecting
	/// </summary>
	[Serializable]
	public struct Interest
	{
		[Tooltip("The object to look out for")]
		[SerializeField]
		public Entity entity;
		[Tooltip("Represents how interesting this object is")]
		[SerializeField]
		public int value;
	}
}
