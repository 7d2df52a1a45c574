/*
 * Routes power-up model events to matching views found by interface among this object's children.
 * Activation shows, and stopping hides, the view with the same Id. A game end resets every view,
 * and all events are unsubscribed on destroy.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

public class PowerUpsView : thelab.mvc.View<App>
{
    private List<IPowerUpView> _powerUpViews = new List<IPowerUpView>();

    public override void Awake()
    {
        base.Awake();

        // Collected once in Awake, so views added later are not found.
        _powerUpViews = gameObject.GetInterfacesInChildren<IPowerUpView>();

        app.model.Game.PowerUps.OnPowerUpActivate += OnPowerUpActivate;
        app.model.Game.PowerUps.OnPowerUpStopped += OnPowerUpStopped;

        app.model.Game.OnGameEndEvent += OnGameEnded;
    }

    private void OnGameEnded(GameModel.GameStatus gameStatus)
    {
        foreach (var powerUpView in GetAll())
        {
            powerUpView.Reset();
        }
    }

    public IEnumerable<IPowerUpView> GetAll()
    {
        return _powerUpViews.Where(p => p != null);
    }

    public IPowerUpView GetById(PowerUpId id)
    {
        return GetAll().FirstOrDefault(p => p.Id == id);
    }

    /// <summary>
    /// Every activated power-up must have a view or this throws; the first view with a matching Id
    /// is used.
    /// </summary>
    private void OnPowerUpActivate(IPowerUp powerUp)
    {
        var view = GetById(powerUp.Id);
        if (view == null)
        {
            throw new Exception("Cannot find view for power up with id " + powerUp.Id);
        }

        view.Show();
    }

    private void OnPowerUpStopped(IPowerUp powerUp)
    {
        var view = GetById(powerUp.Id);
        if (view == null)
        {
            throw new Exception("Cannot find view for power up with id " + powerUp.Id);
        }

        view.Hide();
    }

    private void OnDestroy()
    {
        app.model.Game.PowerUps.OnPowerUpActivate -= OnPowerUpActivate;
        app.model.Game.PowerUps.OnPowerUpStopped -= OnPowerUpStopped;

        app.model.Game.OnGameEndEvent -= OnGameEnded;
    }
}
