using UnityEngine;

/// <summary>
/// The on-screen effect of one power-up, found by PowerUpsView among its children: shown while the
/// power-up runs, hidden when it stops or the game ends.
/// </summary>
public class PowerUpView : thelab.mvc.View<App>, IPowerUpView
{
    [SerializeField] private PowerUpId _id;
    [SerializeField] private GameObject _effect;

    public PowerUpId Id
    {
        get { return _id; }
    }

    public void Show()
    {
        _effect.SetActive(true);
    }

    public void Hide()
    {
        _effect.SetActive(false);
    }

    public void Reset()
    {
        Hide();
    }
}
