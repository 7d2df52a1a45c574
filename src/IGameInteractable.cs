/// <summary>
/// Something in the game that responds when Interact is called.
/// </summary>
public interface IGameInteractable
{
    void Interact();
}
