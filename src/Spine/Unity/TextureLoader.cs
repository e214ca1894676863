/*
 * Loader contract for atlas textures: load a page from a path, and unload a texture object.
 */
using Spine;
using UnityEngine;

namespace Spine.Unity {
	/// <summary>
	/// A TextureLoader that can capture TextureRegions from a material.</summary>
	public interface TextureLoader {
		void Load (AtlasPage page, string path);
		void Unload (object texture);
	}
}
