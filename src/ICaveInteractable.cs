/// <summary>
/// Something in the cave that responds when Interact is called.
/// </summary>
public interface ICaveInteractable
{
    void Interact();
}
