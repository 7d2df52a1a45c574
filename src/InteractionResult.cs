/// <summary>
/// Holds the interactor and interactable of an interaction plus a description. The two-argument
/// constructor uses an empty description, and only Description can be set after construction.
/// </summary>
public struct InteractionResult : IInteractionResult
{
    public InteractionResult(IInteractor interactor, IInteractable interactable) : this()
    {
        Interactor = interactor;
        Interactable = interactable;
        Description = string.Empty;
    }

    public InteractionResult(IInteractor interactor, IInteractable interactable, string description) : this()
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
        get; set;
    }
}
