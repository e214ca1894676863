/*
 * Keeps the camera the game currently views through: the main camera, looked up again once the
 * one kept is gone or disabled.
 */
using UnityEngine;

namespace Zenrovan
{
    /// <summary> The camera in use </summary>
    public static class CameraManager
    {
        private static Camera current;

        /// <summary> The current camera, null when no enabled camera is tagged MainCamera </summary>
        public static Camera Current
        {
            get
            {
                if (!current || !current.isActiveAndEnabled)
                {
                    current = Camera.main;
                }
                return current;
            }
        }
    }
}
