/*
 * On sub-state-machine entry, writes a random index in 0..NodesCount-1 to ParameterName, redrawing
 * until it differs from the current value.
 */
using UnityEngine;

public class RandomStateMachineBehaviour : StateMachineBehaviour
{
    public string ParameterName;
    public int NodesCount;

    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        var val = Random.Range(0, NodesCount);

        // With one node the only value is 0, so redrawing would never end.
        if (NodesCount > 1)
        {
            while (animator.GetInteger(ParameterName) == val)
            {
                val = Random.Range(0, NodesCount);
            }
        }
        
        animator.SetInteger(ParameterName, val);
    }
}
