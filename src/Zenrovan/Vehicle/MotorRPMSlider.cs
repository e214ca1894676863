using UnityEngine;
using UnityEngine.UI;

namespace Zenrovan.Vehicle
{
    /// <summary>
    /// Script to attach to a slider object to display the rpm of a motor
    /// </summary>
    [RequireComponent(typeof(Slider))]
    public class MotorRPMSlider : MonoBehaviour
    {
        /// <summary>
        /// The motor simulator that we are displaying rpm for
        /// </summary>
        [SerializeField]
        [Tooltip("The motor simulator that we are displaying rpm for")]
        Motor motorSimulator;

        /// <summary>
        /// If we should target the player motor
        /// </summary>
        [SerializeField, Tooltip("If we should target the player motor")]
        bool targetPlayer;

        /// <summary>
        /// The minimum rpm to display when running
        /// </summary>
        [Tooltip("The minimum rpm to display when running")]
        [SerializeField]
        float minRunningRPMDisplay = 0.1f;

        /// <summary>
        /// The rpm point where we play the animation
        /// </summary>
        [SerializeField, Tooltip("The rpm point where we play the animation")]
        float limiterPoint = 0.975f;

        /// <summary>
        /// The animation to play when on the limiter
        /// </summary>
        [SerializeField, Tooltip("The animation to play when on the limiter")]
        AnimationClip limiterClip;

        /// <summary>
        /// The increments to move in, this can create a digital effect, leave as 0f for smooth
        /// </summary>
        [SerializeField, Tooltip("The increments to move in, this can create a digital effect, leave as 0f for smooth")]
        float increments = 0.05f;

        float rpmRange;
        Slider rpmSlider;
        int animationBoolHash;
        Animation flashAnimation;

        private void Awake()
        {
            flashAnimation = gameObject.AddComponent<Animation>();
            rpmSlider = GetComponent<Slider>();
        
            if(targetPlayer)
            {
                motorSimulator = GameObject.FindWithTag("Player").GetComponent<Motor>();
            }

            rpmRange = 1f - minRunningRPMDisplay;

            flashAnimation.AddClip(limiterClip, limiterClip.name);
        }

        /// <summary>
        /// Set the slider value
        /// </summary>
        private void Update()
        {
            float rpm = motorSimulator.TorquePoint * rpmRange + minRunningRPMDisplay;

            //round to nearest increment
            if (increments != 0)
            {
                rpm = Mathf.RoundToInt(rpm / increments) * increments;
            }

            rpmSlider.value = rpm;

            if(flashAnimation)
            {
                Animate();
            }
        }

        //-----------------------
        
        void Animate()
        {
            if(motorSimulator.TorquePoint > limiterPoint)
            {
                flashAnimation.Play(limiterClip.name);
            }
            else
            {
                flashAnimation.Stop();
            }
        }
    }
}
