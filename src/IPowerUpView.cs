/// <summary>
/// The on-screen side of one power-up, matched to it by PowerUpId.
/// </summary>
public interface IPowerUpView
{
    PowerUpId Id { get; }

    void Show();

    void Hide();

    void Reset();
}
