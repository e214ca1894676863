using UnityEngine;

namespace Zenrovan.Behavioural
{
	/// <summary>
	/// Given a game object, determines whether or not the object should fly by our filter
	/// </summary>
	public interface IGameObjectFilter
	{
		// Returns true or false if the game object is interesting to us
		bool IsInteresting(GameObject interest);
	}
}
