/*
 * Shifts the object along x at load by increment times two clamped counts derived from the
 * unlocked level. For example, level 20 with 30 scenes gives clamp(14,0,16) + clamp(2,0,8) = 16
 * steps.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenrovan
{
    public class CameraAutoScroll : MonoBehaviour
    {
        public float increment;

        void Awake()
        {
            int level = LevelUnlocker.GetUnlockedLevel();
            int loop = Mathf.Clamp(level - 6, 0, SceneManager.sceneCountInBuildSettings - 14);
            int block_loop = Mathf.Clamp(level / 8, 0, 8);
            transform.position = new Vector3(transform.position.x + increment * (loop + block_loop), transform.position.y, transform.position.z);
        }
    }
}
