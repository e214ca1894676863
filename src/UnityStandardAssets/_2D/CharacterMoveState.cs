namespace UnityStandardAssets._2D
{
    using System;
    using System.Collections;
    using UnityEngine;
    using Zenrovan;

    [Serializable]
    public class CharacterMoveState : BaseCharacterState
    {
        private static readonly Vector3 positionCheckBuffer = new Vector3(1f, 1f, 1f);

        private const float GroundedRadius = .4f; // Radius of the overlap circle to determine if grounded
        private const float CeilingRadius = .01f; // Radius of the overlap circle to determine if the character can move up

        [SerializeField] private LayerMask whatIsGround; // A mask determining what is ground to the character
        [SerializeField] private Transform groundCheck; // A position marking where to check if the player is grounded.
        [SerializeField] private GameObject reverseTrigger; // Reverse check to prevent accidental off screen movement
        [SerializeField] private GameObject colliderObject; // A game object that the character collider is attached to

        [SerializeField] private ParticleSystem[] runningEffects;   // Particles that play when character is running

        [SerializeField] private ParticleSystem dirtEffect; // Particles that play when the character falls to the ground

        [SerializeField] private Transform[] fallDeathEffects;  // Particles that play when the character dies from falling to far

        [SerializeField] private GameObject deathVineObject;    // Graphic for Vine Trap death animation

        [SerializeField] private int fallingLayer;  // Physics Layer when in falling state

        private int normalLayer;    // Physics Layer while grounded
        private int colliderObjectNormalLayer;  // Physics layer of collider object

        private Rigidbody2D rbody2D;    // Character velocity Rigidbody

        private float movement = 0f; // Multiplier affecting character horizontal speed

        [SerializeField]
        private float maxSpeed = 4f; // The fastest the player can travel in the x axis.

        private bool isFacingRight = true; // For determining which way the player is currently facing.
        private bool isGrounded = false;    // Whether or not the player is grounded.
        private bool isFalling = false;     // Whether the player is in falling mode, which handles falling onto the ground

        [SerializeField]
        private float positionTimeout = 3f; // Timeout for checking if character is stuck
        private float positionStayTimer = 0f;   // Timer for check if character is stuck
        private Vector3 lastPosition = Vector3.zero;    // The last checked position of the character

        private float defaultSpeed;     // Last stored speed for the char

        private Coroutine portalEffect; // Reference to the portal coroutine to stop when exiting

        public CharacterMoveState()
        {

        }

        // Setup the movement state for the character
        public override void Initialize(PlatformerCharacter2D characterController, Animator stateAnimator)
        {
            base.Initialize(characterController, stateAnimator);

            rbody2D = characterController.GetComponent<Rigidbody2D>();

            // We want dirt particles emitted in the direction the character
            // is launching from. In certain gravitations, this means emitting
            // particles below or above the character. Changing gravity multiplies
            // the particles by -1, so we want to account for this
            var particleModule = dirtEffect.main;
            particleModule.gravityModifier = rbody2D.gravityScale / Mathf.Abs(rbody2D.gravityScale);

            normalLayer = characterController.gameObject.layer;
            colliderObjectNormalLayer = colliderObject.layer;

            defaultSpeed = maxSpeed;
        }

        public override void Enter()
        {
            characterController.FrontCharacterRenderer.enabled = false;
            characterController.SideCharacterRenderer.enabled = true;

            movement = 1f;

            ToggleRunningEffects(true);
            characterController.SetMoveCharacterColliderRadius();


            if (!characterController.IsMenuCharacter)
            {
                rbody2D.isKinematic = false;
                colliderObject.SetActive(true);
            }
        }

        public override void Exit()
        {
            movement = 0f;
            stateAnimator.SetFloat("Speed", 0f);
            rbody2D.velocity = new Vector2(0, rbody2D.velocity.y);
            ToggleRunningEffects(false);

            if (!characterController.IsMenuCharacter)
            {
                rbody2D.isKinematic = true;
                colliderObject.SetActive(false);
                Reset();
            }
        }

        public override void FixedUpdate()
        {
            isGrounded = false;

            // The character is grounded if a circlecast to the groundcheck position hits anything designated as ground
            // This can be done using layers instead but Sample Assets will not overwrite your project settings.
            if (!isFalling)
            {
                Collider2D[] colliders = Physics2D.OverlapCircleAll(groundCheck.position, GroundedRadius, whatIsGround);
                for (int i = 0; i < colliders.Length; i++)
                {
                    if (colliders[i].gameObject != characterController.gameObject && !colliders[i].isTrigger)
                    {
                        isGrounded = true;
                    }

                }

                stateAnimator.SetBool("Ground", isGrounded);

                if (!isGrounded)
                {
                    EnableFallingMode();
                }
            }

            // Set the vertical animation
            float vSpeed = rbody2D.velocity.y * Mathf.Clamp(rbody2D.gravityScale, -1, 1) ;
            stateAnimator.SetFloat("vSpeed", vSpeed);
            stateAnimator.SetFloat("Speed", Mathf.Abs(movement));


            // Move the character
            rbody2D.velocity = new Vector2(movement * maxSpeed, rbody2D.velocity.y);

            // If the input is moving the player right and the player is facing left...
            if (movement > 0 && !isFacingRight)
            {
                // ... flip the player.
                Flip();
            }
            // Otherwise if the input is moving the player left and the player is facing right...
            else if (movement < 0 && isFacingRight)
            {
                // ... flip the player.
                Flip();
            }

            // Periodically check if player is stuck
            CheckMovement();
        }

        // Check if player is likely stuck
        private void CheckMovement()
        {
            if (movement == 0)
            {
                positionStayTimer = 0f;
                return;
            }

            if (characterController.transform.position.IsInRange(lastPosition - positionCheckBuffer, lastPosition + positionCheckBuffer))
            {
                positionStayTimer += Time.deltaTime;

                if (positionStayTimer > positionTimeout)
                {
                    // Player is stuck, tell the controller to rewind
                    characterController.InvokeRewindEventNow();
                    Social.ReportProgress(SocialPlatformManager.AchievementID.ACH_STUCK.ToString(), 100f, null);
                }
            }
            else
            {
                positionStayTimer = 0f;
                lastPosition = characterController.transform.position;
            }
        }

        // Reverse horizontal directions and immediately set speed
        public void Reverse()
        {
            movement *= -1f;
            rbody2D.velocity = Vector3.zero;
        }

        // Switch facing direction, flip the sprites in x scale axis
        private void Flip()
        {
            // Switch the way the player is labelled as facing.
            isFacingRight = !isFacingRight;

            // Multiply the player's x local scale by -1.
            Vector3 theScale = characterController.transform.localScale;
            theScale.x *= -1;
            characterController.transform.localScale = theScale;
        }

        public void Warping()
        {
            stateAnimator.SetBool("Warping", !stateAnimator.GetBool("Warping"));
        }

        public void WarpingOff()
        {
            stateAnimator.SetBool("Warping", false);
        }

        public void SwitchDimension()
        {
            // Rotate the gravity scheme, change the sprite y direction to 1
            rbody2D.gravityScale *= -1f;
            Transform trans = characterController.transform;
            trans.localScale = new Vector3(trans.localScale.x, trans.localScale.y * -1f, trans.localScale.z);
            
            // Invert the dirt particles to be emitted in the current gravity
            var particleModule = dirtEffect.main;
            particleModule.gravityModifier = particleModule.gravityModifier.constant * -1;
        }

        // Player is no longer grounded due to used ability or warping level
        // Enable falling mode to ensure character is previously grounded before
        // changing physics layers
        public void EnableFallingMode()
        {
            if (characterController.IsMenuCharacter)
            {
                return;
            }

            isFalling = true;
            colliderObject.layer = fallingLayer;
            characterController.gameObject.layer = fallingLayer;
            reverseTrigger.SetActive(false);

            characterController.StopMusic();
        }

        private void ToggleRunningEffects(bool on)
        {
            for (int i = 0; i < runningEffects.Length; i++)
            {
                bool isRunning = runningEffects[i].isEmitting;

                if (on && !isRunning)
                {
                    runningEffects[i].Play();
                }
                else if (!on && isRunning)
                {
                    runningEffects[i].Stop();
                }
            }
        }

        public void SlowMovement()
        {
            characterController.StartCoroutine(Slow(rbody2D));
        }

        IEnumerator Slow(Rigidbody2D rb)
        {
            rb.gravityScale = 0f;

            for (int i = 0; i < 30; i++)
            {
                rb.AddForce(-rb.velocity);
                yield return new WaitForFixedUpdate();
            }
        }

        // Warp exit event
        public void Portal()
        {
            if (portalEffect != null)
            {
                characterController.StopCoroutine(portalEffect);
            }

            movement = 0f;
            maxSpeed = defaultSpeed;
            stateAnimator.speed = 1f;
        }

        // Play the warp scale down effect before loading into the warp level
        public void ProloguePortalPrewarm()
        {
            stateAnimator.SetBool("EnteringProloguePortal", true);

            defaultSpeed = maxSpeed;
            maxSpeed = 0f;
            ToggleRunningEffects(false);
        }

        public void PortalPrewarm()
        {
            stateAnimator.SetBool("EnteringPortal", true);

            Slowdown(false, 4);
            ToggleRunningEffects(false);
        }

        // Same as standard prewarm but with a slow time effect from a slow speed
        public void BalloonSlowdown()
        {
            stateAnimator.SetBool("CatchingBalloon", true);

            Slowdown(false, 5);
            ToggleRunningEffects(false);
        }

        public void LastPortalPrewarm()
        {
            stateAnimator.SetBool("EnteringPortal", true);
            ToggleRunningEffects(false);

            characterController.StartCoroutine(LastPortalSlowdown());
        }

        IEnumerator LastPortalSlowdown()
        {
            defaultSpeed = maxSpeed;
            stateAnimator.speed = 0f;
            maxSpeed = 0;
            yield return new WaitForSeconds(0.8f);
            stateAnimator.speed = 1f;
            maxSpeed = defaultSpeed;
            Slowdown(false, 4);
        }

        private void Slowdown(bool slowAnimation, int animFrames)
        {
            portalEffect = characterController.StartCoroutine(PortalSlowdown(slowAnimation, animFrames));
        }

        // Play a stepped time slow down over the given number of steps
        IEnumerator PortalSlowdown(bool slowAnimation, int animFrames)
        {
            defaultSpeed = maxSpeed;
            float animDelta = stateAnimator.speed / animFrames;
            float speedDelta = defaultSpeed / animFrames;

            while (animFrames > 0)
            {
                animFrames--;
                maxSpeed -= speedDelta;
                if (slowAnimation)
                {
                    stateAnimator.speed -= animDelta;
                }
                yield return new WaitForSeconds(0.05f);
            }

            yield return new WaitForSeconds(0.25f);
            
            maxSpeed = defaultSpeed;
            stateAnimator.speed = 1f;
        }

        public void OnVineDeath()
        {
            characterController.Death();
            ToggleRunningEffects(false);
            SlowMovement();
            rbody2D.isKinematic = true;
            colliderObject.SetActive(false);
            deathVineObject.SetActive(true);
            characterController.StartCoroutine(VineDeathDelay());
        }

        // Timing for character renderers to disappear as vines wrap around the character
        IEnumerator VineDeathDelay()
        {
            yield return new WaitForSeconds(0.4f);
            stateAnimator.SetBool("VineDeath", true);
            rbody2D.velocity = Vector2.zero;
            movement = 0;
        }

        public void OnWrongPortalDeath()
        {
            characterController.Death();
            ToggleRunningEffects(false);

            movement = 0f;
            rbody2D.isKinematic = true;
            colliderObject.SetActive(false);

            // Vines visually replace the character as the character falls away off screen
            characterController.FrontCharacterRenderer.enabled = false;
            characterController.SideCharacterRenderer.enabled = false;
        }

        public void OnSquashDeath()
        {
            characterController.Death();
            ToggleRunningEffects(false);

            stateAnimator.SetBool("SquashDeath", true);

            movement = 0f;
            rbody2D.isKinematic = true;
            colliderObject.SetActive(false);
        }

        // Activate priority effect on top of the death animation to convey the
        // feeling of the character falling downward
        public void OnFallDeath(float force)
        {
            characterController.Death();
            ToggleRunningEffects(false);

            stateAnimator.SetBool("FallDeath", true);

            movement = 0f;
            fallDeathEffects[0].parent.gameObject.SetActive(true);
            characterController.SideCharacterRenderer.enabled = false;
            colliderObject.SetActive(false);

            // Flip priortiy particle effect to match character direction
            Transform trans = characterController.transform;
            for (int i = 0; i < fallDeathEffects.Length; i++)
            {
                fallDeathEffects[i].localScale = new Vector3(trans.localScale.x / Mathf.Abs(trans.localScale.x) * -1f, 1f, 1f);
            }

            rbody2D.velocity = new Vector2(0f, -force * rbody2D.gravityScale);
            rbody2D.gravityScale = 0f;

            characterController.StartCoroutine(FallDeathDelay());
        }

        IEnumerator FallDeathDelay()
        {
            for (int i = 50; i > 0; i--)
            {
                rbody2D.velocity *= .98f;
                yield return new WaitForFixedUpdate();
            }
        }

        // Reset all properties to default
        public void Reset()
        {
            stateAnimator.Rebind();

            characterController.SideCharacterRenderer.gameObject.SetActive(false);
            characterController.SideCharacterRenderer.gameObject.SetActive(true);

            isFalling = false;
            isFacingRight = true;
            maxSpeed = defaultSpeed;
            colliderObject.layer = colliderObjectNormalLayer;
            characterController.gameObject.layer = normalLayer;
            reverseTrigger.SetActive(true);
            deathVineObject.SetActive(false);
            fallDeathEffects[0].parent.gameObject.SetActive(false);
        }
    }
}
