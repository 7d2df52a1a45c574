/*
 * Calls FixPosition on the animator's CaveDragonView at each state enter and exit and each
 * sub-state-machine enter and exit. The animator's object must carry a CaveDragonView, or
 * GetComponent returns null and the call throws.
 */
using UnityEngine;
using UnityEngine.Experimental.Director;

public class CaveDragonPositionFixerStateMachineBehaviuor : StateMachineBehaviour
{
    private Vector3 _initialPosition;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<CaveDragonView>().FixPosition();
    }
    
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<CaveDragonView>().FixPosition();
    }

    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        animator.GetComponent<CaveDragonView>().FixPosition();
    }

    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
        animator.GetComponent<CaveDragonView>().FixPosition();
    }

 
}
