/*
 * Each frame copies one value from an IInput into an Animator parameter. A held button sets a
 * bool, an axis sets a float, and a button press fires a trigger. The input object is resolved in
 * OnValidate, which the editor calls, and again in Start. The parameter name is turned into a hash
 * once.
 */
using Zenrovan;
using Zenrovan.UserInput;
using UnityEngine;

namespace Zenrovan.Animations
{
  [RequireComponent(typeof (Animator))]
  public class InputAnimation : MonoBehaviour
  {
    [Tooltip("Object used for input values")]
    [SerializeField]
    private Object inputObject;
    [Tooltip("The axis to read input from")]
    [SerializeField]
    private string inputAxis;
    [Tooltip("The key for the animation to set")]
    [SerializeField]
    private string parameterKey;
    [Tooltip("The type of parameter we are setting")]
    [SerializeField]
    private InputAnimation.ParamterType type;
    private IInput input;
    private Animator animator;
    private int parameterHash;

    private void Start()
    {
      // Start repeats the resolution because Unity calls OnValidate only in the editor, not in
      // builds.
      this.OnValidate();
      this.animator = this.GetComponent<Animator>();
      // Computed once, so renaming parameterKey at runtime has no effect.
      this.parameterHash = Animator.StringToHash(this.parameterKey);
    }

    private void OnValidate()
    {
      // Resolves the assigned object to an IInput and passes the field by ref, so the call can
      // change the assigned object.
      this.input = this.inputObject.Validate<IInput>(ref this.inputObject);
    }

    private void Update()
    {
      switch (this.type)
      {
        case InputAnimation.ParamterType.BOOL:
          this.animator.SetBool(this.parameterHash, this.input.GetButton(this.inputAxis));
          break;
        case InputAnimation.ParamterType.FLOAT:
          this.animator.SetFloat(this.parameterHash, this.input.GetAxis(this.inputAxis));
          break;
        case InputAnimation.ParamterType.TRIGGER:
          // A trigger fires only on the frame the button goes down, not while it is held.
          if (!this.input.GetButtonDown(this.inputAxis))
            break;
          this.animator.SetTrigger(this.parameterHash);
          break;
      }
    }

    private enum ParamterType
    {
      FLOAT,
      BOOL,
      TRIGGER,
    }
  }
}
