using UnityEngine;

/// <summary>
/// Calls Eyes(1) on entry and on exit, as OnEnter and OnExit allow. The animator's object must carry
/// a DragoEyes component.
/// </summary>
public class DragonEyesResetBehaviour : StateMachineBehaviour
{
    public bool OnEnter = true;
    public bool OnExit = true;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!OnEnter)
            return;
        animator.GetComponent<DragoEyes>().Eyes(1);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!OnExit)
            return;
        animator.GetComponent<DragoEyes>().Eyes(1);
    }
}
