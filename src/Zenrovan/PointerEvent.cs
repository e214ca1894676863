/*
 * Tells a pointer press apart from a pointer release.
 */
namespace Zenrovan
{
	/// <summary>
	/// Represents a type of pointer event
	/// </summary>
	public enum PointerEvent
	{
		POINTER_DOWN,
		POINTER_UP
	}
}
