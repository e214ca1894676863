/*
 * Shows a score element through an Animator bool for a set time, then hides it and hands it back
 * to its pool through Poolable. Each score update restarts the show timer, and the hide step waits
 * for the length of the current animation state before releasing the object.
 */
namespace Zenrovan.Scoring
{
    using Generation;
    using UnityEngine;

    [RequireComponent(typeof(Animator))]
    [RequireComponent(typeof(Poolable))]
    public class PoolableScoreDisplay : ScoreDisplay
    {
        [SerializeField, Tooltip("The animation bool to set in the animator when showing the element")]
        private string showBool = "Showing";
        [SerializeField, Tooltip("The time to show the element for")]
        private float showTime = 2;

        private Poolable poolable;
        private Animator animator;
        private int showHash;

        /// <summary>
        /// Get the poolable component on this object
        /// </summary>
        public Poolable PoolablePoints
        {
            get
            {
                if (!poolable)
                {
                    poolable = GetComponent<Poolable>();
                }

                return poolable;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            poolable = GetComponent<Poolable>();
            animator = GetComponent<Animator>();
            // The bool name is hashed once, so every SetBool call uses the cached id.
            showHash = Animator.StringToHash(showBool);
        }

        public void Destroy()
        {
            poolable.Kill();
        }

        protected override void UpdateScore()
        {
            base.UpdateScore();
            animator.SetBool(showHash, true);

            //Only will hide once
            CancelInvoke();
            // Invoke finds Hide and Destroy by name, so renaming either one breaks these timers
            // without a compile error.
            Invoke("Hide", showTime);
        }

        /// <summary>
        /// Play the hide animation and go back to the pool
        /// </summary>
        private void Hide()
        {
            animator.SetBool(showHash, false);
            Invoke("Destroy", animator.GetCurrentAnimatorStateInfo(0).length); //call hide animation time
        }
    }
}
