/*
 * Schedules the animator trigger ExitTrigger through SuperInvoke after a random delay between
 * MinDuration and MaxDuration, counted from state entry, and cancels the pending job on exit.
 */
using UnityEngine;
using ObreMex.SuperInvoke;
using UnityEngine.Experimental.Director;

public class RandomDurationAnimationBehaviour : StateMachineBehaviour
{
    public float MinDuration;
    public float MaxDuration;
    
    public string ExitTrigger;

    private Job _exitJob;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex, controller);
        
        // The lambda captures this animator, so the trigger goes to the animator that entered the
        // state.
        _exitJob = SuperInvoke.Run(() => { ExitState(animator); }, UnityEngine.Random.Range(MinDuration, MaxDuration));
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Left by another path before the delay ended: the trigger is no longer wanted.
        if (_exitJob != null)
            _exitJob.Kill();
    }

    private void ExitState(Animator animator)
    {
        animator.SetTrigger(ExitTrigger);
    }
}
