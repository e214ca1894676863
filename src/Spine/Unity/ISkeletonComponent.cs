/*
 * Pairs a skeleton data asset with its runtime Skeleton.
 */
using UnityEngine;
using Spine;

namespace Spine.Unity {	
	public interface ISkeletonComponent {
		SkeletonDataAsset SkeletonDataAsset { get; }
		Skeleton Skeleton { get; }
	}
}
