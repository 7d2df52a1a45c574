/*
 * Base for menu effects that tracks an enabled flag. OnEnabled and OnDisabled fire before
 * IsEnabled changes, so their handlers still see the old value.
 */
using UnityEngine;

public abstract class MenuEffector : thelab.mvc.View<App>
{
    public bool IsEnabled { get; private set; }
    public System.Action<MenuEffector> OnEnabled = (a) => { };
    public System.Action<MenuEffector> OnDisabled = (a) => { };

    public virtual void EnableEffect()
    {
        OnEnabled(this);
        IsEnabled = true;
    }

    public virtual void DisableEffect()
    {
        OnDisabled(this);
        IsEnabled = false;
    }
}
