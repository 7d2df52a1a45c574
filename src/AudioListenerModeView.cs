/*
 * Raises the enabled or disabled UnityEvent for the listener mode it is tagged with; both methods
 * are virtual and can be overridden.
 */
using thelab.mvc;
using UnityEngine;
using UnityEngine.Events;

public class AudioListenerModeView : View<App>
{
    public UnityEvent ModeEnabledEvent;
    public UnityEvent ModeDisabledEvent;
    public SoundsModel.ListenerMode Mode;

    public virtual void EnableMode()
    {
        ModeEnabledEvent.Invoke();
    }

    public virtual void DisableMode()
    {
        ModeDisabledEvent.Invoke();
    }
}
