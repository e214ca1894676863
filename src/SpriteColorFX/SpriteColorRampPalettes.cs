using UnityEngine;

namespace SpriteColorFX
{
	/// <summary>
	/// Named colour ramp palettes, numbered from zero in declaration order.
	/// </summary>
	public enum SpriteColorRampPalettes
	{
		Fire1,
		Fire2,
		Water1,
		Gem1,
		Air1,
		Crystal1,
		Wood1,
		Wood2,
		Stone1,
		Stone2,
		Metal1,
		Metal2,
	}
}
