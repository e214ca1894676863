/*
 * Lets UnityEvents play a named Spine animation on track 0 of the SkeletonAnimation on this
 * object, looping or once; before Start, or without that component, the calls do nothing.
 */
using Spine.Unity;
using UnityEngine;

public class SpineAnimationExtension : MonoBehaviour
{
    private SkeletonAnimation skeletonAnimation;

    void Start()
    {
        skeletonAnimation = this.GetComponent<SkeletonAnimation>();
    }

    public void SetAnimationLoop(string animationName)
    {
        if (skeletonAnimation != null)
        {
            skeletonAnimation.AnimationState.SetAnimation(0, animationName, true);
        }
    }

    public void SetAnimation(string animationName)
    {
        if (skeletonAnimation != null)
        {
            skeletonAnimation.AnimationState.SetAnimation(0, animationName, false);
        }
    }
}
