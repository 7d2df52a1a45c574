/*
 * On entering its state or sub-state machine, picks an index at random, with chances proportional
 * to Weights, and writes it to the animator integer ParameterName. GetWeightsArray01 turns the
 * weights into a running total that ends at 1. GetRandomWeightIndex returns the first index whose
 * total exceeds a uniform draw.
 */
using UnityEngine;
using System.Linq;
using System;

public class ConfigurableRandomStateMachineBehaviour : StateMachineBehaviour
{
    public string ParameterName;
    public double[] Weights;

    // One generator for every entry: a time-seeded one made per entry repeats its draws when
    // several are made within the same tick.
    private static readonly System.Random _random = new System.Random();

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var weights = GetWeightsArray01(Weights);
        animator.SetInteger(ParameterName, GetRandomWeightIndex(_random, weights));
    }

    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        var weights = GetWeightsArray01(Weights);
        animator.SetInteger(ParameterName, GetRandomWeightIndex(_random, weights));
    }

    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
    {
    }

    private double[] GetWeightsArray01(double[] weights)
    {
        var weights01 = new double[weights.Length];
        var sum = weights.Sum();
        // Example: weights {1, 3} sum to 4, giving {0.25, 1}; a draw of 0.6 skips index 0 and
        // picks index 1. An empty Weights array throws here.
        weights01[0] = weights[0] / sum;
        for (int i = 1; i < weights.Length; ++i)
        {
            weights01[i] = weights[i] / sum + weights01[i-1];
        }
        // Forcing the last total to exactly 1 stops rounding in the sums from leaving a gap just
        // below 1.
        weights01[weights01.Length-1] = 1;

        return weights01;
    }

    private int GetRandomWeightIndex(System.Random rnd, double[] weights)
    {
        double val = rnd.NextDouble();  // random 0 to 1
        for(int i = 0; i  < weights.Length; i++)
        {
            if(weights[i] > val) return i;
        }
        // Reached only if no total exceeds the draw, which the final 1 rules out because
        // NextDouble stays below 1.
        return 0;
    }
}
