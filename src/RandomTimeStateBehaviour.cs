/*
 * Chooses among named transitions, each with its own random cooldown, and writes the chosen list
 * index to ParameterName; exit writes -1. On entry, a random transition whose cooldown has passed
 * is taken at once. Otherwise every transition is scheduled through SuperInvoke for its remaining
 * time, tagged with its Name, and the first to fire cancels the rest.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using ObreMex.SuperInvoke;
using System;

public class RandomTimeStateBehaviour : StateMachineBehaviour
{
    [Serializable]
    public class TransitionParams
    {
        public string Name;
        [SerializeField]
        private float _minDelay;
        [SerializeField]
        private float _maxDelay;
        public float NextCallTime { get; private set; }
        
        public void OnTransitionCalled()
        {
            // Example: taken at 10 s with delays from 2 to 5, the transition is ready again
            // somewhere between 12 s and 15 s. NextCallTime starts at 0, so every transition is
            // ready at first entry.
            NextCallTime = Time.time + UnityEngine.Random.Range(_minDelay, _maxDelay);
        }
    }
    
    public string ParameterName = "IdleID";

    public List<TransitionParams> Transitions = new List<TransitionParams>();

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        var readyTransition = Transitions.Where(t => t.NextCallTime <= Time.time).GetRandomElement();
        // A null result means no transition's cooldown has passed yet.
        if (readyTransition != null)
        {
            RunTransition(animator, readyTransition);
            return;
        }
        foreach (var transition in Transitions)
        {
            // This runs only when none is ready, so every remaining time here is positive.
            SuperInvoke.Run(transition.NextCallTime - Time.time, transition.Name, () => { RunTransition(animator, transition); });
        }

        
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        // Jobs still pending from the entry are cancelled, so they do not fire in another state.
        SuperInvoke.Kill(Transitions.Select(t => t.Name).ToArray());
        
        animator.SetInteger(ParameterName, -1);
    }

    private void RunTransition(Animator animator, TransitionParams transition)
    {
        // Cancels the jobs of every transition, so only one index is written per entry.
        SuperInvoke.Kill(Transitions.Select(t => t.Name).ToArray());
        animator.SetInteger(ParameterName, Transitions.IndexOf(transition));
        transition.OnTransitionCalled();
    }
}
