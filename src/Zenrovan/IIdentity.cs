/*
 * Identifies a game object by an Entity key and a runtime Type.
 */
using System;
using UnityEngine;

namespace Zenrovan
{
	/// <summary>
	/// IIdentity
	/// </summary>
	public interface IIdentity
	{
		GameObject RepresentedObject {get;}
		Entity Key { get; }
		Type Type { get; }
	}
}
