/*
 * An IInput asset whose axes are set from code through SetAxis. A non-zero axis counts as a held
 * button, and press and release edges are tracked by the frame on which the value crossed zero.
 * Names that were never set read as 0.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zenrovan.UserInput
{
	[ CreateAssetMenu( menuName = "Scriptable Object/Input/Custom Input" ) ]
	public class CustomInput : ScriptableObject, IInput
	{
		private Dictionary< string, float > input = new Dictionary< string, float >();
		// The frame on which each button last went down or up; it reads as down or up on the next frame
		private Dictionary< string, int > changeFrame = new Dictionary< string, int >();

		public Vector3 mousePosition
		{
			get
			{
				return Input.mousePosition;
			}
		}

		public void SetAxis( string axis, float value )
		{
			// Compares with the stored state before it is overwritten, so only a change between
			// zero and non-zero records a frame; going from 0.5 to 1 does not.
			if ( ( value != 0.0f ) != GetButton( axis ) )
			{
				changeFrame [ axis ] = Time.frameCount;
			}
			input [ axis ] = value;
		}

		public float GetAxis( string axis )
		{
			float value;
			return input.TryGetValue( axis, out value ) ? value : 0.0f;
		}
		
		public float GetAxisRaw( string axis )
		{
			return GetAxis( axis );
		}
		
		public bool GetButton( string buttonName )
		{
			return ( GetAxis( buttonName ) != 0.0f );
		}
		
		public bool GetButtonDown( string buttonName )
		{
			int frame;
			// For example, SetAxis("Jump", 1) on frame 10 makes GetButtonDown true on frame 11
			// only; on frame 10 or 12 it is false.
			return ( GetButton( buttonName ) && changeFrame.TryGetValue( buttonName, out frame ) && frame == Time.frameCount - 1 );
		}
		
		public bool GetButtonUp( string buttonName )
		{
			int frame;
			return ( !GetButton( buttonName ) && changeFrame.TryGetValue( buttonName, out frame ) && frame == Time.frameCount - 1 );
		}
	}
}
