/// <summary>
/// Game timer calls are forwarded to GameTimerModel.
/// </summary>
public class GameTimerController : thelab.mvc.Controller<App>
{
    private GameTimerModel _model { get { return app.model.Game.Timer; } }

    #region Game API

    public void StopTimer()
    {
        _model.StopTimer();
    }

    public void ResumeTimer()
    {
        _model.ResumeTimer();
    }

    #endregion
}
