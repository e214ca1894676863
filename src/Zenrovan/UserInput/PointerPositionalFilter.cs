/*
 * Extends PointerFilter with a position test: the pointer, converted into the element's local
 * space, must lie on or beyond the chosen edge of its RectTransform before the base button check
 * runs. An object without a RectTransform always fails, and any direction other than the four
 * listed skips the position test.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Zenrovan.UserInput
{
	[ CreateAssetMenu( menuName = "Scriptable Object/Filter/Pointer Positional Filter" ) ]
	public class PointerPositionalFilter : PointerFilter
	{
		[ Tooltip( "The direction the pointer must be from the bounds to trigger the event" ) ]
		[ SerializeField ]
		public Direction2D pointerDirectionFromBounds;

		public override bool Check( GameObject gameObject )
		{
			RectTransform rectTransform = gameObject.GetComponent< RectTransform >();

			if ( !rectTransform )
			{
				return false;
			}

			Vector3 inverse;

			switch ( pointerDirectionFromBounds )
			{
				case Direction2D.UP:
					inverse = rectTransform.InverseTransformPoint( CrossPlatformInputManager.mousePosition );

					// For UP with a rect yMax of 50, a local y of 60 passes and 40 fails; the
					// other cases compare against their own edge the same way.
					if ( inverse.y < rectTransform.rect.yMax )
					{
						return false;
					}

					break;

				case Direction2D.DOWN:
					inverse = rectTransform.InverseTransformPoint( CrossPlatformInputManager.mousePosition );

					if ( inverse.y > rectTransform.rect.yMin )
					{
						return false;
					}

					break;

				case Direction2D.LEFT:
					inverse = rectTransform.InverseTransformPoint( CrossPlatformInputManager.mousePosition );

					if ( inverse.x > rectTransform.rect.xMin )
					{
						return false;
					}

					break;

				case Direction2D.RIGHT:
					inverse = rectTransform.InverseTransformPoint( CrossPlatformInputManager.mousePosition );

					if ( inverse.x < rectTransform.rect.xMax )
					{
						return false;
					}

					break;
			}

			return base.Check( gameObject );
		}
	}
}
