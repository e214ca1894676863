/*
 * Dissolve shader variants and dissolve texture presets; the presets run from 0 to 19, while
 * Custom is fixed at 99.
 */
using UnityEngine;

namespace SpriteColorFX
{
	public enum DissolveShaderType
	{
		Normal,
		BorderColor,
		BorderTexture
	}

	public enum DissolveTextureType
	{
		Burn,
		Explosion,
		Grow,
		Horizontal,
		Organic,
		Pixel,
		Plasma,
		Sphere,
		Vertical,
		Radial,
		Radial5,
		RaysCenter,
		RaysCorner,
		Spiral,
		SpiralFast1,
		SpiralFast2,
		SpiralFract,
		Squares,
		Waves,
		WavesVertical,
		Custom = 99
	}
}
