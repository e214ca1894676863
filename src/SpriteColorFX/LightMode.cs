/*
 * Sprite lighting choice between unlit and bump-lit.
 */
using UnityEngine;

namespace SpriteColorFX
{
	public enum LightMode
	{
		UnLit,
		BumpLit
	}
}
