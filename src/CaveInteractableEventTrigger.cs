/*
 * Turns an interaction into a UnityEvent callback, and subclasses can override InnerInteract to
 * change what happens.
 */
using thelab.mvc;
using UnityEngine.Events;

public class CaveInteractableEventTrigger : View<App>, ICaveInteractable, IGameInteractable
{
    public UnityEvent OnInteract;

    public void Interact()
    {
        InnerInteract();
    }

    protected virtual void InnerInteract()
    {
        OnInteract.Invoke();
    }
}
