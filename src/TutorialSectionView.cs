/*
 * Section view whose begin and complete hooks fire its two UnityEvents, so scene-bound actions run
 * when TutorialView forwards model events for its Code.
 */
using thelab.mvc;
using UnityEngine;
using UnityEngine.Events;

public class TutorialSectionView : View<App>, ITaskEntityView {
    
    public UnityEvent OnSectionBegin;
    public UnityEvent OnSectionComplete;
    
    public TutorialSectionCode Code;

    public void OnBegin() {
        OnSectionBegin.Invoke();
    }

    public void OnComplete() {
        OnSectionComplete.Invoke();
    }
}
