/*
 * Tweens this object's world position with a chosen easing curve, either by an offset from where
 * it is or to a fixed point.
 */
using DG.Tweening;
using UnityEngine;

namespace Zenrovan.Animations
{
    [CreateAssetMenu(menuName = "Scriptable Object/Dotween/Movement")]
    public class DotweenMovement : DotweenAnimation
    {
        [Tooltip("The axis that we want to rotate around")]
        [SerializeField]
        private Vector3 movement;
        [Tooltip("If the movement is snapping")]
        [SerializeField]
        private bool snapping;
        [SerializeField]
        private Ease easeType;

        public override void StartAnimation(DotweenAnimator animator, TweenCallback onComplete)
        {
            Transform transform = animator.transform;
            // Additive from (1,0,0) with movement (0,2,0) ends at (1,2,0); non-additive ends at
            // (0,2,0) wherever the object starts.
            Vector3 endValue = !this.additive ? this.movement : transform.position + this.movement;
            // With snapping on, DOTween rounds the tweened values to whole numbers.
            transform.DOMove(endValue, this.duration, this.snapping).OnComplete<Tweener>(onComplete).SetEase<Tweener>(this.easeType);
        }
    }
}
