// Stand-in for UnityEngine.WheelCollider and WheelHit (Unity's vehicle wheel): it keeps its settings
// and finds the ground with a ray down from its center over suspension plus radius (its own body's
// colliders ignored); rpm is the rolling rate for its body's speed; no tyre or suspension simulation (the host sets the slip).
namespace UnityEngine
{
    public struct WheelHit
    {
        public Vector3 point { get; set; }
        /// <summary>What the wheel's forwardSlip is set to: there is no tyre simulation.</summary>
        public float forwardSlip { get; set; }
    }

    public class WheelCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        [field: SerializeField] public float suspensionDistance { get; set; } = 0.3f;
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float steerAngle { get; set; }
        /// <summary>Not Unity's: the host's part, the slip that ground hits report (0 unless set).</summary>
        public float forwardSlip { get; set; }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), Vector3.one * 2f * r);
            }
        }

        public float rpm
        {
            get
            {
                Rigidbody body = attachedBody;
                if (body == null || radius <= 0f) return 0f;
                Vector3 forward = transform.rotation * Quaternion.Euler(0f, steerAngle, 0f) * Vector3.forward;
                return Vector3.Dot(body.velocity, forward) / (2f * Mathf.PI * radius) * 60f;
            }
        }

        public bool isGrounded
        {
            get
            {
                WheelHit hit;
                return GetGroundHit(out hit);
            }
        }

        public bool GetGroundHit(out WheelHit hit)
        {
            RaycastHit ground;
            hit = new WheelHit();
            if (!Physics.Cast(new Ray(transform.TransformPoint(center), -transform.up), 0f, out ground, suspensionDistance + radius, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore, attachedBody)) return false;
            hit = new WheelHit { point = ground.point, forwardSlip = forwardSlip };
            return true;
        }

        /// <summary>On the ground the wheel rests a radius above the hit point; in the air it hangs at full suspension.</summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            WheelHit hit;
            pos = GetGroundHit(out hit) ? hit.point + transform.up * radius : transform.TransformPoint(center) - transform.up * suspensionDistance;
            quat = transform.rotation * Quaternion.Euler(0f, steerAngle, 0f);
        }
    }
}
