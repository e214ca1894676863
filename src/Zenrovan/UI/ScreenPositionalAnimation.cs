/*
 * Drives an Animator float from where this object sits on screen along the chosen axis. Each frame
 * the position is masked by axisScalar and passed through ScreenPercentageValues, and its
 * magnitude is compared with the boundaries. Outside them the float is 0, and within nullZone of
 * their midpoint it is 1. In between it falls off steeply along a power curve.
 */
using UnityEngine;

namespace Zenrovan.UI
{
	[ RequireComponent( typeof( Animator ) ) ]
	public class ScreenPositionalAnimation : MonoBehaviour
	{
		[ SerializeField ]
		[ Tooltip( "The area where the component is visible, as precentage of screen size" ) ]
		private Vector2 boundaries = new Vector2( 0.1f, 0.9f );

		[ SerializeField ]
		[ Tooltip( "The null zone where we apply full effect in full (from center of the screen)" ) ]
		private float nullZone = 0.25f;

		[ SerializeField ]
		[ Tooltip( "Multiply float values by this" ) ]
		private float multiplier = 10f;

		[ SerializeField ]
		[ Tooltip( "Which axis that we will be using for animation values" ) ]
		private Vector3 axisScalar = Vector3.right;

		[ Tooltip( "The key withing the animator to set" ) ]
		[ SerializeField ]
		private string animatorFloatKey = "Fade";

		private Animator animator;
		private float centerPoint;

		private int floatHash;

		private void Awake()
		{
			animator = GetComponent< Animator >();

			// Midpoint of the two boundaries; the defaults 0.1 and 0.9 give 0.5, so full effect
			// covers 0.25 to 0.75.
			centerPoint = ( boundaries.y - boundaries.x ) / 2f + boundaries.x;

			floatHash = Animator.StringToHash( animatorFloatKey );
		}

		private void Update()
		{
			Vector3 position = transform.position;
			position.Scale( axisScalar );

			float magnitude = ( ( Vector2 )position ).ScreenPercentageValues().magnitude;

			if ( magnitude > boundaries.y
				|| magnitude < boundaries.x )
			{
				animator.SetFloat( floatHash, 0f );
			}
			else if ( magnitude > centerPoint + nullZone )
			{
				// With the defaults, magnitude 0.8 gives (0.8 - 0.75) / 0.25 = 0.2 and a float of
				// 0.8^10, about 0.11.
				float upperOutAmount = ( ( magnitude - ( centerPoint + nullZone ) ) / ( centerPoint - nullZone ) );

				animator.SetFloat( floatHash, Mathf.Pow( 1f - upperOutAmount, multiplier ) );
			}
			else if ( magnitude < centerPoint - nullZone )
			{
				// Mirrors the upper branch: the distance below the null zone is divided by
				// centerPoint - nullZone and raised the same way.
				float lowerOutAmount = ( ( centerPoint - magnitude - nullZone ) / ( centerPoint - nullZone ) );

				animator.SetFloat( floatHash, Mathf.Pow( 1f - lowerOutAmount, multiplier ) );
			}
			else
			{
				animator.SetFloat( floatHash, 1f );
			}
		}
	}
}
