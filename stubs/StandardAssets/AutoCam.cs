// Stand-in for UnityStandardAssets.Cameras.AutoCam (Unity Standard Assets camera rig): each LateUpdate the rig moves
// towards its target, at once when MoveInstantly is on, else by Lerp at m_MoveSpeed per second; rotation is not followed.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class AutoCam : MonoBehaviour
    {
        [SerializeField] private Transform m_Target;
        [SerializeField] private float m_MoveSpeed = 3f;
        [SerializeField] private bool m_MoveInstantly;

        public bool MoveInstantly
        {
            get { return m_MoveInstantly; }
            set { m_MoveInstantly = value; }
        }

        public void SetTarget(Transform newTransform)
        {
            m_Target = newTransform;
        }

        private void LateUpdate()
        {
            if (m_Target == null) return;
            transform.position = m_MoveInstantly ? m_Target.position : Vector3.Lerp(transform.position, m_Target.position, Time.deltaTime * m_MoveSpeed);
        }
    }
}
