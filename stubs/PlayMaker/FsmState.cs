// Stand-in for PlayMaker (HutongGames.PlayMaker.FsmState): a named state with its actions and its transitions (event name -> next state).
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
    public class FsmState
    {
        public FsmState(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public readonly List<FsmStateAction> Actions = new List<FsmStateAction>();

        /// <summary>Event name to the name of the state it leads to; "FINISHED" fires when every action has finished.</summary>
        public readonly Dictionary<string, string> Transitions = new Dictionary<string, string>();

        /// <summary>Stand-in only: adds actions (as the inspector does), returning the state.</summary>
        public FsmState With(params FsmStateAction[] actions)
        {
            Actions.AddRange(actions);
            return this;
        }

        /// <summary>Stand-in only: adds a transition, returning the state.</summary>
        public FsmState On(string eventName, string toState)
        {
            Transitions[eventName] = toState;
            return this;
        }
    }
}
