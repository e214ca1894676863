/*
 * Drives a rigidbody like a vehicle on a rail. Each physics step it can push the body toward a
 * desired speed and steer it toward a target, either facing the target's position or matching its
 * forward direction, while cancelling sideways velocity. A target must be set before auto steering
 * acts, through SetTarget, SetFalseTarget or setFalseTarget in Awake.
 */
using UnityEngine;

namespace Zenrovan.FauxPhysics{
	public class RailMovement : RigidbodyExtension{
		[Tooltip("If we should apply auto acceleration")]
		[Header("Acceleration")]
		[SerializeField]
		private bool autoAccelerate;
		[SerializeField]
		[Tooltip("The point of the object that we apply the acceleration to, place slighty below and forward of the center of the object")]
		private Transform accelerationPoint;
		[Tooltip("The power used to acclerate the object")]
		[SerializeField]
		private float accelerationPower = 10;
		[Tooltip("The desired speed of the object")]
		[SerializeField]
		private float desiredSpeed = 20;

		[Tooltip("If we should apply the auto steering")]
		[Header("Steering")]
		[SerializeField]
		private bool autoSteer;
		[Tooltip("If we should automatically allow for reverse targeting (ie. if going backwards use the targets oppposite direction)")]
		[SerializeField]
		private bool autoDirectionalTargeting;
		[Tooltip("The range of speed that auto steer kicks in")]
		[SerializeField]
		private Vector2 autoSteerSpeedRange = new Vector2(0, 10);
		[Tooltip("Multiplies the force used to rotate the object left/right")]
		[SerializeField]
		private float steerSpeed = 1;
		[Tooltip("The resistance provided by the steering")]
		[SerializeField]
		private float steerStiffness = 1;
		[Tooltip("If we should set a false target on awake")]
		[SerializeField]
		private bool setFalseTarget;
		[Tooltip("If we should try to match the targets direction rather than look at it")]
		[SerializeField]
		private bool matchTargetDirection;
		private float targetAngle;
		public Target TargetObject{get;private set;}

		protected override void Awake(){
			base.Awake();
			if(setFalseTarget){
				SetFalseTarget();
			}
		}

		protected override void FixedUpdate(){
			base.FixedUpdate();
			if(autoAccelerate){
				AutoAccelerate();
			}
			if(autoSteer){
				AutoRotate();
			}
		}

		///<summary>Auto accelerate the rigidbody towards the desired speed.</summary>
		public void AutoAccelerate(){
			if(CanMove && Speed < desiredSpeed){
				// Force is applied at accelerationPoint, so an offset point also adds pitch or
				// yaw; pushing stops once Speed reaches desiredSpeed.
				rBody.AddForceAtPosition(accelerationPoint.forward * accelerationPower * Time.deltaTime, accelerationPoint.position, ForceMode.Force);
			}
		}

		///<summary>Auto rotate the rigidbody towards the target with dampening.</summary>
		public void AutoRotate(){
			if(CanRotate){
				if(!TargetObject.IsEmpty){
					Vector3 dampening = LocalAngularVelocity.y * steerStiffness * Vector3.up;
					if(!matchTargetDirection){
						Vector3 targetPosition = transform.InverseTransformPoint(TargetObject.Position);
						// Gives the angle from forward to the target in the local horizontal
						// plane: a target at local (1, 0, 1) gives 45 degrees, positive to the
						// right.
						targetAngle = Mathf.Atan2(targetPosition.x, targetPosition.z) * Mathf.Rad2Deg;
					}else{
						targetAngle = transform.forward.SignedAngle(Vector3.ProjectOnPlane(TargetObject.Forward, transform.up));
					}
					if(autoDirectionalTargeting){
						// Folds targets behind into the front half so the body steers as if
						// reversing: 135 becomes -45.
						if(targetAngle > 90){
							targetAngle -= 180;
						}else if(targetAngle < -90){
							targetAngle += 180;
						}
					}
					float multiplier = 0;
					if(Speed > autoSteerSpeedRange.x){
						// Ramps steering in across the speed range: with a range of 0 to 10, speed
						// 5 gives 0.5, and 10 or more gives 1.
						multiplier = Mathf.Clamp01((Speed - autoSteerSpeedRange.x) / (autoSteerSpeedRange.y - autoSteerSpeedRange.x));
					}
					// Yaw angular velocity is subtracted as dampening before scaling, so a higher
					// steerStiffness resists over-rotation more.
					rBody.AddRelativeTorque(((targetAngle * steerSpeed * Time.deltaTime * Vector3.up) - dampening) * multiplier, ForceMode.VelocityChange);
					Vector3 trackOffset = Vector3.Project(transform.InverseTransformVector(rBody.velocity), Vector3.right);
					// Pushes against the local sideways velocity to keep the body on its track.
					rBody.AddRelativeForce(-trackOffset / Time.deltaTime, ForceMode.Force);
				}
			}
		}

		public void SetTarget(Transform target){
			TargetObject = new Target(target);
		}

		public void SetFalseTarget(){
			TargetObject = new Target(transform.forward);
		}
	}
}
