/*
 * Bridges a TutorialTaskView to a PlayMaker state machine by turning its begin and complete
 * signals into the configured FSM events. On entering the state it looks up the view on the target
 * object and, for each signal, either fires at once or subscribes; leaving the state unsubscribes
 * both.
 */
using HutongGames.PlayMaker;

public class TutorialTaskAction : FsmStateAction {
	[CheckForComponent(typeof (TutorialTaskView))]
	[RequiredField]
	public FsmOwnerDefault gameObject;
	public FsmEvent beginEvent;
	public FsmEvent completeEvent;

	private TutorialTaskView _tutorialTask;
    public override void Reset() {
		gameObject = null;
		beginEvent = null;
		completeEvent = null;
	}

	public override void OnEnter() {
		var go = Fsm.GetOwnerDefaultTarget(gameObject);
		if (go != null) {
			this._tutorialTask = go.GetComponent<TutorialTaskView>();
			if (this._tutorialTask != null) {
				// A task that is already running fires the begin event right away, since its begin
				// signal will not come again; completion below follows the same rule.
				if (this._tutorialTask.IsRunning) {
					DoOnBegin();
				} else {
					this._tutorialTask.OnTaskBegin.AddListener(DoOnBegin);
				}

				if (this._tutorialTask.IsComplete) {
					DoOnComplete();
				} else {
					this._tutorialTask.OnTaskComplete.AddListener(DoOnComplete);
				}
			} else {
				LogError("Missing UI.Button on " + go.name);
			}
		} else {
			LogError("Missing GameObject ");
		}
	}

	/// <summary>
	/// Removing the listeners keeps task signals that arrive after this state is left from sending
	/// events.
	/// </summary>
	public override void OnExit() {
		if (this._tutorialTask != null) {
			this._tutorialTask.OnTaskBegin.RemoveListener(DoOnBegin);
			this._tutorialTask.OnTaskComplete.RemoveListener(DoOnComplete);
		}
	}

	public void DoOnBegin() {
		Fsm.Event(this.beginEvent);
    }

	public void DoOnComplete() {
		Fsm.Event(this.completeEvent);
    }
}
