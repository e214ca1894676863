/*
 * Scrolls this renderer's main texture offset against the target rigidbody's movement each
 * LateUpdate. Only the x and z axes enabled in axisToMove are used. The movement is scaled per
 * axis by multiplier, and the two components can be swapped onto the texture's u and v.
 */
using UnityEngine;
using Zenrovan.Extensions;

namespace Zenrovan.Rendering 
{
	public class AntiMovementTexture : MonoBehaviour 
	{
		[SerializeField]
		[Tooltip("The rigidbody that we are mirroring")]
		private Rigidbody targetRigidbody;

		[SerializeField]
		[Tooltip("The multiplier to apply to the movement")]
		private Vector3 multiplier = new Vector3(0, 0, 1);

		[SerializeField]
		[Tooltip("The axis to move in the opposite direction")]
		private AxisToggle axisToMove;

		[SerializeField]
		[Tooltip("If we should automatically target the player rigid body")]
		private bool targetPlayerRigidbody;

		[SerializeField]
		[Tooltip("Switch the movement from x and y axis on the texture")]
		private bool switchYXAxis;

		private Vector3 newMovement;
		private Vector3 targetVelocity;
		private Material mat;
		private Vector2 movement;

		// Setup
		private void Awake() 
		{
			if (targetPlayerRigidbody) 
			{
				targetRigidbody = GameObject.FindWithTag("Player").GetComponent<Rigidbody>();
			}

			mat = GetComponent<Renderer>().material;
		}

		// Adjust texture based on player position
		private void LateUpdate() 
		{
			// This is the movement for this frame, not a speed. With a velocity of (0,0,10), a
			// deltaTime of 0.02 and the default multiplier, z is 0.2, so the offset changes by
			// (0,-0.2).
			targetVelocity = targetRigidbody.velocity * Time.deltaTime;
			targetVelocity.Scale(multiplier);

			float x = axisToMove.x ? -targetVelocity.x : 0;
			float z = axisToMove.z ? -targetVelocity.z : 0;

			if (switchYXAxis) 
			{
				movement = new Vector2(z, x);
			}
			else 
			{
				movement = new Vector2(x, z);
			}

			mat.mainTextureOffset += movement;
		}
	}
}
