using UnityEngine;

public class AnyStateOff : StateMachineBehaviour
{
    // OnStateEnter is called by Unity when a state machine transitions to a state.
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clears changeOn on entering this state so the transition fires only once.
        animator.SetBool("changeOn", false);
    }
}
