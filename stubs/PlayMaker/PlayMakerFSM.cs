// Stand-in for PlayMaker (PlayMakerFSM): the component holding a state machine; keeps the events it is sent and runs its states.
using UnityEngine;
using HutongGames.PlayMaker;

public class PlayMakerFSM : MonoBehaviour
{
    private Fsm _fsm;

    public Fsm Fsm
    {
        get
        {
            // A copy made by Instantiate gets a machine of its own, with the original's states.
            if (_fsm == null || _fsm.Owner != this)
            {
                var fsm = new Fsm(this);
                if (_fsm != null)
                    fsm.States.AddRange(_fsm.States);
                _fsm = fsm;
            }
            return _fsm;
        }
    }

    public void SendEvent(string eventName)
    {
        Fsm.Event(new FsmEvent(eventName));
    }

    private void Start()
    {
        Fsm.Start();
    }

    private void Update()
    {
        Fsm.Update();
    }
}
