/*
 * Relays animator state entry and exit to scripts by method name. SendMessage targets the
 * animator's object, or, when sendMessageUpwards is set, that object and its parents.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class StateMachineEvents : StateMachineBehaviour
{
    [SerializeField]
    bool sendMessageUpwards;
    [SerializeField]
    string onStateEnterMethod;
    [SerializeField]
    string onStateExitMethod;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // An empty name turns that notification off. DontRequireReceiver lets the message pass
        // without error when no script has the method.
        if (!string.IsNullOrEmpty(onStateEnterMethod))
        {
            if (!sendMessageUpwards)
                animator.SendMessage(onStateEnterMethod, SendMessageOptions.DontRequireReceiver);
            else
                animator.SendMessageUpwards(onStateEnterMethod, SendMessageOptions.DontRequireReceiver);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!string.IsNullOrEmpty(onStateExitMethod))
        {
            if (!sendMessageUpwards)
                animator.SendMessage(onStateExitMethod, SendMessageOptions.DontRequireReceiver);
            else
                animator.SendMessageUpwards(onStateExitMethod, SendMessageOptions.DontRequireReceiver);
        }
    }
}
