using System;
using System.Collections.Generic;
using System.Linq;
using thelab.mvc;
using UnityEngine;

/// <summary>
/// Finds tutorial tasks and sections by code in the loaded scenes and re-raises their begin and
/// complete events.
/// </summary>
public class TutorialModel : Model<App> {
    public event Action<TutorialTasksSection> OnSectionBegin = a => { };
    public event Action<TutorialTasksSection> OnSectionComplete = a => { };
    public event Action<TutorialTask> OnTaskBegin = a => { };
    public event Action<TutorialTask> OnTaskComplete = a => { };

    private List<Component> _entities = new List<Component>();

    public TutorialTask GetTaskEntity(TutorialTaskCode code) {
        return GetTaskEntity<TutorialTaskCode>(code) as TutorialTask;
    }

    public TutorialTasksSection GetTaskEntity(TutorialSectionCode code) {
        return GetTaskEntity<TutorialSectionCode>(code) as TutorialTasksSection;
    }

    /// <summary>
    /// An entity that has not registered itself yet, e.g. one whose Awake has not run, is looked up
    /// in the scenes. Null when no live entity has the code.
    /// </summary>
    public TutorialTaskEntity<T> GetTaskEntity<T>(T code) {
        var entity = FindEntity(code);
        if (entity == null) {
            foreach (var task in FindObjectsOfType<TutorialTask>()) {
                Register(task);
            }
            foreach (var section in FindObjectsOfType<TutorialTasksSection>()) {
                Register(section);
            }
            entity = FindEntity(code);
        }
        return entity;
    }

    private TutorialTaskEntity<T> FindEntity<T>(T code) {
        _entities.RemoveAll(e => e == null);
        return _entities.OfType<TutorialTaskEntity<T>>().FirstOrDefault(e => EqualityComparer<T>.Default.Equals(e.Code, code));
    }

    internal void Register(TutorialTask task) {
        if (_entities.Contains(task)) {
            return;
        }
        _entities.Add(task);
        task.OnBegin.AddListener(() => OnTaskBegin(task));
        task.OnComplete.AddListener(() => OnTaskComplete(task));
    }

    internal void Register(TutorialTasksSection section) {
        if (_entities.Contains(section)) {
            return;
        }
        _entities.Add(section);
        section.OnBegin.AddListener(() => OnSectionBegin(section));
        section.OnComplete.AddListener(() => OnSectionComplete(section));
    }
}
