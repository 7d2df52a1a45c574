/// <summary>
/// Power-up calls are forwarded to PowerUpsModel, which checks availability and payment.
/// </summary>
public class PowerUpsController : thelab.mvc.Controller<App>
{
    private PowerUpsModel _model { get { return app.model.Game.PowerUps; } }

    #region Game API

    public void ExecutePowerUp(PowerUpId id)
    {
        _model.ExecutePowerUp(id);
    }

    public void Reset()
    {
        _model.Reset();
    }

    #endregion
}
