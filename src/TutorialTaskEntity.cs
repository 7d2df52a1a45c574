using System;
using thelab.mvc;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A tutorial task or section. It runs when started by code or when its begin condition becomes
/// satisfied, and completes when completed by code or when its complete condition becomes
/// satisfied while running. Completion is saved, so a completed entity stays complete on the next
/// start; running is not saved.
/// </summary>
public abstract class TutorialTaskEntity<TCode> : View<App>, ITaskEntity {
    public TCode Code;

    [Space(10)]
    [SerializeField]
    private TutorialCondition _beginCondition;
    [SerializeField]
    private TutorialCondition _completeCondition;

    [Space(10)]
    public UnityEvent OnBegin = new UnityEvent();
    public UnityEvent OnComplete = new UnityEvent();

    public event Action<ITaskEntity> OnCompleteEvent = e => { };

    public bool IsRunning { get; private set; }

    /// <summary>
    /// Read from the saved tutorial progress each time.
    /// </summary>
    public bool IsComplete {
        get { return IsCompleteSaved(); }
    }

    public override void Awake() {
        base.Awake();
        if (_beginCondition != null) {
            _beginCondition.OnUpdate += CheckConditions;
        }
        if (_completeCondition != null) {
            _completeCondition.OnUpdate += CheckConditions;
        }
    }

    /// <summary>
    /// Conditions already satisfied when the scene starts raise no update, so they are checked once
    /// here.
    /// </summary>
    private void Start() {
        CheckConditions();
    }

    private void OnDestroy() {
        if (_beginCondition != null) {
            _beginCondition.OnUpdate -= CheckConditions;
        }
        if (_completeCondition != null) {
            _completeCondition.OnUpdate -= CheckConditions;
        }
    }

    private void CheckConditions() {
        if (!IsRunning && !IsComplete && _beginCondition != null && _beginCondition.IsSatisfied()) {
            RunTask();
            return;
        }
        if (IsRunning && _completeCondition != null && _completeCondition.IsSatisfied()) {
            CompleteTask();
        }
    }

    /// <summary>
    /// A running or completed entity is not started again.
    /// </summary>
    public void RunTask() {
        if (IsRunning || IsComplete) {
            return;
        }
        IsRunning = true;
        OnBegin.Invoke();
        // The complete condition may already hold when the entity begins.
        CheckConditions();
    }

    public void CompleteTask() {
        if (IsComplete) {
            return;
        }
        IsRunning = false;
        SaveComplete();
        OnComplete.Invoke();
        OnCompleteEvent(this);
    }

    protected abstract bool IsCompleteSaved();

    protected abstract void SaveComplete();
}
