/*
 * Mobile gesture kinds; OFF is the zero default and means no gesture.
 */
namespace Zenrovan.UserInput
{
	/// <summary>
	/// Represents a mobile gesture type
	/// </summary>
	public enum GestureType
	{
		OFF, // None
		PAN, // Pan
		DRAG, // Drag
		PINCH, // Pinch
		ROTATE // Rotate
	}
}
