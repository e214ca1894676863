using Zenrovan.UserInput;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Zenrovan.Networking
{
	// Send user input across the network
	public class NetworkUserInput : NetworkBehaviour, IInput 
	{
		[SerializeField]
		[Tooltip("The axis that we will receive from the client")]
		private string[] axisToUse;

		[SerializeField]
		[Tooltip("The button values we will receive from the client")]
		private string[] buttonsToUse;

		private Dictionary<string, float> axisValues = new Dictionary<string, float>();
		private Dictionary<string, bool> buttonValues = new Dictionary<string, bool>();

		public Vector3 mousePosition 
		{
			get 
			{
				return UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.mousePosition;
			}
		}

		// Add the provided axis and buttons to the system
		private void Awake() 
		{
			// Add axiis
			for (int i = 0; i < axisToUse.Length; i++) 
			{
				axisValues.Add(axisToUse[i], 0f);
			}

			//add buttons
			for (int i = 0; i < buttonsToUse.Length; i++) 
			{
				buttonValues.Add(buttonsToUse[i], false);
			}
		}

		// Check for input
		private void Update() 
		{
			// Don't update anything if we aren't the local player
			if(!isLocalPlayer) 
			{
				return;
			}

			SetAxisValues();
			SetButtonValues();
		}


		// Always use the local player to get inputs, synch them to other players over the internet
		public float GetAxis (string axis)
		{
			if (isLocalPlayer) 
			{
				return UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis(axis);
			}
			else 
			{
				return axisValues[axis];
			}
		}

		public float GetAxisRaw (string axis)
		{
			throw new System.NotSupportedException ();
		}

		public bool GetButton (string buttonName)
		{
			if (isLocalPlayer) 
			{
				return UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton(buttonName);
			}
			else 
			{
				return buttonValues[buttonName];
			}
		}

		public bool GetButtonDown (string buttonName)
		{
			throw new System.NotSupportedException ();
		}

		public bool GetButtonUp (string buttonName)
		{
			throw new System.NotSupportedException ();
		}

		// Set axis values
		private void SetAxisValues() 
		{
			for (int i = 0; i < axisToUse.Length; i++) 
			{
				CmdSetAxisValue(axisToUse[i], UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis(axisToUse[i]));
			}
		}

		// Set button values
		private void SetButtonValues() 
		{
			for (int i = 0; i < buttonsToUse.Length; i++) 
			{
				CmdSetButtonValue(buttonsToUse[i], UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton(buttonsToUse[i]));
			}
		}

		// Called over the network on client
		[Command]
		private void CmdSetAxisValue(string axis, float value) 
		{
			axisValues[axis] = value;
		}

		// Called over the network on client
		[Command]
		private void CmdSetButtonValue(string buttonName, bool value) 
		{
			buttonValues[buttonName] = value;
		}
	}
}
