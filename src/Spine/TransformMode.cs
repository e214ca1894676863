/*
 * Flag values overlap: OnlyTranslation 7 holds bits 1, 2 and 4, and NoScaleOrReflection 6 holds
 * bits 2 and 4.
 */
using System;

namespace Spine {

	/// <summary>
	/// Determines how a bone inherits the transform of its parent.</summary>
	[Flags]
	public enum TransformMode {
		Normal = 0,
		OnlyTranslation = 7,
		NoRotationOrReflection = 1,
		NoScale = 2,
		NoScaleOrReflection = 6
	}
}
