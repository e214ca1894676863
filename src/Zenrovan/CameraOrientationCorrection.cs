/*
 * Copies the main camera's roll (local z angle) onto this object once at Start, keeping its own x
 * and y.
 */
using UnityEngine;

namespace Zenrovan
{
    public class CameraOrientationCorrection : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Camera.main.transform.localEulerAngles.z);
        }
    }
}
