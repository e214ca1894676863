/*
 * Tweens this object's rotation by a number of degrees around an axis, optionally rounding the
 * target angles to multiples of a snap step.
 */
using DG.Tweening;
using UnityEngine;

namespace Zenrovan.Animations
{
    [CreateAssetMenu(menuName = "Scriptable Object/Dotween/Rotation")]
    public class DotweenRotation : DotweenAnimation
    {
        [Tooltip("The degrees that we want to rotate")]
        [SerializeField]
        private float degrees;
        [Tooltip("The angles that we want to snap the roation to")]
        [SerializeField]
        private float snapAngle;
        [Tooltip("The axis that we want to rotate around")]
        [SerializeField]
        private Vector3 axis;
        [Tooltip("The rotate mode to use")]
        [SerializeField]
        private RotateMode mode;

        public override void StartAnimation(DotweenAnimator animator, TweenCallback onComplete)
        {
            Transform transform = animator.transform;
            // The angle-axis rotation becomes Euler angles in the 0 to 360 range: 90 around
            // (0,1,0) gives (0,90,0), and -90 gives (0,270,0).
            Vector3 endValue = Quaternion.AngleAxis(this.degrees, this.axis).eulerAngles;
            // Additive adds the current angles: a y of 270 plus 90 targets 360.
            endValue = !this.additive ? endValue : transform.eulerAngles + endValue;
            // A snap of 0 leaves the angles unchanged; otherwise each is rounded to the nearest
            // multiple, for example 100 with a snap of 45 becomes 90.
            if (this.snapAngle != 0.0)
                endValue = new Vector3(Mathf.Round(endValue.x / this.snapAngle) * this.snapAngle, Mathf.Round(endValue.y / this.snapAngle) * this.snapAngle, Mathf.Round(endValue.z / this.snapAngle) * this.snapAngle);
            // The rotate mode decides how DOTween interprets the target angles and the path it
            // takes to reach them.
            transform.DORotate(endValue, this.duration, this.mode).OnComplete<Tweener>(onComplete);
        }
    }
}
