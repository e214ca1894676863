/*
 * Defines the character's states as plain serializable objects that a PlatformerCharacter2D owns
 * and switches between, calling Enter, Exit and FixedUpdate on them. Because the states are not
 * components, they start their timed coroutines on the character controller and drive animation
 * through the Animator handed to them in Initialize. Most states toggle the front and side
 * renderers on Enter and fire an animator trigger after a short delay. The idle state also holds
 * back the start of movement until a waiting animation and block stability both allow it.
 */
using System.Collections;
using Zenrovan.Events;
using UnityEngine;

namespace UnityStandardAssets._2D
{
    /// <summary>
    /// Its hooks are empty by default. Initialize must run before any other member, because the
    /// subclasses dereference both fields without checks.
    /// </summary>
    public abstract class BaseCharacterState
    {
        protected PlatformerCharacter2D characterController;
        protected Animator stateAnimator;

        public virtual void Initialize(PlatformerCharacter2D characterController, Animator stateAnimator)
        {
            this.characterController = characterController;
            this.stateAnimator = stateAnimator;
        }

        public virtual void FixedUpdate()
        {
        }

        public virtual void Enter()
        {
        }

        public virtual void Exit()
        {
        }
    }

    [System.Serializable]
    public class CharacterIdleState : BaseCharacterState
    {
        /// <summary>
        /// Set when the Waiting trigger fires and cleared only by OnWaitingAnimationComplete, and
        /// the wait coroutine cannot finish while it is true.
        /// </summary>
        private bool isWaiting;

        public override void Enter()
        {
            characterController.SideCharacterRenderer.enabled = false;
            characterController.FrontCharacterRenderer.enabled = true;
            characterController.SetIdleCharacterColliderRadius();
        }

        public override void Exit()
        {
        }

        /// <summary>
        /// Menu characters only raise the move event. Others also start a coroutine that waits for
        /// stable blocks before raising the start event, and they fade the music in.
        /// </summary>
        public void TryMove(GlobalEvent moveEvent, GlobalEvent moveStartEvent)
        {
            if (characterController.IsMenuCharacter)
            {
                moveEvent.InvokeGlobal();
                return;
            }

            moveEvent.InvokeGlobal();
            characterController.StopCoroutine(WaitForAllBlocksStable(moveStartEvent));
            characterController.StartCoroutine(WaitForAllBlocksStable(moveStartEvent));
            characterController.FadeInMusic();
        }

        /// <summary>
        /// Runs for at least one frame. It fires the Waiting trigger once, then keeps yielding
        /// until AllBlocksStable is true and the waiting animation has reported completion, in
        /// either order, and only then raises moveStartEvent.
        /// </summary>
        private IEnumerator WaitForAllBlocksStable(GlobalEvent moveStartEvent)
        {
            do
            {
                if (!isWaiting)
                {
                    isWaiting = true;
                    stateAnimator.SetTrigger("Waiting");
                }
                yield return null;
            }
            while (!Zenrovan.BlockController.AllBlocksStable || isWaiting);

            moveStartEvent.InvokeGlobal();
        }

        public void OnWaitingAnimationComplete()
        {
            isWaiting = false;
        }
    }

    [System.Serializable]
    public class CharacterExitPortalState : BaseCharacterState
    {
        public override void Enter()
        {
            characterController.SideCharacterRenderer.enabled = false;
            characterController.StartCoroutine(DelayExitPortal());
        }

        public override void Exit()
        {
        }

        /// <summary>
        /// Keeps the side view hidden for one second after Enter, then shows it and starts the exit
        /// animation.
        /// </summary>
        private IEnumerator DelayExitPortal()
        {
            yield return new WaitForSeconds(1f);
            characterController.SideCharacterRenderer.enabled = true;
            stateAnimator.SetTrigger("ExitingPortal");
        }
    }

    [System.Serializable]
    public class CharacterFallOutState : BaseCharacterState
    {
        public override void Enter()
        {
            characterController.SideCharacterRenderer.enabled = false;
            characterController.FrontCharacterRenderer.enabled = false;
            characterController.StartCoroutine(DelayFallOut());
        }

        public override void Exit()
        {
        }

        /// <summary>
        /// Both views stay hidden for 0.8 s, then the front view reappears with the fall-out
        /// animation.
        /// </summary>
        private IEnumerator DelayFallOut()
        {
            yield return new WaitForSeconds(0.8f);
            characterController.FrontCharacterRenderer.enabled = true;
            stateAnimator.SetTrigger("FallOut");
        }
    }

    [System.Serializable]
    public class CharacterEnterHubPortalState : BaseCharacterState
    {
        public override void Enter()
        {
            characterController.SideCharacterRenderer.enabled = false;
            characterController.FrontCharacterRenderer.enabled = true;
            characterController.StartCoroutine(DelayEnterPortal());
        }

        public override void Exit()
        {
        }

        private IEnumerator DelayEnterPortal()
        {
            yield return new WaitForSeconds(0.1f);
            stateAnimator.SetTrigger("EnterHubPortal");
        }
    }
}
