// Stand-in for PlayMaker (HutongGames.PlayMaker.FsmOwnerDefault): an action's target object, the FSM's owner when none is set.
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmOwnerDefault
    {
        public GameObject GameObject { get; set; }
    }
}
