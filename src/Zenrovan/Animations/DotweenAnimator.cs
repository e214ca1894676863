/*
 * Runs DotweenAnimation assets on this object's transform and keeps a list of the ones still
 * running. A new animation starts only if every running one allows it; its completion callback
 * then removes it from the list again.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Zenrovan.Animations
{
    public class DotweenAnimator : BaseMonoBehaviour
    {
        private List<DotweenAnimation> currentAnimations = new List<DotweenAnimation>();

        public void PlayAnimation(DotweenAnimation animation)
        {
            if (this.CanStartAnimation(animation))
            {
                // The lambda captures the animation, so the completion callback knows which entry
                // to remove.
                animation.StartAnimation(this, () => this.AnimationFinished(animation));
                // With a NONE or TYPE lock the same asset can run twice, and the list then holds
                // two entries, which are removed one per completion.
                this.currentAnimations.Add(animation);
            }
            else
            {
                if (!this.debug)
                    return;
                Debug.Log("Trying to play animation " + animation.name + " but the current animations have a lock on the animator");
            }
        }

        private void AnimationFinished(DotweenAnimation animation)
        {
            if (this.currentAnimations.Contains(animation))
            {
                this.currentAnimations.Remove(animation);
            }
            else
            {
                // An unmatched completion only logs an error, and only in debug mode.
                if (!this.debug)
                    return;
                Debug.LogError("Trying to remove animation " + animation.name + " from animator but it does not exist as a current animation");
            }
        }

        private bool CanStartAnimation(DotweenAnimation animation)
        {
            // A single refusal blocks the start; an empty list allows any animation.
            for (int index = 0; index < this.currentAnimations.Count; ++index)
            {
                if (!this.currentAnimations[index].CanStartAnimation(animation))
                    return false;
            }
            return true;
        }
    }
}
