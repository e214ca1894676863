/*
 * On each elected update, turns the object to face a Target, either at once or eased by lerpSpeed.
 * The up direction is the target transform's back direction. The target comes from the inspector
 * or the current camera in Awake, and can be replaced through OurTarget or emptied with
 * ClearTarget.
 */
using UnityEngine;

namespace Zenrovan.Utility
{
	/// <summary>
	/// Look at.
	/// </summary>
	public class LookAt : UpdatingBehaviour, ITargeter
	{
		#region Properties

        [Tooltip("If we should automatically target the current camera")]
		[SerializeField]
		private bool targetCurrentCamera = false;

        [Tooltip("The target to look at")]
        [SerializeField]
		private Transform target = null;
        
		// Look at properties
		[Tooltip("If we should slowly rotate towards the target")]
		[SerializeField]
		private bool lerpLookAt = false;
        [Tooltip("The look at speed")]
        [SerializeField]
		private float lerpSpeed = 10f;

		#endregion

		public Target OurTarget { get { return setTarget; } set { setTarget = value; } }
		private Target setTarget = new Target();

		#region Main Updates

		private void Awake ()
		{
			if (targetCurrentCamera)
			{
				// When targetCurrentCamera is on, the current camera replaces any target set in
				// the inspector.
				target = CameraManager.Current.transform;
			}

			if (target)
			{
				// Store this somewhere new
				setTarget = new Target(target);
			}
		}
        
		/// <summary>
		/// Backing function to update the game object.
		/// </summary>
		public override void ElectedUpdate ()
		{
			// An empty target leaves the rotation untouched.
			if (setTarget.IsEmpty)
			{
				return;
			}

			if (setTarget.Transform)
			{
				if (!lerpLookAt)
				{
					// The up vector is the target's local back axis in world space, so the object
					// rolls along with the target.
					transform.rotation = Quaternion.LookRotation(setTarget.Position - transform.position, setTarget.Transform.TransformDirection(Vector3.back));
				}
				else
				{
					// Each frame covers lerpSpeed times deltaTime of the remaining turn, for
					// example 10 × 0.016 = 0.16. Quaternion.Lerp clamps that factor to 1, so a
					// large value snaps straight to the target.
					transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(setTarget.Position - transform.position, setTarget.Transform.TransformDirection(Vector3.back)), lerpSpeed * Time.deltaTime);
				}
			}
			else
			{
				// A target without a Transform logs this error on every update and leaves the
				// rotation unchanged.
				Debug.LogError("LookAt currently does not support Target with position");
			}
			
		}

		#endregion

		#region Getters / Setters
		
		public void ClearTarget()
		{
			setTarget = new Target();
		}
		#endregion
	}
}
