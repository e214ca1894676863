/*
 * Each frame writes the Speed of a RigidbodyExtension into a float parameter on this object's
 * Animator. It uses either the reference assigned in the inspector or, by default, the player's
 * component.
 */
using Zenrovan;
using UnityEngine;

namespace Zenrovan.Animations
{
  public class SpeedAnimator : MonoBehaviour
  {
    [Tooltip("Rigidbody extension with speed information")]
    [SerializeField]
    private RigidbodyExtension rigidbodyExtension;
    [Tooltip("If we should auto target the player")]
    [SerializeField]
    private bool autoTargetPlayer = true;
    [Tooltip("Key in the animator to set the speed value")]
    [SerializeField]
    private string speedKey = "Speed";
    private Animator animator;
    private int speedHash;

    private void Awake()
    {
      this.animator = this.GetComponent<Animator>();
      // Hashed once in Awake, so the key must be set before this object wakes.
      this.speedHash = Animator.StringToHash(this.speedKey);
      // When auto-targeting is on, the inspector reference is replaced by the component on the
      // object tagged Player; that object must exist at Awake, or the lookup returns null and this
      // throws.
      if (!this.autoTargetPlayer)
        return;
      this.rigidbodyExtension = GameObject.FindGameObjectWithTag("Player").GetComponent<RigidbodyExtension>();
    }

    private void Update()
    {
      this.animator.SetFloat(this.speedHash, this.rigidbodyExtension.Speed);
    }
  }
}
