/// <summary>
/// Read-only description of an interaction an interactor could perform on an interactable. Default
/// builds a new instance on each access with the shared default interactor, no interactable and the
/// text "Interact".
/// </summary>
public class PossibleInteraction : IPossibleInteraction
{
    public PossibleInteraction(IInteractor interactor, IInteractable interactable, string description)
    {
        Interactor = interactor;
        Interactable = interactable;
        Description = description;
    }

    public IInteractor Interactor
    {
        get; private set;
    }

    public IInteractable Interactable
    {
        get; private set;
    }

    public string Description
    {
        get; private set;
    }

    static public PossibleInteraction Default
    {
        get
        {
            return new PossibleInteraction(global::Interactor.DefaultInteractor, null, "Interact");
        }
    }
}
