/*
 * Component contract that exposes a Spine AnimationState.
 */
using UnityEngine;
using Spine;

namespace Spine.Unity {
	public interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}
}
