// Stand-in for PlayMaker (PlayMakerFSM): the component holding a state machine; keeps the events it is sent.
using UnityEngine;
using HutongGames.PlayMaker;

public class PlayMakerFSM : MonoBehaviour
{
    private Fsm _fsm;

    public Fsm Fsm
    {
        get { return _fsm ?? (_fsm = new Fsm(this)); }
    }

    public void SendEvent(string eventName)
    {
        Fsm.Event(new FsmEvent(eventName));
    }
}
