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

        public virtual void OnUpdate() { }

        public virtual void OnExit() { }

        /// <summary>True once the action has called Finish in the active state.</summary>
        public bool Finished { get; set; }

        public void Finish()
        {
            Finished = true;
        }

        public void LogError(string text)
        {
            Debug.LogError(text);
        }
    }
}
