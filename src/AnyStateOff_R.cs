using UnityEngine;

public class AnyStateOff_R : StateMachineBehaviour
{
    // OnStateEnter is called by Unity when a state machine transitions to a state.
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Resets actionLV to 0 on entering this state.
        animator.SetInteger("actionLV",0);
    }
}
