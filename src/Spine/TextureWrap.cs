/*
 * Three wrap modes, with MirroredRepeat as the zero default.
 */
namespace Spine {
	/// <summary>
	/// Texture wrapping modes of an atlas page.</summary>
	public enum TextureWrap {
		MirroredRepeat,
		ClampToEdge,
		Repeat
	}
}
