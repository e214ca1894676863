/*
 * Write-only movement inputs, a target transform and a desired speed, plus a readable Entity key.
 */
using UnityEngine;

namespace Zenrovan
{
	/// <summary>
	/// Anything that we'd want to have movement in
	/// </summary>
	public interface IWaypointAgent
	{
		Transform Target { set; }
		Entity Key { get; }
		float DesiredSpeed { set; }
	}
}
