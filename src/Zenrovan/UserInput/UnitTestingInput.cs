/*
 * Serves fixed axis and button values, set in the inspector, through IInput so that tests can
 * drive input-reading code without a device. The values are looked up by key in dictionaries built
 * lazily from the serialized arrays on first access. The mouse position comes straight from
 * CrossPlatformInputManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityStandardAssets.CrossPlatformInput;

namespace Zenrovan.UserInput
{
	public class UnitTestingInput : MonoBehaviour, IInput
	{
		public Vector3 mousePosition
		{
			get { return CrossPlatformInputManager.mousePosition; }
		}

        [Tooltip("Different axis inputs")]
        [SerializeField]
		private AxisInput[] axisInputs;
		private Dictionary<string, AxisInput> axis;
        [Tooltip("Different button inputs")]
        [SerializeField]
		private ButtonInput[] buttonInputs;
		private Dictionary<string, ButtonInput> buttons;

		/// <summary>
		/// Gets the axis dictionary.
		/// </summary>
		private Dictionary<string, AxisInput> Axis
		{
			get 
			{ 
				if (axis == null)
				{
					// Built once on first access from the serialized array, with each entry's key
					// used as its dictionary key.
					axis = axis.Initialize(axisInputs.Select(input => input.key).ToArray(), axisInputs);
				}
				return axis;
			}
		}

		/// <summary>
		/// Gets the buttons dictionary.
		/// </summary>
		private Dictionary<string, ButtonInput> Buttons
		{
			get 
			{ 
				if (buttons == null)
				{
					buttons = buttons.Initialize(buttonInputs.Select(input => input.key).ToArray(), buttonInputs);
				}
				return buttons;
			}
		}

		/// <summary>
		/// Gets the axis.
		/// </summary>
		/// <returns>The axis.</returns>
		/// <param name="axis">Axis.</param>
		public float GetAxis (string axis)
		{
			// An unknown axis name makes the dictionary indexer throw KeyNotFoundException.
			// GetAxisRaw returns exactly this same stored value.
			return Axis[axis].value;
		}

		/// <summary>
		/// Gets the axis raw.
		/// </summary>
		/// <returns>The axis raw.</returns>
		/// <param name="axis">Axis.</param>
		public float GetAxisRaw (string axis)
		{
			return Axis[axis].value;
		}

		/// <summary>
		/// Gets the button.
		/// </summary>
		/// <returns><c>true</c>, if button was gotten, <c>false</c> otherwise.</returns>
		/// <param name="buttonName">Button name.</param>
		public bool GetButton (string buttonName)
		{
			return Buttons[buttonName].value;
		}

		/// <summary>
		/// Gets the button down.
		/// </summary>
		/// <returns><c>true</c>, if button down was gotten, <c>false</c> otherwise.</returns>
		/// <param name="buttonName">Button name.</param>
		public bool GetButtonDown (string buttonName)
		{
			// Returns the same stored value as GetButton, and GetButtonUp returns its negation. A
			// button set to true therefore reads as held and down on every call and never as up.
			return Buttons[buttonName].value;
		}

		/// <summary>
		/// Gets the button up.
		/// </summary>
		/// <returns><c>true</c>, if button up was gotten, <c>false</c> otherwise.</returns>
		/// <param name="buttonName">Button name.</param>
		public bool GetButtonUp (string buttonName)
		{
			return !Buttons[buttonName].value;
		}

		/// <summary>
		/// An input on the axis.
		/// </summary>
		[System.Serializable]
		private struct AxisInput
		{
			// Public values
			public string key;
			public float value;
			public float changeDelay;
		}

		/// <summary>
		/// An input on a button.
		/// </summary>
		[System.Serializable]
		private struct ButtonInput
		{
			// Public values
			public string key;
			public bool value;
			public float changeDelay;
		}
	}
}
