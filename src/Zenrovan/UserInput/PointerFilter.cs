/*
 * A filter asset consulted by PointerEventTrigger. Check passes POINTER_DOWN while the mouseKey
 * button is held and POINTER_UP while it is not, and fails for any other PointerEvent value. The
 * base class ignores the gameObject argument, which subclasses can use.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Zenrovan.UserInput
{
	[ CreateAssetMenu( menuName = "Scriptable Object/Filter/Pointer Filter" ) ]
	public class PointerFilter : ScriptableObject
	{
		[ Tooltip( "The mouse event that allows flow through the filter" ) ]
		[ SerializeField ]
		private PointerEvent mouseEvent;

		[ Tooltip( "The key assigned to mouse 1" ) ]
		[ SerializeField ]
		private string mouseKey = "Fire1";

		public PointerEvent MouseEvent
		{
			get
			{
				return mouseEvent;
			}
		}

		public virtual bool Check( GameObject gameObject )
		{
			switch ( mouseEvent )
			{
				case PointerEvent.POINTER_DOWN:
					if ( CrossPlatformInputManager.GetButton( mouseKey ) )
					{
						return true;
					}
					break;

				case PointerEvent.POINTER_UP:
					if ( !CrossPlatformInputManager.GetButton( mouseKey ) )
					{
						return true;
					}
					break;
			}

			return false;
		}
	}
}
