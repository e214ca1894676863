/*
 * Controls the player character: it picks a starting state in Awake, forwards physics steps to the
 * current state object, and routes movement-specific calls to the move state. The idle state's
 * TryMove raises the move and start events. OnMoveStart records a component snapshot and switches
 * to moving, and OnRewind later restores that snapshot, clears the counters and returns to idle.
 * Deaths report achievements and schedule a rewind. The object's tag and the hub chapter choose
 * between the normal and inverse animator controllers and the glow effect.
 */
using Zenrovan.AnalyticData;
using Zenrovan.Audio;
using Zenrovan.Events;
using Zenrovan.Recording;
using Zenrovan.SceneUtility;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets._2D
{
    public class PlatformerCharacter2D : MonoBehaviour, IStartMoveButtonHandler
    {
        /// <summary>
        /// Overlap radius used while idle; SetMoveCharacterColliderRadius shrinks it to the 0.15
        /// default.
        /// </summary>
        private const float IdleOverlappingColliderRadius = 0.45f;
        private const float defaultOverlapingColliderRadius = 0.15f;
        /// <summary>
        /// The number of dimension switches needed since the last rewind before the portal
        /// achievement is reported; warpCount is kept per instance.
        /// </summary>
        private const int warpCountRequired = 15;

        [SerializeField] private bool isMenuCharacter;
        [SerializeField] private GameObject tapControlObject;
        [SerializeField] private GameObject frontCharacter;
        [SerializeField] private Renderer frontCharacterRenderer;
        [SerializeField] private Renderer sideCharacterRenderer;
        [SerializeField] private RuntimeAnimatorController inverseSideController;
        [SerializeField] private RuntimeAnimatorController inverseFrontController;
        [SerializeField] private RuntimeAnimatorController sideController;
        [SerializeField] private RuntimeAnimatorController frontController;
        [SerializeField] private ParticleSystem inverseGlowEffect;
        [SerializeField] private CircleCollider2D overlapingCollider;
        [SerializeField] private CustomAnalytics deathAnalytics;
        [SerializeField] private GlobalEvent moveEvent;
        [SerializeField] private GlobalEvent moveStartEvent;
        [SerializeField] private GlobalEvent rewindEvent;
        [SerializeField] private SceneControls sceneControls;
        [SerializeField] private AudioPlayer audioPlayer;
        [SerializeField] private AudioCollection fallAudio;

        private ComponentSnapshot componentSnapshot;
        private BaseCharacterState currentState;

        [SerializeField] private CharacterIdleState characterIdleState;
        [SerializeField] private CharacterMoveState characterMoveState;
        [SerializeField] private CharacterExitPortalState characterExitPortalState;
        [SerializeField] private CharacterFallOutState characterFallOutState;
        [SerializeField] private CharacterEnterHubPortalState characterEnterHubPortalState;

        private int warpCount;
        /// <summary>
        /// Static, so deaths of every character instance add to a single count. Two deaths before a
        /// rewind or a new Awake report the double wipe-out achievement.
        /// </summary>
        private static int wipeCount;

        public AudioClip PlayMusic { get; set; }

        public bool IsMenuCharacter
        {
            get { return isMenuCharacter; }
        }

        public GameObject FrontCharacter
        {
            get { return frontCharacter; }
        }

        public Renderer FrontCharacterRenderer
        {
            get { return frontCharacterRenderer; }
        }

        public Renderer SideCharacterRenderer
        {
            get { return sideCharacterRenderer; }
        }

        /// <summary>
        /// Both renderers start hidden, and the chosen state's Enter decides which one to show. The
        /// collider and front renderer fields are replaced by lookups here, so inspector values for
        /// them are not used.
        /// </summary>
        private void Awake()
        {
            wipeCount = 0;
            componentSnapshot = GetComponent<ComponentSnapshot>();
            overlapingCollider = GetComponent<CircleCollider2D>();
            frontCharacterRenderer = frontCharacter.GetComponent<Renderer>();
            sideCharacterRenderer.enabled = false;
            frontCharacterRenderer.enabled = false;

            Animator sideAnimator = sideCharacterRenderer.GetComponent<Animator>();
            Animator frontAnimator = frontCharacter.GetComponent<Animator>();

            // Objects not tagged Player Good are the inverse character: they keep the glow effect
            // and swap both animators to the inverse controllers.
            if (gameObject.CompareTag("Player Good"))
            {
                inverseGlowEffect.gameObject.SetActive(false);
            }
            else
            {
                sideAnimator.runtimeAnimatorController = inverseSideController;
                frontAnimator.runtimeAnimatorController = inverseFrontController;
            }

            // Idle animates the front view, while move and exit-portal animate the side view. The
            // fall-out and hub-portal states are initialized only for the menu character.
            characterIdleState.Initialize(this, frontAnimator);
            characterMoveState.Initialize(this, sideAnimator);
            characterExitPortalState.Initialize(this, sideAnimator);

            // The menu character starts idle on the first hub visit and in the fall-out state
            // otherwise.
            if (isMenuCharacter)
            {
                characterFallOutState.Initialize(this, frontAnimator);
                characterEnterHubPortalState.Initialize(this, frontAnimator);
                if (FirstTimeInHubController.IsFirstTimeInHub())
                {
                    currentState = characterIdleState;
                }
                else
                {
                    currentState = characterFallOutState;
                }
            }
            else if (sceneControls == null || sceneControls.GetSceneProperty<int>(sceneControls.CurrentScene, "Chapter") != 0)
            {
                // Reached for a non-menu character when there are no scene controls or the Chapter
                // property is nonzero, for example chapter 2. Chapter 0 falls through to idle.
                currentState = characterExitPortalState;
            }
            else
            {
                currentState = characterIdleState;
            }

            currentState.Enter();
            SetXboxLivePresence();
        }

        private void SetXboxLivePresence()
        {
        }

        /// <summary>
        /// Returns to idle; ChangeState ignores the call if the character is already idle.
        /// </summary>
        public void OnExitPortal()
        {
            ChangeState(characterIdleState);
        }

        private void FixedUpdate()
        {
            currentState.FixedUpdate();
        }

        public void MoveToTag(string tag)
        {
            transform.position = GameObject.FindWithTag(tag).transform.position;
        }

        public void Reverse()
        {
            characterMoveState.Reverse();
        }

        public void Warping()
        {
            characterMoveState.Warping();
        }

        public void WarpingOff()
        {
            characterMoveState.WarpingOff();
        }

        /// <summary>
        /// Counts every switch until a rewind. From the 15th switch on, each further switch reports
        /// the portal achievement again at 100 percent.
        /// </summary>
        public void SwitchDimension()
        {
            warpCount++;
            if (warpCount >= warpCountRequired)
            {
                Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_PORTAL_BUDDIES.ToString(), 100d, null);
            }
            characterMoveState.SwitchDimension();
        }

        public void InvokeRewindEventNow()
        {
            rewindEvent.InvokeGlobal();
        }

        /// <summary>
        /// Increments the death counter, silences the music and schedules the rewind event 2
        /// seconds later.
        /// </summary>
        public void Death()
        {
            deathAnalytics.Increment(1);
            StopMusic();
            rewindEvent.InvokeGlobalAfter(2f);
        }

        /// <summary>
        /// For the inverse character, the glow object is deactivated and reactivated so that it
        /// goes through enabling again. The tap control is shown again for the next start.
        /// </summary>
        public void Reset()
        {
            if (!gameObject.CompareTag("Player Good"))
            {
                inverseGlowEffect.gameObject.SetActive(false);
                inverseGlowEffect.gameObject.SetActive(true);
            }
            tapControlObject.SetActive(true);
            ChangeState(characterIdleState);
        }

        public void Portal()
        {
            characterMoveState.Portal();
            inverseGlowEffect.Stop();
        }

        public void PortalPrewarm()
        {
            characterMoveState.PortalPrewarm();
        }

        public void LastPortalPrewarm()
        {
            characterMoveState.LastPortalPrewarm();
        }

        public void ProloguePortalPrewarm()
        {
            characterMoveState.ProloguePortalPrewarm();
        }

        public void BalloonSlowdown()
        {
            characterMoveState.BalloonSlowdown();
        }

        /// <summary>
        /// Negates the x scale, which mirrors the character; calling it twice restores the original
        /// facing.
        /// </summary>
        public void CatchBalloonReverse()
        {
            Vector3 scale = transform.localScale;
            scale.x = scale.x * -1f;
            transform.localScale = scale;
        }

        public void TryMove()
        {
            characterIdleState.TryMove(moveEvent, moveStartEvent);
        }

        public void OnWaitingAnimationComplete()
        {
            characterIdleState.OnWaitingAnimationComplete();
        }

        /// <summary>
        /// The music track is keyed by the hash of the string Music, the same key that FadeOutMusic
        /// and StopMusic pass, so they act on this track.
        /// </summary>
        public void FadeInMusic()
        {
            audioPlayer.FadeAudio(PlayMusic, 0f, 1f, AudioPlayer.AudioSpace.LOCAL, "Music".GetHashCode());
        }

        public void FadeOutMusic()
        {
            audioPlayer.FadeAudio("Music".GetHashCode(), 0f);
        }

        /// <summary>
        /// Identical to FadeOutMusic: both fade the Music track to zero.
        /// </summary>
        public void StopMusic()
        {
            audioPlayer.FadeAudio("Music".GetHashCode(), 0f);
        }

        public void SetMoveCharacterColliderRadius()
        {
            overlapingCollider.radius = defaultOverlapingColliderRadius;
        }

        public void SetIdleCharacterColliderRadius()
        {
            overlapingCollider.radius = IdleOverlappingColliderRadius;
        }

        public void Go()
        {
            ChangeState(characterMoveState);
        }

        public void Stop()
        {
            ChangeState(characterIdleState);
        }

        public void OnMove()
        {
            tapControlObject.SetActive(false);
        }

        /// <summary>
        /// The snapshot is taken before moving so that OnRewind can restore the character to this
        /// starting point.
        /// </summary>
        public void OnMoveStart()
        {
            componentSnapshot.Record();
            Go();
        }

        public void OnLevelFinished()
        {
            StopMusic();
        }

        /// <summary>
        /// Each death path counts toward the double wipe-out before delegating to the move state.
        /// </summary>
        public void OnVineDeath()
        {
            DoubleWipeOutCheck();
            characterMoveState.OnVineDeath();
            Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_STRANGLED.ToString(), 100d, null);
        }

        public void OnSquashDeath()
        {
            DoubleWipeOutCheck();
            characterMoveState.OnSquashDeath();
        }

        public void OnFallDeath(float force)
        {
            DoubleWipeOutCheck();
            inverseGlowEffect.Stop();
            characterMoveState.OnFallDeath(force);
            Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_DEATH_BY_GRAVITY.ToString(), 100d, null);
        }

        public void OnWrongPortalDeath()
        {
            DoubleWipeOutCheck();
            characterMoveState.OnWrongPortalDeath();
        }

        private void DoubleWipeOutCheck()
        {
            wipeCount++;
            if (wipeCount >= 2)
            {
                Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_DOUBLE_WIPE_OUT.ToString(), 100d, null);
            }
        }

        /// <summary>
        /// Counters and music are reset, and the snapshot restores the recorded component state.
        /// Reset then shows the tap control again and returns to idle.
        /// </summary>
        public void OnRewind()
        {
            warpCount = 0;
            wipeCount = 0;
            StopMusic();
            componentSnapshot.Rewind();
            Reset();
        }

        /// <summary>
        /// Forwards the start button as a synthetic pointer click on the tap control object, so
        /// both inputs go through the tap control's click handling.
        /// </summary>
        public void OnStartMoveButton(BaseEventData eventData)
        {
            PointerEventData pointerData = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute<IPointerClickHandler>(tapControlObject, pointerData, ExecuteEvents.pointerClickHandler);
        }

        public void OnEnterHubPortal()
        {
            ChangeState(characterEnterHubPortalState);
        }

        public void OnFallout()
        {
            ChangeState(characterFallOutState);
        }

        /// <summary>
        /// The hub character changes its look only once level 40 is unlocked. Chapter 4 uses the
        /// inverse controllers with the glow, and any other chapter uses the normal ones without
        /// it. Below level 40 the look set in Awake stays.
        /// </summary>
        public void OnHubChangeChapter(int chapter)
        {
            int unlockedLevel = Zenrovan.LevelUnlocker.GetUnlockedLevel();
            if (unlockedLevel < 40)
            {
                return;
            }

            Animator sideAnimator = SideCharacterRenderer.GetComponent<Animator>();
            Animator frontAnimator = frontCharacter.GetComponent<Animator>();

            if (chapter == 4)
            {
                sideAnimator.runtimeAnimatorController = inverseSideController;
                frontAnimator.runtimeAnimatorController = inverseFrontController;
                inverseGlowEffect.gameObject.SetActive(true);
            }
            else
            {
                sideAnimator.runtimeAnimatorController = sideController;
                frontAnimator.runtimeAnimatorController = frontController;
                inverseGlowEffect.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Compares states by reference, so asking for the current state again neither exits nor
        /// re-enters it. Otherwise the old state exits before the new one enters.
        /// </summary>
        private void ChangeState(BaseCharacterState state)
        {
            if (currentState != state)
            {
                currentState.Exit();
                currentState = state;
                currentState.Enter();
            }
        }
    }
}
