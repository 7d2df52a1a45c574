using UnityEngine;
using ObreMex.SuperInvoke;
using UnityEngine.Experimental.Director;

/// <summary>
/// On each entry, sets ExitTrigger after a random delay between MinDuration and MaxDuration.
/// </summary>
public class RandomDurationAnimationBehaviour : StateMachineBehaviour
{
    public float MinDuration;
    public float MaxDuration;
    
    public string ExitTrigger;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex, controller);
        
        // The delay is counted from entry. When it ends, the trigger is set.
        SuperInvoke.Run(() => { ExitState(animator); }, UnityEngine.Random.Range(MinDuration, MaxDuration));
    }

    private void ExitState(Animator animator)
    {
        animator.SetTrigger(ExitTrigger);
    }
}
