/// <summary>
/// A power-up with a duration and a cooldown, set up from BuffData; its events report execution,
/// stopping and becoming available again.
/// </summary>
public interface IPowerUp
{
    PowerUpId Id { get; }
    string DisplayName { get; }
    float Duration { get; }
    float CooldownTime { get; }
    bool IsActive { get; }

    event PowerUpDelegate OnExecute;
    event PowerUpDelegate OnStopped;
    event PowerUpDelegate OnBecameAvailable;

    bool CanExecute();

    void Execute();

    void Intterupt();

    void Cooldawn();

    void Reset();

    void Initialize(BuffData data);
}
