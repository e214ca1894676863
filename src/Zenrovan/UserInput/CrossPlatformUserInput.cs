/*
 * An IInput asset that forwards every axis, button and mouse-position query unchanged to
 * CrossPlatformInputManager. Code written against IInput can therefore read the virtual input
 * registered there, such as the axes RelativeJoystick drives.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Zenrovan.UserInput
{
	[ CreateAssetMenu( menuName = "Scriptable Object/Input/Cross Platform Input" ) ]
	public class CrossPlatformUserInput : ScriptableObject, IInput
	{
		public Vector3 mousePosition
		{
			get
			{
				return CrossPlatformInputManager.mousePosition;
			}
		}

		public float GetAxis( string axis )
		{
			return CrossPlatformInputManager.GetAxis( axis );
		}

		public float GetAxisRaw( string axis )
		{
			// Unlike AccelerometerInput, raw and smoothed reads go to separate manager calls.
			return CrossPlatformInputManager.GetAxisRaw( axis );
		}

		public bool GetButton( string buttonName )
		{
			return CrossPlatformInputManager.GetButton( buttonName );
		}

		public bool GetButtonDown( string buttonName )
		{
			return CrossPlatformInputManager.GetButtonDown( buttonName );
		}

		public bool GetButtonUp( string buttonName )
		{
			return CrossPlatformInputManager.GetButtonUp( buttonName );
		}
	}
}
