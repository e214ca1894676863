/*
 * Defines the base for tween assets: a subclass starts a tween on the animator's transform and
 * must pass onComplete to it. The tween then reports back when it ends. While the tween runs,
 * lockType decides which other animations the animator may start.
 */
using DG.Tweening;
using UnityEngine;

namespace Zenrovan.Animations
{
  public abstract class DotweenAnimation : ScriptableObject
  {
    [Tooltip("The duration of the tween")]
    [SerializeField]
    protected float duration = 1f;
    [Tooltip("If the animation is additive to the current values")]
    [SerializeField]
    protected bool additive = true;
    [Tooltip("If we should lock the animator from entering other states")]
    [SerializeField]
    protected DotweenAnimation.AnimationLock lockType = DotweenAnimation.AnimationLock.SELF;

    public abstract void StartAnimation(DotweenAnimator animator, TweenCallback onComplete);

    /// <summary>
    /// Called on a running animation with a candidate. COMPLETE refuses everything, SELF refuses
    /// only this same asset, TYPE refuses any asset of the same class, and NONE allows all.
    /// </summary>
    public bool CanStartAnimation(DotweenAnimation animation)
    {
      switch (this.lockType)
      {
        case DotweenAnimation.AnimationLock.COMPLETE:
          return false;
        case DotweenAnimation.AnimationLock.SELF:
          return (animation != this);
        case DotweenAnimation.AnimationLock.TYPE:
          return (animation.GetType() != this.GetType());
        default:
          return true;
      }
    }

    public enum AnimationLock
    {
      NONE,
      SELF,
      TYPE,
      COMPLETE,
    }
  }
}
