/*
 * Callback type for bone updates, given the skeleton animation that raises it.
 */
using UnityEngine;
using Spine;

namespace Spine.Unity {
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);
}
