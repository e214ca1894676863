namespace Zenrovan
{
    using System.Linq;
    using UnityEngine;
    using UnityEngine.Events;    
    using Audio;

    // Trigger sounds from the character via animation events

    public class PlatformerCharacterEvents : MonoBehaviour
    {
        [SerializeField] private AudioCollection slideAudio;
        [SerializeField] private AudioSetting slideSetting;
        [SerializeField] private AudioCollection footstepAudio;
        [SerializeField] private AudioCollection impactAudio;
        [SerializeField] private AudioCollection squashAudio;
        [SerializeField] private UnityEvent onExitPortal;               // Custom unityevent triggered on character exit portal
        [SerializeField] private AudioPlayer audioPlayer;

        private int slideHash;  // Local hash based on character name

        void Start()
        {
            if (audioPlayer == null)
            {
                audioPlayer = GetComponent<AudioPlayer>();
            }

            slideHash = (this.transform.root.name + "Slide").GetHashCode();
        }

        // Do not play sounds based on player location
        public void PlayFootstepAudio()
        {
            footstepAudio.PlayRandomLocalClip(transform);
        }

        // Play slide sound based on location relative to the root of this game object
        public void PlaySlideAudio()
        {
            audioPlayer.PlayWorld(slideAudio.RandomClip, slideHash);
        }

        // Fade slide audio
        public void StopSlideAudio()
        {
            audioPlayer.FadeAudio(slideHash, 0f);
        }

        public void PlayImpactAudio()
        {
            impactAudio.PlayRandomClip();
        }

        public void PlaySquashAudio()
        {
            squashAudio.PlayRandomClip();
        }

        public void OnExitPortal()
        {
            onExitPortal.Invoke();
        }
    }
}
