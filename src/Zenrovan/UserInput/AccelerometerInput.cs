/*
 * An IInput asset whose axes come from the device accelerometer, while buttons and mouse position
 * pass straight through to CrossPlatformInputManager. Readings are computed at most once per frame
 * and cached in axisInput; each GetAxis call refreshes the cache if needed and returns one
 * component. Without an accelerometer, it falls back to Unity's Horizontal and Vertical axes
 * unless set to keep its last values.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Zenrovan.UserInput
{
	[ CreateAssetMenu( menuName = "Scriptable Object/Input/Accelerometer Input" ) ]
	public class AccelerometerInput : ScriptableObject, IInput
	{
		[ Tooltip( "If we should debug this object" ) ]
		[ SerializeField ]
		private bool debug;

		[ Tooltip( "If we should read the raw values from the accelerometer or translate them" ) ]
		[ SerializeField ]
		private bool readRawValues;

		[ SerializeField ]
		[ Tooltip( "If we want to force read from the accelerometer (needed for UnityRemote)" ) ]
		private bool accelerometerOverride;

		[ SerializeField ]
		[ Tooltip( "Disable axis input if no accelerometer found" ) ]
		private bool disableIfHasNoAccelerometer;

		private const string X_AXIS = "XAxis";
		private const string Y_AXIS = "YAxis";
		private const string Z_AXIS = "ZAxis";
		private const string HORIZONTAL_AXIS = "Horizontal";
		private const string VERTICAL_AXIS = "Vertical";

		/// <summary>
		/// Frame of the last refresh; CalculateInput compares it with Time.frameCount so repeated
		/// reads in one frame share a single result.
		/// </summary>
		private int lastCalculationFrame;
		private Vector3 axisInput;

		public Vector3 mousePosition
		{
			get
			{
				return CrossPlatformInputManager.mousePosition;
			}
		}

		public static bool HasAccelerometer
		{
			get
			{
				return SystemInfo.supportsAccelerometer;
			}
		}

		/// <summary>
		/// Accepts only XAxis, YAxis and ZAxis; any other name, including Horizontal or Vertical,
		/// throws.
		/// </summary>
		public float GetAxis( string axis )
		{
			CalculateInput();

			switch ( axis )
			{
				case X_AXIS:
					return axisInput.x;

				case Y_AXIS:
					return axisInput.y;

				case Z_AXIS:
					return axisInput.z;

				default:
					throw new System.Exception( "Selected axis " + axis + " does not exist" );
			}
		}

		public float GetAxisRaw( string axis )
		{
			return GetAxis( axis );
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
		
		private void CalculateInput()
		{
			// Avoid repetitive calling on same calculation
			if ( lastCalculationFrame == Time.frameCount )
			{
				return;
			}

			lastCalculationFrame = Time.frameCount;

			if ( HasAccelerometer
				|| accelerometerOverride )
			{
				if ( readRawValues )
				{
					axisInput = new Vector3( Input.acceleration.x,
						Input.acceleration.y,
						Input.acceleration.z );
				}
				else
				{
					// Tilt angles scaled to -1..1 (Y to -0.5..0.5, since its second argument is
					// never negative). Acceleration (0, -1, 0) gives (0, 0, 0); (1, 0, 0) gives X
					// = atan2(1, 0) / pi = 0.5 and Y = -0.5.
					axisInput = new Vector3( Mathf.Atan2( Input.acceleration.x, -Input.acceleration.y ) / Mathf.PI,
						Mathf.Atan2( -Input.acceleration.x,  Mathf.Sqrt( Input.acceleration.y * Input.acceleration.y + Input.acceleration.z * Input.acceleration.z ) ) / Mathf.PI,
						Mathf.Atan2( Input.acceleration.z, -Input.acceleration.y ) / Mathf.PI );
				}
			}
			else if ( !disableIfHasNoAccelerometer )
			{
				// No accelerometer found, use default input
				axisInput = new Vector3( Input.GetAxis ( HORIZONTAL_AXIS ), Input.GetAxis ( VERTICAL_AXIS ) );
			}

			if ( debug )
			{
				Debug.Log( "Accelerator Input: " + axisInput );
			}
		}
	}
}
