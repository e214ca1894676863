/*
 * Idle, running and jumping body states for the example character.
 */
using UnityEngine;

namespace Spine.Unity.Examples {
	public enum SpineBeginnerBodyState { Idle, Running, Jumping };
}
