/*
 * Slot blend modes named in lower case; normal is zero and the default.
 */
namespace Spine {
	/// <summary>
	/// Blend modes of a slot.</summary>
	public enum BlendMode {
		normal, additive, multiply, screen
	}
}
