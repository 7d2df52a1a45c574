/*
 * Makes a GameObject an interactable with fixed behaviour. Interaction is always allowed, and the
 * description is a PossibleInteraction carrying possibleDisplay. Interacting returns an
 * InteractionResult with an empty description, and the reach is
 * DefaultInteractor.INTERACTION_DISTANCE. Preview begin and interrupt calls are forwarded to
 * UnityEvents assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class DefaultInteractable :
    MonoBehaviour,
    IInteractable
{
    [Space(10)]
    public UnityEvent OnBeginPreviewPossibleInteraction;
    public UnityEvent OnInterruptPreviewPossibleInteraction;

    public string possibleDisplay = "Interact";


    /// <summary>
    /// Explicit interface implementations expose the MonoBehaviour's own transform and enabled flag
    /// through IInteractable.
    /// </summary>
    Transform IInteractable.transform
    {
        get 
        {
            return base.transform;
        }
    }

    bool IInteractable.enabled
    {
        get 
        {
            return base.enabled;
        }
    }

    void Start()
    {
        // This check only logs a warning, and the component keeps working without a collider.
        if (gameObject.GetComponent<Collider>() == null)
        {
            Debug.LogWarning("There is no collider on interactable!", this);
        }
    }
    public bool CanInteract(IInteractor interactor)
    {
        return true;
    }

    public IPossibleInteraction GetInteractionDescription(IInteractor interactor)
    {
        return new PossibleInteraction(interactor, this, possibleDisplay);
    }

    public IInteractionResult Interact(IInteractor interactor)
    {
        return new InteractionResult(interactor, this);
    }

    public float GetInteractionDistance(IInteractor interactor)
    {
        return DefaultInteractor.INTERACTION_DISTANCE;
    }

    public void OnInteractablePreviewBegin(IInteractor interactor)
    {
        OnBeginPreviewPossibleInteraction.Invoke();
    }

    public void OnInteractablePreviewInterrupt(IInteractor interactor)
    {
        OnInterruptPreviewPossibleInteraction.Invoke();
    }
}
