/// <summary>
/// Power-up upgrades are forwarded to the saved PowerUpsDataModel, which checks and spends the cost.
/// </summary>
public class PowerUpsDataController : thelab.mvc.Controller<App>
{
    private PowerUpsDataModel _model { get { return app.model.Data.Buffs; } }

    #region Game API

    public void UpdatePowerUp(PowerUpId id)
    {
        _model.UpgradeBuff(id);
    }

    #endregion
}
