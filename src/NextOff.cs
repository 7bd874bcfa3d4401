using UnityEngine;

public class NextOff : StateMachineBehaviour
{
    // OnStateExit is called by Unity when a state machine transitions out of a state.
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clears toNext when leaving this state so the next transition needs a new request.
        animator.SetBool("toNext", false);
    }
}
