/*
 * Every frame, shows a rigidbody's speed times unitMultiplier through the UIDisplay formatting;
 * for example, a Speed of 10 with a multiplier of 3.6 shows 36.00 under the default format.
 */
using UnityEngine;
using Zenrovan.Timing;

namespace Zenrovan.UI
{
	public class SpeedDisplay : UIDisplay
	{
		[ SerializeField ]
		[ Tooltip( "If we should auto target the player" ) ]
		private bool autoTargetPlayer;

		[ Tooltip( "The target rigidbody that we are monitoring" ) ]
		[ SerializeField ]
		private RigidbodyExtension target;

		[ SerializeField ]
		[ Tooltip( "The multiplier used to calculate the display (3.6kph, 2.23694mph)" ) ]
		private float unitMultiplier = 1f;

		private void Awake()
		{
			base.Awake();

			if ( autoTargetPlayer )
			{
				// Runs after base.Awake and replaces any assigned target with the one on the
				// object tagged Player.
				target = GameObject.FindGameObjectWithTag( "Player" ).GetComponent< RigidbodyExtension >();
			}
		}

		private void Update()
		{
			SetDisplayText( target.Speed * unitMultiplier );
		}
	}
}
