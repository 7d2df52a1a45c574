// Stand-in for PlayMaker (HutongGames.PlayMaker.Fsm): a state machine that records the events it receives and, when it has
// states, moves between them on events (entering a state starts its actions; updates run while it is active).
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class Fsm
    {
        public Fsm(PlayMakerFSM owner)
        {
            Owner = owner;
        }

        public PlayMakerFSM Owner { get; private set; }

        public GameObject GameObject
        {
            get { return Owner != null ? Owner.gameObject : null; }
        }

        /// <summary>Stand-in only: the names of the events received, in order.</summary>
        public readonly List<string> ReceivedEvents = new List<string>();

        /// <summary>The machine's states; the first is where it starts.</summary>
        public readonly List<FsmState> States = new List<FsmState>();

        /// <summary>The machine's own variables.</summary>
        public readonly FsmVariables Variables = new FsmVariables();

        public FsmState ActiveState { get; private set; }

        public string ActiveStateName
        {
            get { return ActiveState != null ? ActiveState.Name : null; }
        }

        /// <summary>A null event is ignored; an event the active state has a transition for moves to that state.</summary>
        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent == null)
                return;
            ReceivedEvents.Add(fsmEvent.Name);
            string next;
            if (ActiveState != null && ActiveState.Transitions.TryGetValue(fsmEvent.Name, out next))
                SetState(next);
        }

        /// <summary>Enters the first state (the owner's Start).</summary>
        public void Start()
        {
            if (ActiveState == null && States.Count > 0)
                SetState(States[0].Name);
        }

        public void SetState(string name)
        {
            var state = States.Find(s => s.Name == name);
            if (ActiveState != null)
                foreach (var action in ActiveState.Actions)
                    action.OnExit();
            ActiveState = state;
            if (state == null)
                return;
            foreach (var action in state.Actions)
            {
                action.Fsm = this;
                action.Finished = false;
            }
            foreach (var action in state.Actions)
            {
                if (ActiveState != state)
                    return;
                action.OnEnter();
            }
            CheckFinished(state);
        }

        /// <summary>One frame of the active state's unfinished actions (the owner's Update).</summary>
        public void Update()
        {
            var state = ActiveState;
            if (state == null)
                return;
            foreach (var action in state.Actions)
            {
                if (ActiveState != state)
                    return;
                if (!action.Finished)
                    action.OnUpdate();
            }
            CheckFinished(state);
        }

        private void CheckFinished(FsmState state)
        {
            if (ActiveState == state && state.Actions.Count > 0 && state.Actions.TrueForAll(a => a.Finished))
                Event(new FsmEvent("FINISHED"));
        }

        /// <summary>The object named by the setting, or the owner's object when none is named.</summary>
        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null)
                return null;
            return ownerDefault.GameObject != null ? ownerDefault.GameObject : GameObject;
        }
    }
}
