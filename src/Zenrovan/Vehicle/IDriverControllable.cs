/*
 * Driver input contract taking separate accelerate, brake and steer values.
 */
using UnityEngine;

namespace Zenrovan.Vehicle
{
	public interface IDriverControllable
	{
		void Accelerate(float input);
		void Brake(float input);
		void Steer(float input);
	}
}
