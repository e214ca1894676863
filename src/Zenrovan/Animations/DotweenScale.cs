/*
 * Tweens this object's local scale, either by adding an amount to its current scale or to a fixed
 * scale.
 */
using DG.Tweening;
using UnityEngine;

namespace Zenrovan.Animations
{
  [CreateAssetMenu(menuName = "Scriptable Object/Dotween/Scale")]
  public class DotweenScale : DotweenAnimation
  {
    [Tooltip("The axis that we want to rotate around")]
    [SerializeField]
    private Vector3 scale;
    [Tooltip("If the movement is snapping")]
    [SerializeField]
    private bool snapping;

    public override void StartAnimation(DotweenAnimator animator, TweenCallback onComplete)
    {
      Transform transform = animator.transform;
      // Additive from (1,1,1) with scale (0.5,0.5,0.5) ends at (1.5,1.5,1.5); non-additive ends at
      // (0.5,0.5,0.5).
      Vector3 endValue = !this.additive ? this.scale : transform.localScale + this.scale;
      transform.DOScale(endValue, this.duration).OnComplete<Tweener>(onComplete);
    }
  }
}
