// Stand-in for PlayMaker (HutongGames.PlayMaker.FsmStateAction): base of a state's actions.
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        /// <summary>The machine running the action; set by whoever runs it.</summary>
        public Fsm Fsm { get; set; }

        public virtual void Reset() { }

        public virtual void OnEnter() { }

        public virtual void OnExit() { }

        public void LogError(string text)
        {
            Debug.LogError(text);
        }
    }
}
