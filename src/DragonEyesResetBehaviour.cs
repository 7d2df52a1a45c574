using UnityEngine;

/// <summary>
/// Calls Eyes(1) on entry and on exit. The animator's object must carry a DragoEyes component.
/// </summary>
public class DragonEyesResetBehaviour : StateMachineBehaviour
{
    public bool OnEnter = true;
    public bool OnExit = true;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var eyes = animator.GetComponent<DragoEyes>();
        eyes.Eyes(1);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var eyes = animator.GetComponent<DragoEyes>();
        eyes.Eyes(1);
    }
}
