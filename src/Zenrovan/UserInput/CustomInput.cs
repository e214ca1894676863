using UnityEngine;
using System.Collections.Generic;

namespace Zenrovan.UserInput
{
	[ CreateAssetMenu( menuName = "Scriptable Object/Input/Custom Input" ) ]
	public class CustomInput : ScriptableObject, IInput
	{
		private Dictionary< string, float > input = new Dictionary< string, float >();

		public Vector3 mousePosition
		{
			get
			{
				return Input.mousePosition;
			}
		}

		public void SetAxis( string axis, float value )
		{
			input [ axis ] = value;
		}

		public float GetAxis( string axis )
		{
			return input [ axis ];
		}
		
		public float GetAxisRaw( string axis )
		{
			return input [ axis ];
		}
		
		public bool GetButton( string buttonName )
		{
			return ( input [ buttonName ] != 0.0f );
		}
		
		public bool GetButtonDown( string buttonName )
		{
			return ( input [ buttonName ] != 0.0f );
		}
		
		public bool GetButtonUp( string buttonName )
		{
			return ( input [ buttonName ] != 1.0f );
		}
	}
}
