/*
 * Base for serializable component snapshots; each subclass writes its stored values onto a given
 * component through Apply.
 */
using System;
using UnityEngine;

namespace Zenrovan.Serialization {
	/// <summary>
	/// Base serializable class that provides minimum functionality required
	/// </summary>
	[Serializable]
	public abstract class ComponentSerializer {
		public abstract void Apply<T> (T obj) where T : Component;
	}
}
