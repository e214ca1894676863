/*
 * Names the three spatial axes, numbered from zero in declaration order.
 */
using UnityEngine;

namespace Zenrovan
{
	/// <summary>
	/// Axis3
	/// </summary>
	public enum Axis3
	{
		X,
		Y,
		Z
	}
}
