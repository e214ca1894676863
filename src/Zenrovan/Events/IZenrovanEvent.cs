/*
 * An invokable event with an owning Unity object, fired with or without a value.
 */
using UnityEngine;

namespace Zenrovan.Events
{
	public interface IZenrovanEvent
	{
		Object Owner { get; }
		void InvokeEvent();
		void InvokeEvent(object value);
	}
}
