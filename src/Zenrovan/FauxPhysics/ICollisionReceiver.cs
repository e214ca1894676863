/*
 * Receives forwarded collision enter, exit and stay callbacks, each given the Unity collision
 * data.
 */
using UnityEngine;

namespace Zenrovan.FauxPhysics
{
	/// <summary>
	/// ICollisionReceiver
	/// </summary>
	public interface ICollisionReceiver
	{
		void TriggerCollisionEnter(Collision collision);
		void TriggerCollisionExit(Collision collision);
		void TriggerCollisionStay(Collision collision);
	}
}
