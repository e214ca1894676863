/*
 * Counts up the seconds since it was started, leaving out the time it spent paused.
 */
using UnityEngine;

namespace Zenrovan.Timing
{
    /// <summary> A timer that counts elapsed time </summary>
    public class Stopwatch : MonoBehaviour, ITimer
    {
        private float startTime;
        private float pausedAt;
        private bool running;
        private bool paused;

        /// <summary> The seconds counted so far </summary>
        public float Value
        {
            get
            {
                if (paused)
                {
                    return pausedAt - startTime;
                }
                return running ? Time.time - startTime : 0f;
            }
        }

        public void StartTimer()
        {
            if (paused)
            {
                startTime += Time.time - pausedAt;
                paused = false;
            }
            else
            {
                startTime = Time.time;
            }
            running = true;
        }

        public void PauseTimer()
        {
            if (running && !paused)
            {
                pausedAt = Time.time;
                paused = true;
            }
        }

        public virtual void StopTimer()
        {
            running = false;
            paused = false;
        }
    }
}
