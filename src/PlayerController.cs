/// <summary>
/// Player control calls are forwarded to PlayerModel.
/// </summary>
public class PlayerController : thelab.mvc.Controller<App>
{
    private PlayerModel _model { get { return app.model.Game.Player; } }

    #region Game API

    public void FreezeControl()
    {
        _model.FreezeControl();
    }

    public void ReleaseControl()
    {
        _model.ReleaseControl();
    }

    /// <summary>
    /// Steps through the control modes in turn: Joystic, Swipe, Gyro, then Joystic again. The model
    /// saves the new mode and raises OnControlChanged.
    /// </summary>
    public void SwitchControlMode()
    {
        switch (_model.ControlMode)
        {
            case ControlMode.Joystic:
                _model.SetControl(ControlMode.Swipe);
                break;
            case ControlMode.Swipe:
                _model.SetControl(ControlMode.Gyro);
                break;
            default:
                _model.SetControl(ControlMode.Joystic);
                break;
        }
    }

    #endregion
}
