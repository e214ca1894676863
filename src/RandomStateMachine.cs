/*
 * On entering its sub-state machine, it sets the named integer parameter to a random value from 0
 * to animationCount minus one.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class RandomStateMachine : StateMachineBehaviour
{
    [SerializeField]
    string parameterName;
    [SerializeField]
    int animationCount;

    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        animator.SetInteger(parameterName, Random.Range(0, animationCount));
    }
}
