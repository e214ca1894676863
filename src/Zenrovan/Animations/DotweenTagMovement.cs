/*
 * Tweens this object toward a tagged object's position plus an offset.
 */
using DG.Tweening;
using UnityEngine;

namespace Zenrovan.Animations
{
  [CreateAssetMenu(menuName = "Scriptable Object/Dotween/TagMovement")]
  public class DotweenTagMovement : DotweenAnimation
  {
    [Tooltip("The tag on the object we want to move to")]
    [SerializeField]
    private string tag;
    [Tooltip("The offset from the tagged object position")]
    [SerializeField]
    private Vector3 offset;
    [Tooltip("If the movement is snapping")]
    [SerializeField]
    private bool snapping;

    public override void StartAnimation(DotweenAnimator animator, TweenCallback onComplete)
    {
      Transform transform = animator.transform;
      // The target is the tagged object's position at start time plus the offset, and it is not
      // updated if that object then moves. If no object has the tag, the lookup returns null and
      // this line throws.
      Vector3 endValue = GameObject.FindGameObjectWithTag(this.tag).transform.position + this.offset;
      transform.DOMove(endValue, this.duration, this.snapping).OnComplete<Tweener>(onComplete);
    }
  }
}
