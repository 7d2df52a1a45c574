// Stand-in for PlayMaker (HutongGames.PlayMaker.Fsm): a state machine that records the events it receives.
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

        /// <summary>A null event is ignored.</summary>
        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent == null)
                return;
            ReceivedEvents.Add(fsmEvent.Name);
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
