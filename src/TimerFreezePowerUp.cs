/*
 * Power-up that pauses the game timer when executed and, when interrupted, resumes it from the
 * time that remains.
 */
using thelab.mvc;

public class TimerFreezePowerUp : AbstractPowerUp<TimerBasicParams>
{
    public override PowerUpId Id
    {
        get { return PowerUpId.Timer; }
    }

    public override void Execute()
    {
        base.Execute();
        app.controller.Game.Timer.StopTimer();
    }

    public override void Intterupt()
    {
        base.Intterupt();
        app.controller.Game.Timer.ResumeTimer();
    }
}
