/*
 * Power-up that registers its configured multiplier with the game controller when executed and
 * removes it again when interrupted, in both cases after the base call.
 */
using System;

public class DoublePowerUp : AbstractPowerUp<DoubleBasicParams>
{
    public float Multiplier
    {
        get { return GetParameters().Mult; }
    }

    public override PowerUpId Id
    {
        get { return PowerUpId.Double; }
    }

    public override void Execute()
    {
        base.Execute();

        app.controller.Game.AddMultiplier(Multiplier);
    }

    public override void Intterupt()
    {
        base.Intterupt();
        app.controller.Game.RemoveMultiplier(Multiplier);
    }

}
