/*
 * Makes this object follow whichever GameObject or Transform the context points at, receiving the
 * target through IContextListener.ContextChanged. In each LateUpdate it either places the
 * transform on the target or, with animateMovement, starts a fresh DOTween move of the Rigidbody
 * lasting moveDuration seconds.
 */
using UnityEngine;
using DG.Tweening;

namespace Zenrovan.Context
{
    [RequireComponent(typeof(Rigidbody))]
    public class ContextTargeter : MonoBehaviour, IContextListener
    {
        public Transform Target { get; private set; }
        [Tooltip("If debug mode should be enabled")]
        [SerializeField]
        private bool debug;

        #region Animation Movement
        [Tooltip("If we should lerp towards the target")]
        [SerializeField]
        private bool animateMovement;
        [Tooltip("The speed that we lerp to the target")]
        [SerializeField]
        private float moveDuration = 1;
        private Rigidbody rBody;
        private Tweener tweener;
        #endregion

        private void Awake()
        {
            rBody = GetComponent<Rigidbody>();
        }

        private void LateUpdate()
        {
            if (!Target) return;

            if (animateMovement)
            {
                if (tweener != null)
                {
                    // A new tween toward the target's latest position starts every frame, so the
                    // previous one is killed first to stop tweens from stacking.
                    tweener.Kill();
                }

                tweener = rBody.DOMove(Target.position, moveDuration);
            }
            else
            {
                transform.position = Target.position;
            }
        }

        public void ContextChanged(object obj)
        {
            if (obj is GameObject)
            {
                Target = (obj as GameObject).transform;
            }
            else if (obj is Transform)
            {
                Target = obj as Transform;
            }
            else
            {
                // A list context from ContextManager.Add, or null after Clear, lands here and
                // leaves the previous Target unchanged.
                Debug.LogError("Context object " + obj + " is not supported by ContextTargeter");
            }
        }
    }

}
