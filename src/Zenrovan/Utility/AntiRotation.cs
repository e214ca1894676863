/*
 * On each elected update, reads an axis from an IInput chosen in the inspector and eases the
 * object's local z rotation toward minus half that value. The object tilts against the input and
 * drifts back toward zero when the input is zero.
 */
using UnityEngine;
using Zenrovan.UserInput;

namespace Zenrovan.Utility
{
	/// <summary>
	/// Rotates an object to appear like its always facing up.
	/// </summary>
	public class AntiRotation : UpdatingBehaviour
	{
        [Tooltip("Object to generate input values from, must inherit IInput")]
		[SerializeField]
        private Object inputObject;
		public IInput Input { get; set; }

        [Tooltip("The axis to use for rotation")]
        [SerializeField]
		private string rotationAxis = "Horizontal";

		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected virtual void Awake ()
		{
			// The inspector object is checked as IInput both on Awake and on every inspector edit
			// through OnValidate.
			Input = inputObject.Validate<IInput>();
		}

		private void OnValidate ()
		{
			Input = inputObject.Validate<IInput>();
		}

		/// <summary>
		/// This scripts main update call.
		/// </summary>
		public override void ElectedUpdate ()
		{
			// Anti-Rotate around the z axis
			AntiRotate(Input.GetAxis(rotationAxis));
		}

		/// <summary>
		/// Runs the anti rotation
		/// </summary>
		public void AntiRotate (float input)
		{
			// The quaternion's z component is written directly, not an angle. With input 1 the
			// target is -0.5; at deltaTime 0.02 and speed 4 the lerp factor is 0.08, so z moves
			// from 0 to -0.04 in one frame.
			float speed = 4f;

			// Negate Input
			input = -input / 2f;

			// Interpolate the rotation towards go back to normal
			input = Mathf.Lerp(transform.localRotation.z, input, Time.deltaTime * speed);

			// Set the rotation
			transform.localRotation = new Quaternion (transform.localRotation.x, transform.localRotation.y, input, transform.localRotation.w);
		}
	}
}
