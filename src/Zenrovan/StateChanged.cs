/*
 * Callback types for a bare state change, and for one that carries the new value as an object.
 */
namespace Zenrovan
{
	public delegate void StateChanged();
	public delegate void StateValueChanged(object value);
}
