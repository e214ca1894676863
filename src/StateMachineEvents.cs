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
        if (!string.IsNullOrEmpty(onStateEnterMethod))
        {
            animator.SendMessage(onStateEnterMethod, SendMessageOptions.DontRequireReceiver);
            if (sendMessageUpwards)
                animator.SendMessageUpwards(onStateEnterMethod, SendMessageOptions.DontRequireReceiver);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!string.IsNullOrEmpty(onStateExitMethod))
        {
            animator.SendMessage(onStateExitMethod, SendMessageOptions.DontRequireReceiver);
            if (sendMessageUpwards)
                animator.SendMessageUpwards(onStateExitMethod, SendMessageOptions.DontRequireReceiver);
        }
    }
}
