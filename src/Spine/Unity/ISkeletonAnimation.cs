/*
 * Exposes a Skeleton, an explicit LateUpdate, and three bone-update events named local, world and
 * complete. Each event is handed the animation that raises it.
 */
using UnityEngine;
using Spine;

namespace Spine.Unity {
	/// <summary>Interface for using animations to UpdateWorldTransform of ISkeletonComponents. It exposes AnimationState and ISkeletonComponent objects.</summary>
	public interface ISkeletonAnimation {
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;

		void LateUpdate ();
		Skeleton Skeleton { get; }
	}
}
