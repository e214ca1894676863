/*
 * Widens this camera's field of view once by height/width times multiplier; 1920×1080 landscape
 * adds 0.5625.
 */
using UnityEngine;

namespace Zenrovan
{
    public class CameraZoomWithAspect : MonoBehaviour
    {
        public float multiplier = 1f;
        // Use this for initialization
        void Awake()
        {
            var aspect = (float)Screen.height / Screen.width;
            GetComponent<Camera>().fieldOfView += (aspect * multiplier);
        }
    }
}
