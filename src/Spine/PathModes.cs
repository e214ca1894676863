/*
 * Path layout settings: how positions are given, how spacing is measured, and how images rotate
 * along the path. Fixed, Length and Tangent are the zero defaults of their enums.
 */
namespace Spine {
	/// <summary>
	/// Determines how images are stretched and shifted for positions on a PathAttachment.</summary>
	public enum PositionMode {
		Fixed, Percent
	}

	/// <summary>
	/// Determines how images are stretched and shifted to span the length of the path.</summary>
	public enum SpacingMode {
		Length, Fixed, Percent
	}

	/// <summary>
	/// Determines how images are rotated along the path.</summary>
	public enum RotateMode {
		Tangent, Chain, ChainScale
	}
}
